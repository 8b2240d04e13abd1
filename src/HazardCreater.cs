using UnityEngine;

/// <summary>
/// Places copies of its hazard prefabs under itself.
/// </summary>
public class HazardCreater : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_hazards;

    /// <summary>
    /// Each copy keeps its prefab's position as an offset from this creator.
    /// </summary>
    public Transform[] Create()
    {
        Transform[] children = new Transform[m_hazards.Length];
        for (int i = 0; i < m_hazards.Length; i++)
        {
            children[i] = Instantiate(m_hazards[i]).transform;
            children[i].SetParent(transform, false);
        }
        return children;
    }
}
