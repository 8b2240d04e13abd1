using UnityEngine;

/// <summary>
/// The lobby's main UI.
/// </summary>
public class UIMain : MonoBehaviour
{
    /// <summary>
    /// The lobby's exit button.
    /// </summary>
    public void ClickBtnRoomGalleryExit()
    {
        Yodo1SDK.Exit();
    }

    [SerializeField]
    private GameObject m_debug;

    [SerializeField]
    private GameObject m_newPacks;

    [SerializeField]
    private GameObject m_halloween;

    /// <summary>
    /// Opens the debug panel.
    /// </summary>
    public void ClickBtnDebug()
    {
        m_debug.SetActive(true);
    }

    /// <summary>
    /// Opens the settings panel.
    /// </summary>
    public void ClickBtnOptions()
    {
        SingletonBehaviour<UIManager>.Instance().LoadUI("UI/Options");
    }

    /// <summary>
    /// Shows the starter pack.
    /// </summary>
    public void ClickBtnNewPacks()
    {
        m_newPacks.SetActive(true);
    }

    /// <summary>
    /// Shows the Halloween offer.
    /// </summary>
    public void ClickBtnHalloween()
    {
        m_halloween.SetActive(true);
    }
}
