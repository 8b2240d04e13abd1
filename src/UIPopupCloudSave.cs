using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The cloud save pop-up. Saving to the cloud needs the player signed in.
/// </summary>
public class UIPopupCloudSave : UIPopupConfirmBase
{
    [SerializeField]
    private Text m_textStatus;

    public void InitStatus()
    {
        m_textStatus.text = TextHelper.Text(Yodo1SDK.IsLogin() ? "TXT_CLOUD_SIGNED_IN" : "TXT_CLOUD_SIGNED_OUT");
    }
}
