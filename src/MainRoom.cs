/// <summary>
/// The lobby.
/// </summary>
public class MainRoom : RoomBase
{
}
