using UnityEngine;

/// <summary>
/// Makes the player jump the first time it enters; Reset arms it again.
/// </summary>
public class TriggerToJump : MonoBehaviour, Resettable
{
    [SerializeField]
    private float m_jumpSpeed;

    private bool m_isTriggered;

    public void Reset()
    {
        m_isTriggered = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (m_isTriggered || !other.CompareTag("Player"))
        {
            return;
        }
        m_isTriggered = true;
        other.GetComponentInParent<CharacterBase>().CRigidbody.velocity = new Vector2(0f, m_jumpSpeed);
    }
}
