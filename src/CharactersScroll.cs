using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby's row of character tubes, one per id in m_tubeIds, along a horizontal scroll.
/// </summary>
public class CharactersScroll : MonoBehaviour
{
    [SerializeField]
    private ScrollRect m_scrollRect;

    [SerializeField]
    private int[] m_tubeIds = new int[0];

    private float m_target = -1f;

    /// <summary>
    /// Scrolls to the character's tube, at once or eased over the next frames.
    /// </summary>
    public void GoToTube(int id, bool animate)
    {
        int index = System.Array.IndexOf(m_tubeIds, id);
        if (index < 0)
        {
            return;
        }
        m_target = m_tubeIds.Length > 1 ? (float)index / (m_tubeIds.Length - 1) : 0f;
        if (!animate)
        {
            m_scrollRect.horizontalNormalizedPosition = m_target;
            m_target = -1f;
        }
    }

    void Update()
    {
        if (m_target >= 0f)
        {
            m_scrollRect.horizontalNormalizedPosition = Mathf.Lerp(m_scrollRect.horizontalNormalizedPosition, m_target, Time.deltaTime * 4);
            if (Mathf.Abs(m_scrollRect.horizontalNormalizedPosition - m_target) < 0.001f)
            {
                m_target = -1f;
            }
        }
    }
}
