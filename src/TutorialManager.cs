using UnityEngine;

public class TutorialManager : SingletonBehaviour<TutorialManager>
{
    public void Init()
    {
    }

    /// <summary>
    /// Whether the tutorial's regular steps have ended; kept in PlayerPrefs.
    /// </summary>
    public static bool IsRegularStepEnd
    {
        get { return PlayerPrefsX.GetBool("TutorialRegularStepEnd"); }
        set { PlayerPrefsX.SetBool("TutorialRegularStepEnd", value); }
    }
}
