using UnityEngine;

/// <summary>
/// Plays effects on a character's Spine events.
/// </summary>
public class VFXBySpineEvent : MonoBehaviour
{
}
