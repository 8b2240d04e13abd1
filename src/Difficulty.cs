using System;
using UnityEngine;

/// <summary>
/// A room's difficulty settings.
/// </summary>
public class Difficulty : MonoBehaviour
{
    [Serializable]
    public class Range
    {
        public float min;
        public float max;

        public float RandomBetween()
        {
            return UnityEngine.Random.Range(min, max);
        }
    }

    [Serializable]
    public class FloatValue
    {
        public string key;
        public float value;
    }

    public Range Distance = new Range();

    [SerializeField]
    private eDifficulty m_level;
    [SerializeField]
    private GameObject m_hazardCreater;
    [SerializeField]
    private FloatValue[] m_values = new FloatValue[0];

    public eDifficulty Level
    {
        get { return m_level; }
    }

    /// <summary>
    /// The template that a room copies along its action zone.
    /// </summary>
    public GameObject HazardCreater
    {
        get { return m_hazardCreater; }
        set { m_hazardCreater = value; }
    }

    /// <summary>
    /// The value set for the key, 0 when it has none.
    /// </summary>
    public float ValueFloat(string key)
    {
        foreach (FloatValue pair in m_values)
        {
            if (pair.key == key)
            {
                return pair.value;
            }
        }
        return 0f;
    }
}

public enum eDifficulty
{
    TUTORIAL,
    NORMAL,
    HARD,
}

public enum Direction
{
    LEFT,
    RIGHT,
}
