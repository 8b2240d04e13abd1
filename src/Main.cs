using UnityEngine;

/// <summary>
/// The boot scene's one script: starts GameManager and drives it every frame.
/// </summary>
public class Main : MonoBehaviour
{
    public static bool IsBatterySaving = false;

    public static void SetApplicationTargetFrameRate(int fps)
    {
        Application.targetFrameRate = fps;
    }

    private void Start()
    {
        // Options stores the player's choice under this key.
        IsBatterySaving = PlayerPrefsX.GetBool("IsBatterySaving");
        SetApplicationTargetFrameRate(IsBatterySaving ? 30 : 60);
        Singleton<GameManager>.CreateInstance().Start();
    }

    private void Update()
    {
        Singleton<GameManager>.Instance().Update();
    }

    private void LateUpdate()
    {
        Singleton<GameManager>.Instance().LateUpdate();
    }

    private void OnApplicationQuit()
    {
        Singleton<GameManager>.Instance().Quit();
    }
}
