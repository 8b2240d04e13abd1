using System;
using System.Collections.Generic;

/// <summary>
/// Tag and animation-name pairs, filled in the editor.
/// </summary>
[Serializable]
public class ValuePairs
{
    [Serializable]
    public class Pair
    {
        public string tag;
        public string name;
    }

    public List<Pair> pairs = new List<Pair>();

    /// <summary>
    /// The animation name paired with the tag, or null when the tag has none.
    /// </summary>
    public string GetNameBaseTargetTag(string tag)
    {
        foreach (Pair pair in pairs)
        {
            if (pair.tag == tag)
            {
                return pair.name;
            }
        }
        return null;
    }
}
