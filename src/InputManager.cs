/*
 * Each frame asks GameController for its active room, then passes the mouse position of a
 * primary-button press to OnTouch and of a release to OnRelease. With no active room, that frame's
 * input is dropped.
 */
using UnityEngine;

/// <summary>
/// Hands touches to the active room.
/// </summary>
public class InputManager : Singleton<InputManager>
{
    private InputManager() { }

    public void Init()
    {
    }

    public void Update()
    {
        RoomBase room = SingletonBehaviour<GameController>.Instance().GetActiveRoom();
        if (room == null)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            room.OnTouch(Input.mousePosition);
        }
        if (Input.GetMouseButtonUp(0))
        {
            room.OnRelease(Input.mousePosition);
        }
    }
}
