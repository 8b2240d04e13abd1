using UnityEngine;

/// <summary>
/// The player's gold, kept in PlayerPrefs.
/// </summary>
public class UserData : Singleton<UserData>
{
    private const string KEY_GOLD = "Gold";

    public int Gold;

    private UserData() { }

    public void Init()
    {
        Gold = PlayerPrefs.GetInt(KEY_GOLD, 0);
    }

    public void Save()
    {
        PlayerPrefs.SetInt(KEY_GOLD, Gold);
    }
}
