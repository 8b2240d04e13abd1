/*
 * Drives a filled Image as a progress bar: setting maxValue or value recomputes the fill amount as
 * value divided by max, and the fill area is shown only while value lies in (0, max].
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    [SerializeField] private Image m_fillRect;
    [SerializeField] private GameObject m_fillArea;
    private float m_max = 1;
    private float m_value;

    private void OnEnable()
    {
        // Hidden on each enable until the next UpdateProgress call.
        m_fillArea.SetActive(false);
    }

    public float maxValue
    {
        get
        {
            return m_max;
        }
        set
        {
            if (m_max == value)
            {
                return;
            }

            // Zero or negative max falls back to 1, so the division in UpdateProgress never
            // divides by zero.
            if (value <= 0)
            {
                m_max = 1;
            }
            else
            {
                m_max = value;
            }

            UpdateProgress();
        }
    }

    public float value
    {
        get { return m_value; }
        set
        {
            if (m_value != value)
            {
                // Clamped to the current max, e.g. 5 with max 3 stores 3; lowering max later does
                // not re-clamp.
                m_value = Mathf.Clamp(value, 0.0f, m_max);

                UpdateProgress();
            }
        }
    }

    public void UpdateProgress()
    {
        if (m_fillRect)
        {
            m_fillRect.fillAmount = m_value / m_max;

            if (m_fillArea)
            {
                // Toggles only when the visibility actually changes.
                if (m_fillArea.activeSelf != (value > 0 && value <= m_max))
                {
                    m_fillArea.SetActive(value > 0 && value <= m_max);
                }
            }
        }
    }
}
