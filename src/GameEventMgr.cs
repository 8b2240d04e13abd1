/*
 * Forwards a game event and its parameter to the MissionManager on the global object; if either is
 * missing, the event is dropped.
 */
using UnityEngine;

public class GameEventMgr : Singleton<GameEventMgr>
{
    GameEventMgr() { }

    public void SendEvent(GameEvent ge, GameEventParam ep)
    {
        GameObject newParent = Singleton<GameManager>.Instance().GetGlobal();
        if (newParent != null)
        {
            MissionManager mm = newParent.GetComponent<MissionManager>();
            if (mm)
            {
                mm.OnGameEvent(ge, ep);
            }
        }
    }
}
