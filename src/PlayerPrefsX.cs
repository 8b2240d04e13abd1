using UnityEngine;

/// <summary>
/// PlayerPrefs with bools, kept as ints under the same keys.
/// </summary>
public static class PlayerPrefsX
{
    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static bool GetBool(string key)
    {
        return PlayerPrefs.GetInt(key, 0) != 0;
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
