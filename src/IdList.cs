using System.Collections.Generic;

/// <summary>
/// Ids saved in PlayerPrefs as one string, separated by commas.
/// </summary>
public static class IdList
{
    public static List<int> Parse(string saved)
    {
        List<int> ids = new List<int>();
        foreach (string id in saved.Split(','))
        {
            if (id.Length > 0)
            {
                ids.Add(int.Parse(id));
            }
        }
        return ids;
    }
}
