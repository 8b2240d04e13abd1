using UnityEngine;

/// <summary>
/// A manager that is no scene object; its owner drives it by hand.
/// </summary>
public class Singleton<T> : ScriptableObject where T : Singleton<T>
{
    private static T m_instance;

    public static T CreateInstance()
    {
        m_instance = ScriptableObject.CreateInstance<T>();
        return m_instance;
    }

    public static T Instance()
    {
        return m_instance;
    }
}
