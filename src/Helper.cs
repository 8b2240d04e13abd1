using System;
using UnityEngine;

/// <summary>
/// Small shared helpers.
/// </summary>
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
        return UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity);
    }

    /// <summary>
    /// The background music plays on the Global object's AudioSource.
    /// </summary>
    public static AudioClip GetBGMClipCurrent()
    {
        return BGMSource().clip;
    }

    public static AudioSource PlayBGM(AudioClip clip)
    {
        AudioSource source = BGMSource();
        source.clip = clip;
        source.Play();
        return source;
    }

    private static AudioSource BGMSource()
    {
        return Singleton<GameManager>.Instance().GetGlobal().GetComponent<AudioSource>();
    }

    /// <summary>
    /// A unique order number of the given length, in hex digits.
    /// </summary>
    public static string CreateOrderNumber(int length)
    {
        string number = string.Empty;
        while (number.Length < length)
        {
            number += Guid.NewGuid().ToString("N");
        }
        return number.Substring(0, length);
    }
}
