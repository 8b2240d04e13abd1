using UnityEngine;

public class RoomLoader : SingletonBehaviour<RoomLoader>
{
    /// <summary>
    /// Loads the lobby under the loader.
    /// </summary>
    public void Init()
    {
        Instantiate(Resources.Load<GameObject>("Rooms/MainRoom")).transform.SetParent(transform);
    }

    /// <summary>
    /// The scene's lobby, or null when the scene has none.
    /// </summary>
    public MainRoom GetMainRoom()
    {
        return Object.FindObjectOfType<MainRoom>();
    }
}
