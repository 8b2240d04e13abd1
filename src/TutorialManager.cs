using UnityEngine;

public class TutorialManager : SingletonBehaviour<TutorialManager>
{
    public void Init()
    {
    }
}
