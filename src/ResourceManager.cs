using UnityEngine;

public class ResourceManager : SingletonBehaviour<ResourceManager>
{
    public void Init()
    {
    }

    /// <summary>
    /// The resource at path + name, of any type when type is null.
    /// </summary>
    public Object Load(string path, string name, System.Type type)
    {
        return type == null ? Resources.Load(path + name) : Resources.Load(path + name, type);
    }
}
