/*
 * Snaps a horizontal ScrollRect to one of four pages after a drag. While no drag is active, Update
 * eases the scroll position toward the target page. OnEndDrag picks the page and then updates the
 * tip text, effects and page dots. OnEnable resets the view to the first page and fills the event
 * date labels.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PageScrollView : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    private ScrollRect rect;
    /// <summary>
    /// Normalized horizontal positions of the four pages; OnEndDrag clamps pageIndex to 0..3 to
    /// match them.
    /// </summary>
    private float[] page =  new float[]{0,0.33f,0.66f,1.0f};
    public Text[] tipTimes;

    /// <summary>
    /// Minimum normalized drag distance from the current page needed to change page.
    /// </summary>
    private float slideValue = 0.1f;
    private int pageIndex = 0;
    private float targethorizontal = 0;
    private bool isDrag = false;
    public float smooting = 4;

    public GameObject[] pageVfx;
    public GameObject[] tipMsgs;
    public GameObject[] pageDots;
    public ParticleSystem switchTip;

    void Start()
    {
        rect = gameObject.GetComponent<ScrollRect>();
    }

    void OnEnable()
    {
        rect = gameObject.GetComponent<ScrollRect>();
        pageIndex = 0;
        rect.horizontalNormalizedPosition = page[pageIndex];
        targethorizontal = page[pageIndex];
        SetThePageNum(pageIndex);
        StatisticsAnalytics.CustomEvent("Notice_Activity_Scroll_Item1");

        for (int c = 0; c < tipTimes.Length; c++)
        {
            // The range ends one day before FESTIVAL_EVENT_ENDTIME.
            tipTimes[c].text = Global.FESTIVAL_EVENT_STARTTIME.ToShortDateString() + "-" + Global.FESTIVAL_EVENT_ENDTIME.AddDays(-1).ToShortDateString();
        }
    }

    void Update()
    {
        if (!isDrag)
        {
            // Eases a fraction of the remaining distance each frame, scaled by smooting and frame
            // time, so the motion slows as it nears the page.
            rect.horizontalNormalizedPosition = Mathf.Lerp(rect.horizontalNormalizedPosition, targethorizontal, Time.deltaTime * smooting);
        }
    }

    void ShowThePageTip(int page)
    {
        for (int i = 0; i < tipMsgs.Length; i++)
        {
            if (i == page)
            {
                if (!tipMsgs[i].activeSelf)
                {
                    tipMsgs[i].SetActive(true);
                    StatisticsAnalytics.CustomEvent("Notice_Activity_Scroll_Item" + (i + 1));
                }
                else
                {
                    // If the tip for this page is already active, the method returns before the
                    // switch particle plays, so the particle plays only on a real change.
                    return;
                }
            }
            else
            {
                tipMsgs[i].SetActive(false);
            }
        }
        switchTip.gameObject.SetActive(true);
        switchTip.Play();
    }

    void ShowEffects(int page)
    {
        for (int i = 0; i < pageVfx.Length; i++)
        {
            if (pageVfx[i] != null)
                pageVfx[i].SetActive(i == page);
        }
    }

    void SetThePageNum(int page)
    {
        for (int i = 0; i < pageDots.Length; i++)
        {
            if (i == page)
            {
                pageDots[i].GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f);
            }
            else
            {
                pageDots[i].GetComponent<Image>().color = new Color(0.6f, 0.6f, 0.6f);
            }
        }
    }

    #region IBeginDragHandler and IEndDragHandler
    public void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isDrag = false;
        float posX = rect.horizontalNormalizedPosition;
        // For example, on page 1 (0.33), ending at 0.50 gives -0.17, which moves to page 2; ending
        // at 0.40 gives -0.07, below 0.1, so the view snaps back.
        if (Mathf.Abs(page[pageIndex] - posX) >= slideValue)
        {
            if (page[pageIndex] - posX > 0)
            {
                if (pageIndex > 0)
                {
                    pageIndex -= 1;
                }
                else
                {
                    pageIndex = 0;
                }
            }
            else
            {
                if (pageIndex < 3)
                {
                    pageIndex += 1;
                }
                else
                {
                    pageIndex = 3;
                }
            }
        }
        targethorizontal = page[pageIndex];

        ShowThePageTip(pageIndex);
        ShowEffects(pageIndex);
        SetThePageNum(pageIndex);
    }
    #endregion
}
