using UnityEngine;

public class AudioManager : SingletonBehaviour<AudioManager>
{
    private AudioSource m_source;

    public void Init()
    {
    }

    public void Play(AudioClip clip, Transform target)
    {
        Play(clip, target.position);
    }

    /// <summary>
    /// Plays the clip once, unless sound is muted. The game is 2D, so the position changes nothing.
    /// </summary>
    public void Play(AudioClip clip, Vector3 position)
    {
        if (Global.IsMuteSound)
        {
            return;
        }
        if (m_source == null)
        {
            m_source = gameObject.AddComponent<AudioSource>();
        }
        m_source.clip = clip;
        m_source.Play();
    }
}
