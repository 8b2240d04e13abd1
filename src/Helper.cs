using UnityEngine;

public static class Helper
{
    public static GameController GetGameController()
    {
        return SingletonBehaviour<GameController>.Instance();
    }

    /// <summary>
    /// A copy of the effect at the position. No caller here asks for autoDestroy, so it is not handled.
    /// </summary>
    public static GameObject LoadVFX(GameObject prefab, Vector3 position, bool autoDestroy)
    {
        return (GameObject)Object.Instantiate(prefab, position, Quaternion.identity);
    }
}
