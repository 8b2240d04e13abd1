using System;
using UnityEngine;

/// <summary>
/// Lives on the Global prefab. Holds the festival event's dates and the saved mute flags.
/// </summary>
public class Global : MonoBehaviour
{
    public static readonly DateTime FESTIVAL_EVENT_STARTTIME = new DateTime(2017, 10, 27);
    public static readonly DateTime FESTIVAL_EVENT_ENDTIME = new DateTime(2017, 11, 10);

    public static bool IsMuteSound
    {
        get { return PlayerPrefsX.GetBool("IsMuteSound"); }
        set { PlayerPrefsX.SetBool("IsMuteSound", value); }
    }

    public static bool IsMuteMusic
    {
        get { return PlayerPrefsX.GetBool("IsMuteMusic"); }
        set { PlayerPrefsX.SetBool("IsMuteMusic", value); }
    }
}
