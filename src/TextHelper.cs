using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by key from Resources/Xml/Text.csv: a header of "Key" and the language columns, then a
/// row for each key.
/// </summary>
public static class TextHelper
{
    private static string[] m_columns;
    private static Dictionary<string, string[]> m_rows;

    public static string Text(string key)
    {
        Load();
        string[] row;
        int column = System.Array.IndexOf(m_columns, CurrentLanguage());
        if (key != null && m_rows.TryGetValue(key, out row) && column > 0 && column < row.Length)
        {
            return row[column];
        }
        return key;
    }

    /// <summary>
    /// The column of the system language, English when the table has none.
    /// </summary>
    public static string CurrentLanguage()
    {
        Load();
        string language = Application.systemLanguage.ToString();
        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            language = "Chinese (Simplified)";
        }
        return System.Array.IndexOf(m_columns, language) > 0 ? language : "English";
    }

    private static void Load()
    {
        if (m_rows != null)
        {
            return;
        }
        m_rows = new Dictionary<string, string[]>();
        string[] lines = Resources.Load("Xml/Text").ToString().Replace("\r", string.Empty).Split('\n');
        m_columns = lines[0].Split(',');
        for (int i = 1; i < lines.Length; i++)
        {
            string[] row = lines[i].Split(',');
            if (row[0].Length > 0)
            {
                m_rows[row[0]] = row;
            }
        }
    }
}
