using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the time left until finishTime as hours:minutes:seconds, and zero once it has passed.
/// </summary>
[RequireComponent(typeof(Text))]
public class UICountDown : MonoBehaviour
{
    public DateTime finishTime;

    void Update()
    {
        TimeSpan left = finishTime - DateTime.Now;
        if (left < TimeSpan.Zero)
        {
            left = TimeSpan.Zero;
        }
        GetComponent<Text>().text = string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
    }
}
