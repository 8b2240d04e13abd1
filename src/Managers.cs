/*
 * Declares fourteen managers with no behaviour of their own: the first seven only offer an Init
 * with an empty body, and the other seven declare no members.
 */
using UnityEngine;

// Managers that GameManager creates, initialises and tears down; the scripts here call nothing
// more of them.

public class PoolManager : SingletonBehaviour<PoolManager>
{
    /// <summary>
    /// Empty, so calling it any number of times or in any order has no effect; the same holds for
    /// the six Init methods below.
    /// </summary>
    public void Init()
    {
    }
}

public class NetworkManager : SingletonBehaviour<NetworkManager>
{
    public void Init()
    {
    }
}

public class SocialManager : Singleton<SocialManager>
{
    public void Init()
    {
    }
}

public class CoinsInGame : Singleton<CoinsInGame>
{
    public void Init()
    {
    }
}

public class ItemManager : Singleton<ItemManager>
{
    public void Init()
    {
    }
}

public class PowerupManager : Singleton<PowerupManager>
{
    public void Init()
    {
    }
}

public class ABManager : Singleton<ABManager>
{
    public void Init()
    {
    }
}

public class Plugin : SingletonBehaviour<Plugin>
{
}

public class SubjectManager : SingletonBehaviour<SubjectManager>
{
}

public class DifficultyCurve : SingletonBehaviour<DifficultyCurve>
{
}

public class RoomOrderLogic : SingletonBehaviour<RoomOrderLogic>
{
}

public class PlayerEventMgr : Singleton<PlayerEventMgr>
{
}

public class NotifyManager : Singleton<NotifyManager>
{
}

public class AchievementManager : Singleton<AchievementManager>
{
}
