/*
 * Assigns the game camera to the attached Canvas on Awake, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RenderOnMainCamera : MonoBehaviour
{
    private void Awake()
    {
        Canvas canvas = GetComponent<Canvas>();
        if (canvas)
        {
            canvas.worldCamera = GameCamera.Instance.Camera;
        }
    }
}
