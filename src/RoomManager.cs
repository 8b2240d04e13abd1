using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The unlocked rooms, kept in PlayerPrefs.
/// </summary>
public class RoomManager : Singleton<RoomManager>
{
    private const string KEY_UNLOCKED = "UnlockedRooms";

    private List<int> m_unlocked = new List<int>();
    private Dictionary<int, RoomInfo> m_infos = new Dictionary<int, RoomInfo>();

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
        Save();
    }

    /// <summary>
    /// The room's info, made on first asking.
    /// </summary>
    public RoomInfo GetRoomInfo(int id)
    {
        RoomInfo info;
        if (!m_infos.TryGetValue(id, out info))
        {
            info = new RoomInfo();
            m_infos[id] = info;
        }
        return info;
    }
}

/// <summary>
/// What the game knows of a room in this run.
/// </summary>
public class RoomInfo
{
    public bool IsPassed;
}
