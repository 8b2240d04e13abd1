using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The unlocked rooms, kept in PlayerPrefs.
/// </summary>
public class RoomManager : Singleton<RoomManager>
{
    private const string KEY_UNLOCKED = "UnlockedRooms";

    private List<int> m_unlocked = new List<int>();

    private RoomManager() { }

    public void Init()
    {
        m_unlocked = IdList.Parse(PlayerPrefs.GetString(KEY_UNLOCKED, string.Empty));
    }

    public void Save()
    {
        PlayerPrefs.SetString(KEY_UNLOCKED, string.Join(",", m_unlocked));
    }

    public void Unlock(int id)
    {
        if (!m_unlocked.Contains(id))
        {
            m_unlocked.Add(id);
        }
    }
}
