using UnityEngine;

/// <summary>
/// The hook on a rider's hat. It locks onto the Zipline whose trigger it enters, with its rider
/// under that line, and carries the rider along the line at its speed.
/// </summary>
public class ZiplineHook : MonoBehaviour
{
    [SerializeField]
    private float m_speed;
    [SerializeField]
    private GameObject m_directionIndicator;

    private Zipline m_zipline;
    private CharacterBase m_player;
    private bool m_isPlayer;
    private bool m_isGoingDownOnDetach;

    public void SetSpeed(float speed)
    {
        m_speed = speed;
    }

    /// <summary>
    /// The player character, and whether this hook is the player's own.
    /// </summary>
    public void SetPlayer(CharacterBase player, bool isPlayer)
    {
        m_player = player;
        m_isPlayer = isPlayer;
    }

    public bool IsLockedToZipline()
    {
        return m_zipline != null;
    }

    public void SetIsGoingDownOnDetach(bool isGoingDown)
    {
        m_isGoingDownOnDetach = isGoingDown;
    }

    public void HideDirectionIndicator()
    {
        m_directionIndicator.SetActive(false);
    }

    /// <summary>
    /// Lets go of the line; the rider goes back under the line's parent. A released hook lets go
    /// of its rider too.
    /// </summary>
    public void Unlock(bool isReleased)
    {
        CharacterBase rider = GetComponentInParent<CharacterBase>();
        if (m_zipline != null)
        {
            rider.transform.SetParent(m_zipline.transform.parent);
            m_zipline = null;
        }
        if (isReleased)
        {
            transform.SetParent(rider.transform.parent);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Zipline zipline = other.GetComponent<Zipline>();
        CharacterBase rider = GetComponentInParent<CharacterBase>();
        if (zipline == null || m_zipline != null || rider == null)
        {
            return;
        }
        m_zipline = zipline;
        rider.transform.SetParent(zipline.transform);
        ZiplineTourRoom.SetStateOnZipline(rider);
    }

    private void Update()
    {
        if (m_zipline != null)
        {
            transform.parent.position += new Vector3(m_speed * Time.deltaTime, 0f, 0f);
        }
    }
}
