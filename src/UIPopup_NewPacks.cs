/*
 * Runs a popup that sells one pack. On enable it shows either the product price or a bought
 * message, based on a stored flag. Each frame it advances a timed character and text animation
 * loop. BtnPurchase calls PurchaseNewPack, and a successful store callback then calls PurchaseOK.
 * PurchaseOK sets the same flag OnEnable reads, so later openings hide the buy button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopup_NewPacks : UIPopupConfirmBase
{
    public GameObject btnPurchase;
    public Text txtPurchase;
    public Text txtTip1;
    public UICountDown txtCountDown;

    // Cycle Animation
    private int cycleAnimation = 0;
    private float timerCycleAnimation = 0f;
    const float INTERVAL_PER_CYCLE_ANIMATION = 0.6f;
    const int NUM_CYCLE_ANIMATION = 7;
    public Spine.Unity.SkeletonAnimation animChar1;
    public Spine.Unity.SkeletonAnimation animChar2;
    public ParticleSystem vfxCoins;

    /// <summary>
    /// Stays false until OnEnable has armed step 0, so Update does not advance the loop before
    /// then.
    /// </summary>
    bool isEnabled = false;
    const string ANIM_NAME_NORMAL_CHAR1 = "stand";
    const string ANIM_NAME_NORMAL_CHAR2 = "stand";
    const string ANIM_NAME_SPECIAL_CHAR1 = "run_special";
    const string ANIM_NAME_SPECIAL_CHAR2 = "run_special";
    public GameObject text1;
    public GameObject text2;
    public GameObject text3;

    void OnEnable()
    {
        // The flag is written by PurchaseOK. While it is unset, the button stays visible and shows
        // the product's formatted price.
        if (!PlayerPrefsX.GetBool("ROD_NEWPACK_1"))
        {
            string pid = "Product_Pack_Starter";
            var productPrice = ProductData.FindProduct(pid);
            txtPurchase.text = productPrice.formattedPrice + "";
            txtTip1.text = TextHelper.Text("TXT_STARTER_PACK_UPSELL");
        }
        else
        {
            btnPurchase.SetActive(false);
            txtTip1.text = TextHelper.Text("TXT_STARTER_PACK_PUCHASE_OK");
        }

        // Restarts the loop at step 0, which plays nothing and only arms the 0.6 second timer.
        SetCycleAnimation(0);
        isEnabled = true;
    }
    public void SetCountDown(System.DateTime time)
    {
        txtCountDown.finishTime = time;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is routed through the GameManager back handler with confirm priority, passing
            // a delegate that closes the popup.
            Singleton<GameManager>.Instance().BackFunction(GameManager.BACKFNC_PRIORITY_CONFIRM, delegate ()
            {
                this.OnClickButtonCancel();
            });
        }

        if (isEnabled)
        {
            // SetCycleAnimation resets the timer to the interval, so steps advance about every 0.6
            // seconds of frame time.
            timerCycleAnimation -= Time.deltaTime;
            if (timerCycleAnimation <= 0)
            {
                SetCycleAnimation(cycleAnimation + 1);
            }
        }
    }

    private void SetCycleAnimation(int index)
    {
        cycleAnimation = index;
        // Wraps past the last step: index 7 becomes 0, so steps run 0 to 6 and then repeat.
        if (cycleAnimation >= NUM_CYCLE_ANIMATION)
        {
            cycleAnimation = 0;
        }

        // Only steps 2, 3 and 4 trigger anything. Steps 0, 1, 5 and 6 are pauses where the
        // animations already set keep playing.
        switch (cycleAnimation)
        {
            case 2:
                animChar1.state.SetAnimation(0, ANIM_NAME_SPECIAL_CHAR1, false);
                animChar2.state.SetAnimation(0, ANIM_NAME_NORMAL_CHAR2, true);
                // The interval constant doubles as the punch amount, 0.6 on each axis, over 3
                // seconds.
                iTween.PunchScale(text1, new Vector3(INTERVAL_PER_CYCLE_ANIMATION, INTERVAL_PER_CYCLE_ANIMATION, INTERVAL_PER_CYCLE_ANIMATION), 3f);
                break;
            case 3:
                vfxCoins.Play();
                animChar1.state.SetAnimation(0, ANIM_NAME_NORMAL_CHAR1, true);
                animChar2.state.SetAnimation(0, ANIM_NAME_NORMAL_CHAR2, true);
                iTween.PunchScale(text2, new Vector3(INTERVAL_PER_CYCLE_ANIMATION, INTERVAL_PER_CYCLE_ANIMATION, INTERVAL_PER_CYCLE_ANIMATION), 3f);
                break;
            case 4:
                animChar1.state.SetAnimation(0, ANIM_NAME_NORMAL_CHAR1, true);
                animChar2.state.SetAnimation(0, ANIM_NAME_SPECIAL_CHAR2, false);
                // Queues the looping stand animation after the one-shot special on the same track,
                // with a delay argument of 1.
                animChar2.state.AddAnimation(0, ANIM_NAME_NORMAL_CHAR2, true, 1f);
                iTween.PunchScale(text3, new Vector3(INTERVAL_PER_CYCLE_ANIMATION, INTERVAL_PER_CYCLE_ANIMATION, INTERVAL_PER_CYCLE_ANIMATION), 3f);
                break;
            case 5:
                break;
            default:
                break;
        }

        timerCycleAnimation = INTERVAL_PER_CYCLE_ANIMATION;
    }

    public void PurchaseOK()
    {
        // Set first so that the next OnEnable hides the button.
        PlayerPrefsX.SetBool("ROD_NEWPACK_1", true);
        btnPurchase.SetActive(false);
        txtTip1.text = TextHelper.Text("TXT_STARTER_PACK_PUCHASE_OK");

        Singleton<CharacterManager>.Instance().Unlock(117);
        Singleton<CharacterManager>.Instance().Unlock(106);

        int gold = 13500;
        // The gold effect is shown only if the info UI exists. Its 13500 matches the amount passed
        // to the charge request.
        UIInfo info = SingletonBehaviour<UIManager>.Instance().InfoUI();
        if (info != null)
        {
            info.ShowAddGoldEffect(gold);
        }

        // Selects 117 and scrolls the main room's character list to it, but only when GetMainRoom
        // returns a room.
        Singleton<CharacterManager>.Instance().SetSelectedCharacter(117);
        var mainRoom = SingletonBehaviour<RoomLoader>.Instance().GetMainRoom();
        if (mainRoom != null)
        {
            mainRoom.m_charsScroll.GoToTube(117, false);
        }

        OnClickButtonCancel();
    }

    public void BtnPurchase()
    {
        string pid = "Product_Pack_Starter";
        PurchaseNewPack(pid);
    }

    bool inPurchaseLocked = false;
    public void PurchaseNewPack(string pid_)
    {
        var productPrice = ProductData.FindProduct(pid_);
        double gross = productPrice.price;
        string iso4217 = productPrice.currencyCode;

        // The same order id goes to the request report and the success report, linking the two.
        string orderId = Helper.CreateOrderNumber(64);
        StatisticsAnalytics.ChargeRequest(orderId, pid_, gross, iso4217, 13500);

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Yodo1SDK.Message(TextHelper.Text("TXT_NO_NETWORK_CONNECTION"));
            return;
        }

        // Blocks a second purchase while one is pending. The lock is cleared in the callback
        // whether or not the purchase succeeded.
        if (inPurchaseLocked)
        {
            return;
        }
        inPurchaseLocked = true;
        IAPurchaser.PurchaseConsumable(orderId, pid_, gross, (result) =>
        {
            if (result)
            {
                // PurchaseOK runs before the success report is sent, and it also closes the popup.
                this.PurchaseOK();

                PlayerPrefs.SetInt("ROD_VIP", 1);
                PlayerPrefs.Save();
                
                StatisticsAnalytics.ChargeSuccess(orderId);
            }
            inPurchaseLocked = false;
        });
    }
}
