using UnityEngine;

public class CharacterBase : MonoBehaviour
{
    [SerializeField]
    protected int m_characterID;

    public int GetCharacterID()
    {
        return m_characterID;
    }
}
