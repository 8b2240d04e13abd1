using UnityEngine;

/// <summary>
/// The info bar above the game.
/// </summary>
public class UIInfo : MonoBehaviour
{
    [SerializeField]
    private GameObject m_ktNew;
    [SerializeField]
    private GameObject m_letterBox;

    /// <summary>
    /// Shows the badge for KTPlay news.
    /// </summary>
    public bool IsKtHasNew
    {
        get { return m_ktNew.activeSelf; }
        set { m_ktNew.SetActive(value); }
    }

    public void ShowLetterBox()
    {
        m_letterBox.SetActive(true);
    }
}
