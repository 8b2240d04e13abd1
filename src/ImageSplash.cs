/*
 * Deactivates its own GameObject a set number of seconds after each enable.
 */
using UnityEngine;

public class ImageSplash : MonoBehaviour
{
    public float delay = 1.2f;

    private void OnEnable()
    {
        // Invoke finds Hide by its name string.
        Invoke("Hide", delay);
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }
}
