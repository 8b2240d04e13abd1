/*
 * Gives a character its id, a three-value state and access to its Unity parts: physics body,
 * collider, Spine skeleton animation, optional shadow and child ZiplineHook. The collider and body
 * properties look the component up on each access instead of caching it. Death is read only from
 * the state, so SetState(STATE_DYING) alone makes both IsDead and IsNotControl true.
 */
using Spine.Unity;
using UnityEngine;

public class CharacterBase : MonoBehaviour
{
    public enum eCharacterState
    {
        STATE_IDLE,
        STATE_RUNNING,
        STATE_DYING,
    }

    [SerializeField]
    protected int m_characterID;

    public AudioClip m_soundChangeZip;
    public AudioClip m_soundHitOtherCharacter;
    /// <summary>
    /// Where the hat sits, from the character's position.
    /// </summary>
    [SerializeField]
    private Vector3 m_hatOffset;
    [SerializeField]
    private GameObject m_shadow;
    private eCharacterState m_state;

    public Collider2D CCollider
    {
        get { return GetComponent<Collider2D>(); }
    }

    public Rigidbody2D CRigidbody
    {
        get { return GetComponent<Rigidbody2D>(); }
    }

    public int GetCharacterID()
    {
        return m_characterID;
    }

    public Vector3 GetHatPosition()
    {
        // The offset is added in world space, e.g. a character at (2, 1, 0) with an offset of (0,
        // 1.5, 0) gets its hat at (2, 2.5, 0).
        return transform.position + m_hatOffset;
    }

    public void SetAnimation(string name, bool loop)
    {
        // Always plays on track 0, so each call replaces the running animation at once instead of
        // queuing after it.
        GetComponent<SkeletonAnimation>().state.SetAnimation(0, name, loop);
    }

    public eCharacterState GetState()
    {
        return m_state;
    }

    public void SetState(eCharacterState state)
    {
        m_state = state;
    }

    public bool IsDead()
    {
        return m_state == eCharacterState.STATE_DYING;
    }

    /// <summary>
    /// A dying character no longer answers the player.
    /// </summary>
    public bool IsNotControl()
    {
        return IsDead();
    }

    public ZiplineHook GetZiplineHook()
    {
        return GetComponentInChildren<ZiplineHook>();
    }

    public void SetGravityScale(float scale)
    {
        CRigidbody.gravityScale = scale;
    }

    public void ShowShadow(bool isShown)
    {
        // The shadow is optional; with none assigned the call does nothing.
        if (m_shadow != null)
        {
            m_shadow.SetActive(isShown);
        }
    }

    /// <summary>
    /// Invoked on a death copy: it starts to fall.
    /// </summary>
    private void OnDeathDrop()
    {
        SetGravityScale(1f);
    }
}
