/*
 * Tests of the lobby's paid offers, each run against a freshly booted game. Popups are opened by
 * sending a button's handler name to the main UI and then finding the popup among its children.
 * The tests check prices, the countdown text, the animation cycle, purchases and the saved
 * results. IAPurchaser.TestPaid decides whether a charge succeeds. The unlocked characters are
 * read by reflection from CharacterManager's private list.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OffersTests : SceneTest
{
	/// <summary>
	/// The lobby's scroll view, checked after a purchase to confirm the lobby scrolled to the newly
	/// selected character.
	/// </summary>
	readonly ScrollRect m_scroll;

	// The started game, with the lobby that RoomLoader loads: its tubes hold 106, 117 and 151.
	public OffersTests()
	{
		PlayerPrefs.SetInt("PrivacyPolicyAccept", 1);
		StartGame();
		m_scroll = SingletonBehaviour<RoomLoader>.Instance().GetMainRoom().GetComponent<ScrollRect>();
	}

	// Through the lobby's button.
	static T Open<T>(string button)
	{
		UIMain main = SingletonBehaviour<UIManager>.Instance().MainUI();
		main.SendMessage(button);
		return main.GetComponentInChildren<T>();
	}

	static UIPopup_NewPacks Open() => Open<UIPopup_NewPacks>("ClickBtnNewPacks");

	/// <summary>
	/// The list is in unlock order, so a pack that unlocks 117 and then 106 reads as { 117, 106 }.
	/// </summary>
	static List<int> Unlocked() => Get<List<int>>(Singleton<CharacterManager>.Instance(), "m_unlocked");

	/// <summary>
	/// The name of the animation playing on track 0.
	/// </summary>
	static string Anim(SkeletonAnimation anim) => anim.state.GetCurrent(0).Animation.Name;

	[Fact]
	public void StarterPackShowsPriceOrBoughtAndTheCountdown()
	{
		UIPopup_NewPacks p = Open();
		Assert.Equal("$4.99", p.txtPurchase.text);
		Assert.Equal(TextHelper.Text("TXT_STARTER_PACK_UPSELL"), p.txtTip1.text);
		// Adding half a second keeps the display at 25:03:00 after a 0.02 second frame instead of
		// dropping to 25:02:59.
		p.SetCountDown(System.DateTime.Now.AddHours(25).AddMinutes(3).AddSeconds(0.5));
		EngineHost.RunFrame(0.02f);
		Assert.Equal("25:03:00", p.txtCountDown.GetComponent<Text>().text);
		// Marking pack 1 as bought and reopening the popup shows the bought state: the purchase
		// button is hidden and the tip changes.
		PlayerPrefsX.SetBool("ROD_NEWPACK_1", true);
		p.OnClickButtonCancel();
		p = Open();
		Assert.False(p.btnPurchase.activeSelf);
		Assert.Equal(TextHelper.Text("TXT_STARTER_PACK_PUCHASE_OK"), p.txtTip1.text);
	}

	[Fact]
	public void StarterPackCyclesItsAnimations()
	{
		UIPopup_NewPacks p = Open();
		string seen = string.Empty;
		EngineHost.RunFrame(0.6f);
		// Steps 2-6, 0, 1, 2: the animations' first letters, * once the coins play.
		for (int step = 2; step <= 9; step++)
		{
			EngineHost.RunFrame(0.6f);
			seen += Anim(p.animChar1)[0] + "" + Anim(p.animChar2)[0] + (p.vfxCoins.isPlaying ? "*" : "") + " ";
			if (step <= 4)
			{
				// Text 1, text 2 and text 3 get an iTween at steps 2, 3 and 4 respectively.
				Assert.NotNull(new[] { p.text1, p.text2, p.text3 }[step - 2].GetComponent<iTween>());
			}
		}
		Assert.Equal("rs ss* sr* ss* ss* ss* ss* rs* ", seen);
	}

	[Fact]
	public void StarterPackPaidUnlocksAddsGoldAndCloses()
	{
		UIPopup_NewPacks p = Open();
		IAPurchaser.TestPaid = true;
		p.BtnPurchase();
		Assert.Contains("charge request", Log.ToString());
		EngineHost.RunFrame(0.02f);
		Assert.Equal(new[] { 117, 106 }, Unlocked());
		Assert.Equal(117, Get<int>(Singleton<CharacterManager>.Instance(), "m_selected"));
		// The lobby's tubes hold 106, 117 and 151 and sit at 0, 0.5 and 1, so selecting 117
		// scrolls to 0.5.
		Assert.Equal(0.5f, m_scroll.horizontalNormalizedPosition);
		Assert.Equal("13500", Get<Text>(SingletonBehaviour<UIManager>.Instance().InfoUI(), "m_textGold").text);
		Assert.Contains("charge success", Log.ToString());
		Assert.False(p.gameObject.activeSelf);
		// Killed now, the next start reads all of it back.
		EngineHost.DataPath = EngineHost.DataPath;
		Assert.True(PlayerPrefsX.GetBool("ROD_VIP") && PlayerPrefsX.GetBool("ROD_NEWPACK_1"));
		Assert.Equal("117,106", PlayerPrefs.GetString("UnlockedCharacters"));
		Assert.Equal(117, PlayerPrefs.GetInt("SelectedCharacter"));
		Assert.Equal(13500, PlayerPrefs.GetInt("Gold"));
	}

	[Fact]
	public void StarterPackBuysNothingOfflineTwiceOrUnpaid()
	{
		UIPopup_NewPacks p = Open();
		Application.internetReachability = NetworkReachability.NotReachable;
		p.BtnPurchase();
		// While offline, a press only logs the SDK message.
		Assert.Contains("Yodo1SDK message", Log.ToString());
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		p.BtnPurchase();
		IAPurchaser.TestPaid = true;
		p.BtnPurchase();
		EngineHost.RunFrame(0.02f);
		// Two parts after the split mean exactly one IAPurchaser line: only one of the three
		// presses reached the purchaser, and none of them unlocked anything, added gold or closed
		// the popup.
		Assert.Equal(2, Log.ToString().Split("IAPurchaser:").Length);
		Assert.Empty(Unlocked());
		Assert.True(p.btnPurchase.activeSelf && p.gameObject.activeSelf && Singleton<UserData>.Instance().Gold == 0);
		// A press made after that frame goes through and unlocks 117.
		p.BtnPurchase();
		EngineHost.RunFrame(0.02f);
		Assert.Contains(117, Unlocked());
	}

	[Fact]
	public void StarterPackClosesOnTheBackKey()
	{
		UIPopup_NewPacks p = Open();
		// Escape acts as the back key here: it closes the popup without quitting the game.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Run(0.05f);
		Assert.False(p.gameObject.activeSelf || EngineHost.HasQuit);
	}

	[Fact]
	public void HalloweenShowsThePriceBuysThroughTheLobbyAndCancels()
	{
		PopupHalloween h = Open<PopupHalloween>("ClickBtnHalloween");
		GameObject go = h.gameObject;
		Assert.Equal("$2.99", h.popBuyPrice.text);
		// Without a paid charge, buying closes the popup, unlocks nothing and logs the event name.
		h.BtnBuy();
		EngineHost.RunFrame(0.02f);
		Assert.False(go.activeSelf);
		Assert.Empty(Unlocked());
		Assert.Contains("Halloween_PumpkinActivity_BtnBuy", Log.ToString());
		go.SetActive(true);
		IAPurchaser.TestPaid = true;
		h.BtnBuy();
		EngineHost.RunFrame(0.02f);
		// A paid charge unlocks 151, the character of the Halloween offer.
		Assert.Contains(151, Unlocked());
		go.SetActive(true);
		h.BtnCancel();
		Assert.False(go.activeSelf);
	}
}
