using UnityEngine;

public class ResourceManager : SingletonBehaviour<ResourceManager>
{
    public void Init()
    {
    }
}
