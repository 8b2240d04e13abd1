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

    /// <summary>
    /// Opens the debug panel.
    /// </summary>
    public void ClickBtnDebug()
    {
        m_debug.SetActive(true);
    }
}
