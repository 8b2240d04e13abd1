using UnityEngine;

/// <summary>
/// Opens UI prefabs from Resources under itself and finds them again by name.
/// </summary>
public class UIManager : SingletonBehaviour<UIManager>
{
    /// <summary>
    /// The new UI is named after the path's last part; null when the prefab is missing.
    /// </summary>
    public GameObject LoadUI(string path)
    {
        GameObject prefab = Resources.Load<GameObject>(path);
        if (prefab == null)
        {
            Debug.LogError("UI not found: " + path);
            return null;
        }
        GameObject ui = Instantiate(prefab);
        ui.name = path.Substring(path.LastIndexOf('/') + 1);
        ui.transform.SetParent(transform);
        return ui;
    }

    public T LoadUI<T>(string path) where T : Component
    {
        GameObject ui = LoadUI(path);
        return ui != null ? ui.GetComponent<T>() : null;
    }

    public void DestroyUI(GameObject ui, bool isDestroy)
    {
        Destroy(ui);
    }

    public GameObject FindUI(string uiName)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.name == uiName)
            {
                return child.gameObject;
            }
        }
        return null;
    }

    public UIInfo InfoUI()
    {
        GameObject ui = FindUI("UIInfo");
        return ui != null ? ui.GetComponent<UIInfo>() : null;
    }

    public UIMain MainUI()
    {
        GameObject ui = FindUI("UIMain");
        return ui != null ? ui.GetComponent<UIMain>() : null;
    }
}
