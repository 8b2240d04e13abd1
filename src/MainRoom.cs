/// <summary>
/// The lobby.
/// </summary>
public class MainRoom : RoomBase
{
    public CharacterInfoPanel m_charInfoPanel;
    public CharactersScroll m_charsScroll;
}
