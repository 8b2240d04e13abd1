using UnityEngine;

/// <summary>
/// A manager that lives on a GameObject of its own, named after its type.
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
{
    private static T m_instance;

    /// <summary>
    /// Takes the instance already in the scene, if any, before it makes one.
    /// </summary>
    public static T CreateInstance()
    {
        if (m_instance == null)
        {
            m_instance = FindObjectOfType<T>();
        }
        if (m_instance == null)
        {
            m_instance = new GameObject(typeof(T).Name).AddComponent<T>();
        }
        return m_instance;
    }

    /// <summary>
    /// Null before CreateInstance and after DestroyInstance.
    /// </summary>
    public static T Instance()
    {
        return m_instance;
    }

    public static void DestroyInstance()
    {
        if (m_instance != null)
        {
            Destroy(m_instance.gameObject);
        }
        m_instance = null;
    }
}
