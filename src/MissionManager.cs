/*
 * Adds each event's amount to a running total per GameEvent and keeps the totals in PlayerPrefs as
 * one string. Awake publishes the component as the static Instance, and Init replaces the totals
 * with the saved ones. The static Save writes them through Instance and does nothing until some
 * Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;

public enum GameEvent
{
}

public class GameEventParam
{
    public int amount;
}

/// <summary>
/// Lives on the Global prefab and counts each game event's progress toward the missions.
/// </summary>
public class MissionManager : MonoBehaviour
{
    private const string KEY_PROGRESS = "MissionProgress";

    public static MissionManager Instance;

    private Dictionary<GameEvent, int> m_progress = new Dictionary<GameEvent, int>();

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Loads the progress saved as "event:amount" pairs separated by commas.
    /// </summary>
    public void Init()
    {
        m_progress.Clear();
        foreach (string entry in PlayerPrefs.GetString(KEY_PROGRESS, string.Empty).Split(','))
        {
            string[] parts = entry.Split(':');
            // Entries without exactly one colon are skipped, such as the single empty entry an
            // empty string yields; a part that is not an integer makes int.Parse throw.
            if (parts.Length == 2)
            {
                m_progress[(GameEvent)int.Parse(parts[0])] = int.Parse(parts[1]);
            }
        }
    }

    public static void Save()
    {
        if (Instance == null)
        {
            return;
        }
        List<string> entries = new List<string>();
        foreach (KeyValuePair<GameEvent, int> pair in Instance.m_progress)
        {
            // A total of 5 for event value 2 is written as "2:5", the form Init reads back.
            entries.Add((int)pair.Key + ":" + pair.Value);
        }
        PlayerPrefs.SetString(KEY_PROGRESS, string.Join(",", entries));
    }

    public void OnGameEvent(GameEvent ge, GameEventParam ep)
    {
        int progress;
        // A missing key leaves progress at 0, so the first event stores its amount as the total.
        m_progress.TryGetValue(ge, out progress);
        m_progress[ge] = progress + ep.amount;
    }
}
