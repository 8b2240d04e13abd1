using UnityEngine;

/// <summary>
/// A rival rider that changes lines.
/// </summary>
public class ZiplineEnemySwitchLane : MonoBehaviour
{
    public void Init(ZiplineHook hook)
    {
    }
}
