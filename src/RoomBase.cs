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
    [SerializeField]
    protected GameObject m_coinPrefab;
    [SerializeField]
    protected Transform m_cameraMinPosition;
    [SerializeField]
    protected Transform m_cameraMaxPosition;

    protected List<GameObject> m_hazardGameObjects = new List<GameObject>();
    protected CharacterBase m_character;

    private bool m_isInActionZone;
    private bool m_isActionZoneDone;
    private List<GameObject> m_recycleBin = new List<GameObject>();
    private const float COIN_SPACING = 2f;

    public int GetRoomID()
    {
        return m_roomID;
    }

    public virtual void OnEnterRoomLoad()
    {
        m_isInActionZone = false;
        m_isActionZoneDone = false;
        EmptyRecycleBin();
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

    public eDifficulty GetDifficulty()
    {
        return m_difficulty.Level;
    }

    public RoomInfo GetRoomInfo()
    {
        return Singleton<RoomManager>.Instance().GetRoomInfo(m_roomID);
    }

    public Vector3 GetCameraMinPosition()
    {
        return m_cameraMinPosition.position;
    }

    public Vector3 GetCameraMaxPosition()
    {
        return m_cameraMaxPosition.position;
    }

    /// <summary>
    /// The object is destroyed at the room's next load.
    /// </summary>
    protected void RecycleBin(GameObject go)
    {
        m_recycleBin.Add(go);
    }

    /// <summary>
    /// Destroys what was put in the recycle bin and the hazards queued for cleanup.
    /// </summary>
    private void EmptyRecycleBin()
    {
        m_recycleBin.AddRange(m_hazardGameObjects);
        foreach (GameObject go in m_recycleBin)
        {
            Destroy(go);
        }
        m_recycleBin.Clear();
        m_hazardGameObjects.Clear();
    }

    /// <summary>
    /// A line of coins across the action zone, at its start's height; none without a coin prefab.
    /// </summary>
    protected void GenerateCoins()
    {
        if (m_coinPrefab == null)
        {
            return;
        }
        Vector3 position = m_colliderActionZoneIn.position;
        for (; position.x < m_colliderActionZoneEnd.position.x; position.x += COIN_SPACING)
        {
            GameObject coin = Instantiate(m_coinPrefab, position, Quaternion.identity);
            coin.transform.SetParent(transform);
            RecycleBin(coin);
        }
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
