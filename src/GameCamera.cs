using UnityEngine;

/// <summary>
/// The game camera that GameController makes.
/// </summary>
public class GameCamera : MonoBehaviour
{
    public static GameCamera Instance;

    public Camera Camera
    {
        get { return GetComponent<Camera>(); }
    }

    public CameraMover Mover
    {
        get { return m_mover; }
    }

    private CameraMover m_mover = new CameraMover();

    private void Awake()
    {
        Instance = this;
    }
}

public class CameraMover
{
    /// <summary>
    /// True while the lobby is the active room.
    /// </summary>
    public bool IsAtRoomGallery()
    {
        return SingletonBehaviour<GameController>.Instance().GetActiveRoom() is MainRoom;
    }
}
