using UnityEngine;

/// <summary>
/// A room's difficulty settings.
/// </summary>
public class Difficulty : MonoBehaviour
{
}
