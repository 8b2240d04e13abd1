using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The info bar's Google sign-in status.
/// </summary>
public class UIInfoGoogle : MonoBehaviour
{
    [SerializeField]
    private Text m_textStatus;

    public void UpadteGoogleStatus()
    {
        m_textStatus.text = TextHelper.Text(Yodo1SDK.IsLogin() ? "TXT_LOGOUT" : "TXT_LOGIN");
    }
}
