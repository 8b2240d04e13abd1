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
    [SerializeField]
    private UnityEngine.UI.Text m_textGold;
    [SerializeField]
    private UIInfoGoogle m_infoGoogle;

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

    /// <summary>
    /// Adds the gold to the player's, keeps it in PlayerPrefs and shows the new amount.
    /// </summary>
    public void ShowAddGoldEffect(int gold)
    {
        Singleton<UserData>.Instance().Gold += gold;
        Singleton<UserData>.Instance().Save();
        m_textGold.text = Singleton<UserData>.Instance().Gold.ToString();
    }

    public UIInfoGoogle GetInfoGoogle()
    {
        return m_infoGoogle;
    }
}
