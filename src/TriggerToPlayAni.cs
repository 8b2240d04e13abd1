/*
 * Plays an animation on this object's Animator whenever a 2D trigger or collision begins, using
 * the state name that m_tagAndAnimationName returns for the other object's tag.
 */
using UnityEngine;


[RequireComponent(typeof(Animator))]
public class TriggerToPlayAni : MonoBehaviour {

    private Animator m_animator = null;


    [SerializeField]
    private ValuePairs m_tagAndAnimationName = null;


    private void Start()
    {
        m_animator = GetComponent<Animator>();
    }


    private void OnTriggerEnter2D(Collider2D other)
    {
        Triggering(other.gameObject);
    }


    private void OnCollisionEnter2D(Collision2D other)
    {
        Triggering(other.gameObject);
    }


    /// <summary>
    /// Both enter callbacks route here, so triggers and solid collisions pick and play animations
    /// the same way.
    /// </summary>
    private void Triggering(GameObject target)
    {
        m_animator.Play(m_tagAndAnimationName.GetNameBaseTargetTag(target.tag));
    }



}
