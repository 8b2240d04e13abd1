using UnityEngine;

/// <summary>
/// The vacuum a character carries once it has picked it up.
/// </summary>
public class Vacuum : MonoBehaviour
{
    public void Init(Transform parent)
    {
        transform.SetParent(parent);
        transform.localPosition = Vector3.zero;
    }
}
