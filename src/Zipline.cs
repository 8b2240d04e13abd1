using UnityEngine;

/// <summary>
/// A line that a ZiplineHook locks onto when it enters the line's trigger.
/// </summary>
public class Zipline : MonoBehaviour
{
    [SerializeField]
    private float m_detachSpeed = 10f;

    /// <summary>
    /// The hook lets go of this line, and its rider leaves it down or up toward the next line.
    /// </summary>
    public void DetachHook(ZiplineHook hook, GameObject rider, bool isGoingDown)
    {
        hook.Unlock(false);
        rider.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, isGoingDown ? -m_detachSpeed : m_detachSpeed);
    }
}
