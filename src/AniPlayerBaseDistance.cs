/*
 * Plays the Spine animation m_animationName once, on track 0 and without looping, the first time
 * the game's character comes within m_distance of this object. Reset re-arms it and returns the
 * skeleton to its setup pose.
 */
using UnityEngine;
using Spine.Unity;

public class AniPlayerBaseDistance : MonoBehaviour, Resettable
{
    [SerializeField]
    float m_distance;
    [SerializeField]
    string m_animationName;

    SkeletonAnimation m_skeletonAnimation;
    /// <summary>
    /// Latches once the animation fires, so Update stops measuring until Reset clears it.
    /// </summary>
    bool m_isPlayed = false;

    public void Reset()
    {
        m_isPlayed = false;
        if(m_skeletonAnimation)
        {
            m_skeletonAnimation.skeleton.SetToSetupPose();
        }
    }

    // Use this for initialization
    void Start()
    {
        if(m_skeletonAnimation == null)
        {
            m_skeletonAnimation = GetComponent<SkeletonAnimation>();
        }
        m_isPlayed = false;
    }

    void Update()
    {
        if(m_isPlayed)
        {
            return;
        }

        if (null == GameController.Instance())
        {
            return;
        }

        var character = SingletonBehaviour<GameController>.Instance().GetCharacter();

        if (character)
        {
            var distance = Vector3.Distance(character.transform.position, transform.position);
            // The test is strictly less than; a character at exactly m_distance does not trigger
            // it.
            if (distance < m_distance)
            {
                m_skeletonAnimation.state.SetAnimation(0, m_animationName, false);
                m_isPlayed = true;
            }
        }
    }
}
