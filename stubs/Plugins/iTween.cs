// Stand-in of the iTween tweening plug-in: only the punch of a scale, out by the amount and back.
using System;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Vector3 m_baseScale;
    private Vector3 m_amount;
    private float m_time;
    private float m_elapsed;

    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        iTween tween = target.GetComponent<iTween>();
        if (tween == null)
        {
            tween = target.AddComponent<iTween>();
            tween.m_baseScale = target.transform.localScale;
        }
        tween.m_amount = amount;
        tween.m_time = time;
        tween.m_elapsed = 0f;
    }

    private void Update()
    {
        m_elapsed += Time.deltaTime;
        float t = Mathf.Clamp(m_elapsed / m_time, 0f, 1f);
        transform.localScale = m_baseScale + m_amount * (float)Math.Sin(Math.PI * t);
        if (t >= 1f)
        {
            Destroy(this);
        }
    }
}
