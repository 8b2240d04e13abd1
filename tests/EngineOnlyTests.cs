using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EngineOnlyTests : SceneTest
{
    [Fact]
    public void ImageSplashHidesAfterDelayOnEachEnable()
    {
        GameObject go = Inactive("Splash");
        go.AddComponent<ImageSplash>().delay = 1f;
        go.SetActive(true);
        // The delay is 1 second: after 0.9 seconds the splash is still shown, and at 1.1 seconds
        // in total it has hidden itself.
        EngineHost.Run(0.9f);
        Assert.True(go.activeSelf);
        EngineHost.Run(0.2f);
        Assert.False(go.activeSelf);

        // Reactivating must restart the full delay rather than reuse the elapsed time, so the same
        // 0.9 and 0.2 second steps repeat.
        go.SetActive(true);
        EngineHost.Run(0.9f);
        Assert.True(go.activeSelf);
        EngineHost.Run(0.2f);
        Assert.False(go.activeSelf);
    }

    [Fact]
    public void InfoScreenFillsTextsAndMoves()
    {
        GameObject go = new GameObject("Info");
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        InfoScreen info = go.AddComponent<InfoScreen>();
        info.titleText = Child<Text>(go.transform, "Title");
        info.contentText = Child<Text>(go.transform, "Content");
        info.moveSpeed = -2.5f;

        info.SetTitleText("Title");
        info.SetContentText("Content");
        Assert.Equal("Title", info.titleText.text);
        Assert.Equal("Content", info.contentText.text);

        info.SetIsMoving(true);
        // The velocity's x is the negative moveSpeed as given and its y is zero; stopping sets the
        // whole velocity to zero.
        Assert.Equal(new Vector2(-2.5f, 0f), body.velocity);
        info.SetIsMoving(false);
        Assert.Equal(Vector2.zero, body.velocity);
    }

    [Fact]
    public void ProgressBarFillsWithinItsRange()
    {
        GameObject go = Inactive("Progress");
        ProgressBar bar = go.AddComponent<ProgressBar>();
        Image fill = Child<Image>(go.transform, "Fill");
        GameObject fillArea = new GameObject("FillArea");
        // The fill area starts inactive, so the later check proves that a positive value switches
        // it on.
        fillArea.SetActive(false);
        // Both are private fields, set by reflection before the object is activated.
        Set(bar, "m_fillRect", fill);
        Set(bar, "m_fillArea", fillArea);
        go.SetActive(true);

        bar.maxValue = 4;
        bar.value = 3;
        // A value of 3 against a maximum of 4 gives a fill of 3 / 4 = 0.75.
        Assert.Equal(0.75f, fill.fillAmount);
        Assert.True(fillArea.activeSelf);

        // 9 is clamped to the maximum 4, so the fill is 1.
        bar.value = 9;
        Assert.Equal(4f, bar.value);
        Assert.Equal(1f, fill.fillAmount);

        // -1 is clamped to 0, and a value of zero hides the fill area.
        bar.value = -1;
        Assert.Equal(0f, bar.value);
        Assert.False(fillArea.activeSelf);

        // A maximum of zero or below is replaced by 1; a value of 1 is then positive and shows the
        // fill area again.
        bar.maxValue = 0;
        Assert.Equal(1f, bar.maxValue);
        bar.maxValue = -3;
        Assert.Equal(1f, bar.maxValue);
        bar.value = 1;
        Assert.True(fillArea.activeSelf);
    }

    [Fact]
    public void PageScrollViewMovesOnePageOnALongDrag()
    {
        GameObject go = Inactive("Pages");
        ScrollRect rect = go.AddComponent<ScrollRect>();
        PageScrollView view = go.AddComponent<PageScrollView>();
        view.tipTimes = new[] { Child<Text>(go.transform, "Time") };
        view.pageVfx = new GameObject[4];
        view.tipMsgs = new GameObject[4];
        view.pageDots = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            view.pageVfx[i] = new GameObject("Vfx" + i);
            view.tipMsgs[i] = new GameObject("Tip" + i);
            view.tipMsgs[i].SetActive(false);
            view.pageDots[i] = Child<Image>(go.transform, "Dot" + i).gameObject;
        }
        view.switchTip = Child<ParticleSystem>(go.transform, "SwitchTip");
        view.switchTip.gameObject.SetActive(false);
        // The position starts at 0.7 so that the check after enabling proves the view is reset to
        // the first page.
        rect.horizontalNormalizedPosition = 0.7f;
        go.SetActive(true);

        Assert.Equal(0f, rect.horizontalNormalizedPosition);
        Assert.Equal(Color.white, view.pageDots[0].GetComponent<Image>().color);
        Assert.Equal(new Color(0.6f, 0.6f, 0.6f), view.pageDots[1].GetComponent<Image>().color);
        // The first tip time shows two short dates in the current culture's format, joined by a
        // dash.
        Assert.Equal(new System.DateTime(2017, 10, 27).ToShortDateString() + "-" + new System.DateTime(2017, 11, 9).ToShortDateString(), view.tipTimes[0].text);
        Assert.Contains("Notice_Activity_Scroll_Item1", Log.ToString());

        view.OnBeginDrag(null);
        // The position moves 0.12 away from the first page, which counts as a long drag: the
        // second page's tip, effect and dot turn on, the first ones turn off, the switch effect
        // plays and the second item key is logged.
        rect.horizontalNormalizedPosition = 0.12f;
        view.OnEndDrag(null);
        Assert.True(view.tipMsgs[1].activeSelf);
        Assert.False(view.tipMsgs[0].activeSelf);
        Assert.True(view.pageVfx[1].activeSelf);
        Assert.False(view.pageVfx[0].activeSelf);
        Assert.Equal(Color.white, view.pageDots[1].GetComponent<Image>().color);
        Assert.True(view.switchTip.isPlaying);
        Assert.Contains("Notice_Activity_Scroll_Item2", Log.ToString());

        // With four pages at 0, 1/3, 2/3 and 1, the view settles on the second page at about 0.333
        // within two seconds.
        EngineHost.Run(2f);
        Assert.InRange(rect.horizontalNormalizedPosition, 0.32f, 0.34f);

        view.OnBeginDrag(null);
        // This drag moves only about 0.07 from 1/3, which is too short to turn the page: no third
        // key is logged and the view settles back at 1/3.
        rect.horizontalNormalizedPosition = 0.40f;
        view.OnEndDrag(null);
        Assert.True(view.tipMsgs[1].activeSelf);
        Assert.DoesNotContain("Notice_Activity_Scroll_Item3", Log.ToString());
        EngineHost.Run(2f);
        Assert.InRange(rect.horizontalNormalizedPosition, 0.32f, 0.34f);

        // Disabling and re-enabling sends the view back to the first page at 0.
        go.SetActive(false);
        go.SetActive(true);
        EngineHost.Run(2f);
        Assert.Equal(0f, rect.horizontalNormalizedPosition);
    }

    [Fact]
    public void TriggerToPlayAniPlaysTheTagsAnimation()
    {
        GameObject go = Inactive("Door");
        TriggerToPlayAni trigger = go.AddComponent<TriggerToPlayAni>();
        ValuePairs pairs = new ValuePairs();
        pairs.pairs.Add(new ValuePairs.Pair { tag = "Player", name = "open" });
        pairs.pairs.Add(new ValuePairs.Pair { tag = "Enemy", name = "shake" });
        Set(trigger, "m_tagAndAnimationName", pairs);
        go.SetActive(true);
        EngineHost.RunFrame(0.02f);
        // The test adds no Animator itself, yet the object carries one once the first frame has
        // run.
        Animator animator = go.GetComponent<Animator>();

        GameObject player = new GameObject("Player");
        player.tag = "Player";
        // SendMessage calls the handler by name with the entering collider; its tag Player maps to
        // "open" in the table.
        go.SendMessage("OnTriggerEnter2D", player.AddComponent<Collider2D>());
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("open"));

        GameObject enemy = new GameObject("Enemy");
        enemy.tag = "Enemy";
        // The collision path reads the same table, and the Enemy tag maps to "shake".
        go.SendMessage("OnCollisionEnter2D", new Collision2D(enemy.AddComponent<Collider2D>()));
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("shake"));
    }
}
