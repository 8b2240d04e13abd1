using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A room of the game. GameController enters it and reports the character's way through its
/// action zone.
/// </summary>
public class RoomBase : MonoBehaviour
{
    [SerializeField]
    protected int m_roomID;
    [SerializeField]
    protected Difficulty m_difficulty;
    [SerializeField]
    protected Transform m_colliderActionZoneIn;
    [SerializeField]
    protected Transform m_colliderActionZoneEnd;

    protected List<GameObject> m_hazardGameObjects = new List<GameObject>();
    protected CharacterBase m_character;

    private bool m_isInActionZone;
    private bool m_isActionZoneDone;

    public int GetRoomID()
    {
        return m_roomID;
    }

    public virtual void OnEnterRoomLoad()
    {
        m_isInActionZone = false;
        m_isActionZoneDone = false;
        LoadHazards(m_difficulty);
    }

    public virtual void OnEnterRoom()
    {
    }

    public virtual void OnExitRoom()
    {
    }

    public virtual void OnEnterActionZone()
    {
    }

    public virtual void OnExitActionZone()
    {
    }

    public virtual void OnTouch(Vector3 position)
    {
    }

    public virtual void OnRelease(Vector3 position)
    {
    }

    protected virtual void LoadHazards(Difficulty difficulty)
    {
    }

    /// <summary>
    /// Enters, then leaves, the action zone once each, as the character's x passes its bounds.
    /// </summary>
    public void UpdateActionZone(float characterX)
    {
        if (!m_isInActionZone && m_colliderActionZoneIn != null && characterX >= m_colliderActionZoneIn.position.x)
        {
            m_isInActionZone = true;
            OnEnterActionZone();
        }
        if (m_isInActionZone && !m_isActionZoneDone && m_colliderActionZoneEnd != null && characterX >= m_colliderActionZoneEnd.position.x)
        {
            m_isActionZoneDone = true;
            OnExitActionZone();
        }
    }
}
