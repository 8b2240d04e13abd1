using UnityEngine;

/// <summary>
/// Character 128's skill that keeps ghosts away.
/// </summary>
public class SkillRepelGhost : MonoBehaviour
{
    public bool m_startActive;

    public void StartActive()
    {
        m_startActive = true;
    }
}
