using UnityEngine;

/// <summary>
/// Owns the game camera and the active room, and moves the character between rooms.
/// </summary>
public class GameController : SingletonBehaviour<GameController>
{
    private RoomBase m_activeRoom;

    public void Init()
    {
        GameObject goCamera = new GameObject("GameCamera");
        goCamera.tag = "MainCamera";
        goCamera.AddComponent<Camera>();
        goCamera.AddComponent<GameCamera>();
        goCamera.AddComponent<CameraFollow>();
    }

    /// <summary>
    /// Shows the main UI and enters the lobby when the scene has one.
    /// </summary>
    public void Begin()
    {
        SingletonBehaviour<UIManager>.Instance().LoadUI("UIMain");
        SingletonBehaviour<UIManager>.Instance().LoadUI("UIInfo");
        MainRoom mainRoom = SingletonBehaviour<RoomLoader>.Instance().GetMainRoom();
        if (mainRoom != null)
        {
            EnterRoom(mainRoom);
        }
    }

    /// <summary>
    /// The frame rate goes back to the player's choice: 30 fps when saving battery, else 60.
    /// </summary>
    public static void LeaveBatterySaving()
    {
        Main.SetApplicationTargetFrameRate(Main.IsBatterySaving ? 30 : 60);
    }

    public CharacterBase GetCharacter()
    {
        GameObject player = GameObject.FindWithTag("Player");
        return player != null ? player.GetComponent<CharacterBase>() : null;
    }

    public RoomBase GetActiveRoom()
    {
        return m_activeRoom;
    }

    public void EnterRoom(RoomBase room)
    {
        if (m_activeRoom != null)
        {
            m_activeRoom.OnExitRoom();
        }
        m_activeRoom = room;
        room.OnEnterRoomLoad();
        room.OnEnterRoom();
    }

    /// <summary>
    /// Tells the active room when the character passes into and out of its action zone.
    /// </summary>
    public void Update()
    {
        CharacterBase character = GetCharacter();
        if (m_activeRoom != null && character != null)
        {
            m_activeRoom.UpdateActionZone(character.transform.position.x);
        }
    }
}
