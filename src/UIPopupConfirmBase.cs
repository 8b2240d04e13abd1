using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A pop-up with a title, a message and a cancel button. The back key cancels it at the confirm
/// priority, above the screen under it.
/// </summary>
public class UIPopupConfirmBase : MonoBehaviour
{
    public Button BtnCancel;

    [SerializeField]
    private Text m_textTitle;

    [SerializeField]
    private Text m_textContent;

    public string TextTitle
    {
        set { m_textTitle.text = value; }
    }

    public string TextContent
    {
        set { m_textContent.text = value; }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Singleton<GameManager>.Instance().BackFunction(GameManager.BACKFNC_PRIORITY_CONFIRM, OnClickButtonCancel);
        }
    }

    public void OnClickButtonCancel()
    {
        gameObject.SetActive(false);
    }
}
