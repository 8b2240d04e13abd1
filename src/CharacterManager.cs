/*
 * Init reads the unlocked ids and the selected id from PlayerPrefs, and each Unlock or
 * SetSelectedCharacter writes both back at once. The list is stored as a comma-joined string, e.g.
 * [3, 7] as "3,7", and is parsed back by IdList.Parse.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The unlocked characters and the selected one, kept in PlayerPrefs.
/// </summary>
public class CharacterManager : Singleton<CharacterManager>
{
    private const string KEY_UNLOCKED = "UnlockedCharacters";
    private const string KEY_SELECTED = "SelectedCharacter";

    private List<int> m_unlocked = new List<int>();
    private int m_selected;

    private CharacterManager() { }

    public void Init()
    {
        m_unlocked = IdList.Parse(PlayerPrefs.GetString(KEY_UNLOCKED, string.Empty));
        m_selected = PlayerPrefs.GetInt(KEY_SELECTED, 0);
    }

    public void Update()
    {
    }

    public void Save()
    {
        PlayerPrefs.SetString(KEY_UNLOCKED, string.Join(",", m_unlocked));
        PlayerPrefs.SetInt(KEY_SELECTED, m_selected);
    }

    public void Unlock(int id)
    {
        // An id already unlocked is not added twice, but Save still runs.
        if (!m_unlocked.Contains(id))
        {
            m_unlocked.Add(id);
        }
        Save();
    }

    public void SetSelectedCharacter(int id)
    {
        m_selected = id;
        Save();
    }
}
