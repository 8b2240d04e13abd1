using UnityEngine;

/// <summary>
/// While god, nothing harms the character.
/// </summary>
public class SkillGodMode : MonoBehaviour
{
    [SerializeField]
    private bool m_isGod;

    public bool IsGod
    {
        get { return m_isGod; }
    }
}
