using UnityEngine;

public class RoomLoader : SingletonBehaviour<RoomLoader>
{
    public void Init()
    {
    }

    /// <summary>
    /// The scene's lobby, or null when the scene has none.
    /// </summary>
    public MainRoom GetMainRoom()
    {
        return Object.FindObjectOfType<MainRoom>();
    }
}
