using System.Collections.Generic;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OffersTests : SceneTest
{
	readonly ScrollRect m_scroll;

	// A lobby whose tubes hold 101, 106 and 117, then the started game.
	public OffersTests()
	{
		GameObject go = new GameObject("MainRoom");
		MainRoom room = go.AddComponent<MainRoom>();
		room.m_charInfoPanel = go.AddComponent<CharacterInfoPanel>();
		room.m_charsScroll = go.AddComponent<CharactersScroll>();
		Set(room.m_charsScroll, "m_scrollRect", m_scroll = go.AddComponent<ScrollRect>());
		Set(room.m_charsScroll, "m_tubeIds", new[] { 101, 106, 117 });
		PlayerPrefs.SetInt("PrivacyPolicyAccept", 1);
		StartGame();
	}

	// Built as the editor would: a child per field.
	static UIPopup_NewPacks Open()
	{
		GameObject go = Inactive("Pack");
		UIPopup_NewPacks p = go.AddComponent<UIPopup_NewPacks>();
		foreach (FieldInfo f in typeof(UIPopup_NewPacks).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
		{
			GameObject child = Child<Image>(go.transform, f.Name).gameObject;
			f.SetValue(p, f.FieldType == typeof(GameObject) ? child : child.AddComponent(f.FieldType));
		}
		go.SetActive(true);
		return p;
	}

	static List<int> Unlocked() => Get<List<int>>(Singleton<CharacterManager>.Instance(), "m_unlocked");

	static string Anim(SkeletonAnimation anim) => anim.state.GetCurrent(0).Animation.Name;

	[Fact]
	public void StarterPackShowsPriceOrBoughtAndTheCountdown()
	{
		UIPopup_NewPacks p = Open();
		Assert.Equal("$4.99", p.txtPurchase.text);
		Assert.Equal(TextHelper.Text("TXT_STARTER_PACK_UPSELL"), p.txtTip1.text);
		p.SetCountDown(System.DateTime.Now.AddHours(25).AddMinutes(3).AddSeconds(0.5));
		EngineHost.RunFrame(0.02f);
		Assert.Equal("25:03:00", p.txtCountDown.GetComponent<Text>().text);
		PlayerPrefsX.SetBool("ROD_NEWPACK_1", true);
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
		Assert.Equal(1f, m_scroll.horizontalNormalizedPosition);
		Assert.Equal("13500", Get<Text>(SingletonBehaviour<UIManager>.Instance().InfoUI(), "m_textGold").text);
		Assert.True(PlayerPrefsX.GetBool("ROD_VIP") && PlayerPrefsX.GetBool("ROD_NEWPACK_1"));
		Assert.Contains("charge success", Log.ToString());
		Assert.False(p.gameObject.activeSelf);
	}

	[Fact]
	public void StarterPackBuysNothingOfflineTwiceOrUnpaid()
	{
		UIPopup_NewPacks p = Open();
		Application.internetReachability = NetworkReachability.NotReachable;
		p.BtnPurchase();
		Assert.Contains("Yodo1SDK message", Log.ToString());
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		p.BtnPurchase();
		IAPurchaser.TestPaid = true;
		p.BtnPurchase();
		EngineHost.RunFrame(0.02f);
		Assert.Equal(2, Log.ToString().Split("IAPurchaser:").Length);
		Assert.Empty(Unlocked());
		Assert.True(p.btnPurchase.activeSelf && p.gameObject.activeSelf && Singleton<UserData>.Instance().Gold == 0);
		p.BtnPurchase();
		EngineHost.RunFrame(0.02f);
		Assert.Contains(117, Unlocked());
	}

	[Fact]
	public void StarterPackClosesOnTheBackKey()
	{
		UIPopup_NewPacks p = Open();
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Run(0.05f);
		Assert.False(p.gameObject.activeSelf || EngineHost.HasQuit);
	}

	[Fact]
	public void HalloweenShowsThePriceBuysThroughTheLobbyAndCancels()
	{
		GameObject go = Inactive("PopupHalloween");
		PopupHalloween h = go.AddComponent<PopupHalloween>();
		h.popBuyPrice = Child<Text>(go.transform, "Price");
		go.SetActive(true);
		Assert.Equal("$2.99", h.popBuyPrice.text);
		h.BtnBuy();
		EngineHost.RunFrame(0.02f);
		Assert.False(go.activeSelf);
		Assert.Empty(Unlocked());
		Assert.Contains("Halloween_PumpkinActivity_BtnBuy", Log.ToString());
		go.SetActive(true);
		IAPurchaser.TestPaid = true;
		h.BtnBuy();
		EngineHost.RunFrame(0.02f);
		Assert.Contains(151, Unlocked());
		go.SetActive(true);
		h.BtnCancel();
		Assert.False(go.activeSelf);
	}
}
