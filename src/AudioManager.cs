using UnityEngine;

public class AudioManager : SingletonBehaviour<AudioManager>
{
    public void Init()
    {
    }
}
