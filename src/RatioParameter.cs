using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One entry of a set, drawn with a weight of its ratio.
/// </summary>
[Serializable]
public class RatioParameter
{
    public float ratio;
}

public class RatioParameters<T> : ScriptableObject where T : RatioParameter
{
    public List<T> parameters = new List<T>();
}
