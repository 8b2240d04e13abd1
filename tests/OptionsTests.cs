/*
 * Drives the options panel from the lobby of a started game and checks each control: the sound and
 * music mutes and the frame-rate switch, with what survives a restart, the version text and device
 * id copy, the intro comic, the purchase-restore popup and its time limit, the platform-gated
 * sign-in and cloud buttons, the policy links and the debug button. The constructor accepts the
 * privacy policy before starting, so every test begins in the lobby. Restart plays a new launch:
 * it quits, clears the scene, reloads PlayerPrefs from file and starts again, so only saved
 * settings carry over.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OptionsTests : SceneTest
{
	public OptionsTests()
	{
		// Without this key the start stops at the privacy popup and makes no lobby, so Open would
		// have no button to click.
		PlayerPrefs.SetInt("PrivacyPolicyAccept", 1);
		StartGame();
	}

	/// <summary>
	/// The music source sits on the global object; tests read and set its clip and volume directly.
	/// </summary>
	static AudioSource Music => Singleton<GameManager>.Instance().GetGlobal().GetComponent<AudioSource>();

	// Through the lobby's button; the newest panel is the last UI.
	static Options Open()
	{
		SingletonBehaviour<UIManager>.Instance().MainUI().SendMessage("ClickBtnOptions");
		Transform ui = SingletonBehaviour<UIManager>.Instance().transform;
		return ui.GetChild(ui.childCount - 1).GetComponent<Options>();
	}

	/// <summary>
	/// Grey is the tint the panel gives one of each button's two states; the tests read it to learn
	/// which state is shown.
	/// </summary>
	static bool Grey(Options o, string button) => Get<Button>(o, button).image.color == Color.grey;

	/// <summary>
	/// Takes a field holding either a GameObject or a component: for a component the as-cast gives
	/// null and the component's own GameObject is used.
	/// </summary>
	static bool Shown(Options o, string field) => (Get<object>(o, field) as GameObject ?? Get<Component>(o, field).gameObject).activeSelf;

	static GameObject UI(string name) => SingletonBehaviour<UIManager>.Instance().FindUI(name);

	static void Restart()
	{
		// Quit runs first so anything the game saves on quitting is in the file, and reassigning
		// DataPath makes the host read PlayerPrefs back from that file.
		Application.Quit();
		EngineHost.ClearScene();
		EngineHost.DataPath = EngineHost.DataPath;
		StartGame();
	}

	/// <summary>
	/// Compares the confirm popup's body with the localized TXT_RESTORE_ text for a result such as
	/// LOADING, SUCCESS or FAILED.
	/// </summary>
	static bool Says(Options o, string result) => Get<Text>(Get<UIPopupConfirmBase>(o, "popup"), "m_textContent").text == TextHelper.Text("TXT_RESTORE_" + result);

	[Fact]
	public void MutesAreSavedForTheNextPanelAndStart()
	{
		Options o = Open();
		o.MuteSounds();
		o.MuteMusic();
		// Neither volume is negative, so a sum of 0 means the listener and the music are both
		// silent.
		Assert.Equal(0f, AudioListener.volume + Music.volume);
		// The second Open builds a fresh panel, so the music button must be grey because the mute
		// was saved, not only set on the first panel.
		Assert.True(Grey(o, "BtnSound") && Grey(Open(), "BtnMusic"));
		Restart();
		o = Open();
		Assert.Equal(0f, AudioListener.volume + Music.volume);
		o.MuteMusic();
		// A second music mute toggles it back: the button, the global flag and the volume must all
		// agree that music is on.
		Assert.False(Grey(o, "BtnMusic") || Global.IsMuteMusic || Music.volume == 0f);
	}

	[Fact]
	public void FrameRateChoiceIsShownAndReadAtTheNextStart()
	{
		Options o = Open();
		o.SwitchFPS();
		Assert.False(Grey(o, "BtnFPS"));
		Restart();
		// The frame-rate choice made before the restart comes back as 30 at startup.
		Assert.Equal(30, Application.targetFrameRate);
		o = Open();
		Assert.False(Grey(o, "BtnFPS"));
		o.SwitchFPS();
		// Switching once more sets 60 and greys the button.
		Assert.True(Application.targetFrameRate == 60 && Grey(o, "BtnFPS"));
	}

	[Fact]
	public void VersionShowsAndDeviceIdIsCopied()
	{
		Options o = Open();
		Assert.Equal(Application.version, Get<Text>(o, "m_verString").text);
		o.ShowDeviceId();
		Assert.Equal(TestDevice.DeviceId, UniClipboard.GetText());
	}

	[Fact]
	public void IntroComicClosesAndTheMusicPlaysAgainAtFullVolume()
	{
		// The theme is kept to check that the comic puts back this same clip, and volume 0 checks
		// that it is raised to 1.
		AudioClip theme = Music.clip = new AudioClip();
		Music.volume = 0f;
		Open().ShowIntro();
		// Clearing the clip while the comic is open means the last asserts pass only if closing
		// the comic restores the theme itself.
		Music.clip = null;
		// The comic has two pages; it must still be open before each touch, and each touch plus
		// one frame turns one page.
		for (int page = 0; page < 2; page++)
		{
			Assert.NotNull(UI("UIComic"));
			EngineHost.Touch(Vector3.zero);
			EngineHost.RunFrame(0.02f);
		}
		Assert.Null(UI("UIComic"));
		Assert.Same(theme, Music.clip);
		Assert.True(Music.isPlaying && Music.volume == 1f);
	}

	[Fact]
	public void RestoreUnlocksTheItemsThenShowsSuccess()
	{
		// These ids are what the restore reports; the asserts below expect only character 12 and
		// room 3 unlocked from them.
		IAPurchaser.TestRestoredItems.AddRange(new[] { "012", "room3", "character013coins" });
		Options o = Open();
		o.RestoreCharacter();
		Assert.True(Says(o, "LOADING"));
		// 5.1 seconds is past the point where the restore stops waiting; the next test shows 4.9
		// is still loading.
		EngineHost.Run(5.1f);
		// Reloads PlayerPrefs from file, so the checks see what was saved, not just in-memory
		// values.
		EngineHost.DataPath = EngineHost.DataPath;
		Assert.Equal("12", PlayerPrefs.GetString("UnlockedCharacters"));
		Assert.Equal("3", PlayerPrefs.GetString("UnlockedRooms"));
		Assert.True(Says(o, "SUCCESS"));
	}

	[Fact]
	public void RestoreWaitsForTheLastItemAndEscapeClosesThePopupFirst()
	{
		Options o = Open();
		o.RestoreCharacter();
		EngineHost.Run(3f);
		// A purchase response at 3 seconds keeps the popup loading 4.9 seconds later, so each item
		// answered restarts the wait.
		Object.FindObjectOfType<FunctionUnit.CallbackBehaviour>().OnResponse("character012");
		EngineHost.Run(4.9f);
		Assert.True(Says(o, "LOADING"));
		// Cancel closes this popup so the second restore starts afresh.
		Get<UIPopupConfirmBase>(o, "popup").OnClickButtonCancel();

		o.RestoreCharacter();
		EngineHost.Run(5.1f);
		// With nothing reported within 5.1 seconds the restore ends as FAILED.
		Assert.True(Says(o, "FAILED"));
		// The first Escape closes only the popup and leaves the panel open; the second closes the
		// panel without quitting the game.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Run(0.05f);
		Assert.False(Get<UIPopupConfirmBase>(o, "popup").gameObject.activeSelf);
		// Unity's bool conversion is false once an object is destroyed, so this checks the panel
		// still exists.
		Assert.True(o);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Run(0.1f);
		Assert.False(o || EngineHost.HasQuit);
	}

	[Fact]
	public void GoogleSignInOnlyOnAndroidGooglePlay()
	{
		// Android alone is not enough: with the channel variable unset the Google sign-in area
		// stays hidden.
		Application.platform = RuntimePlatform.Android;
		Assert.False(Shown(Open(), "googleObj"));
		System.Environment.SetEnvironmentVariable("publish_channel", "GooglePlay");
		// A signed-in session makes the new panel show the logout image.
		Yodo1SDK.TestSignedIn = true;
		Options o = Open();
		Assert.True(Shown(o, "googleLogoutImg"));
		// After two clicks the panel must show the login image and not the logout one, and the
		// info UI status must read the TXT_LOGIN text.
		o.ClickBtnGoogle();
		o.ClickBtnGoogle();
		// Cleared before the asserts, so a failing assert cannot leave the channel set for other
		// tests.
		System.Environment.SetEnvironmentVariable("publish_channel", null);
		Assert.True(Shown(o, "googleLoginImg") && !Shown(o, "googleLogoutImg"));
		Assert.Equal(TextHelper.Text("TXT_LOGIN"), Get<Text>(SingletonBehaviour<UIManager>.Instance().InfoUI().GetInfoGoogle(), "m_textStatus").text);
	}

	[Fact]
	public void ICloudShowsOffAndroidAfterTheTutorialAndOpensItsPopup()
	{
		// Before the regular tutorial steps end, the cloud button stays hidden even off Android.
		Assert.False(Shown(Open(), "BtnIOSiCloud"));
		TutorialManager.IsRegularStepEnd = true;
		Options o = Open();
		Assert.True(Shown(o, "BtnIOSiCloud"));
		o.ClickBtnIOSICloud();
		Assert.NotEmpty(UI("UIPopup_CloudSave").GetComponentInChildren<Text>().text);
		// On Android the whole cloud object is hidden, even after the tutorial.
		Application.platform = RuntimePlatform.Android;
		Assert.False(Shown(Open(), "IOSiCloudObj"));
	}

	[Fact]
	public void LinksKtPlayDebugAndClose()
	{
		Options o = Open();
		o.OnPrivacyShowClick();
		// Application.lastOpenedURL holds the address of the last OpenURL call.
		Assert.Equal(Yodo1U3dUtils.getPolicyLink(), Application.lastOpenedURL);
		o.OnTermsOfUserClick();
		Assert.Equal(Yodo1U3dUtils.getTermsLink(), Application.lastOpenedURL);
		o.ShowKtPlay();
		// The show call is only visible through its log line.
		Assert.Contains("KTPlay: Show", Log.ToString());
		Assert.False(Shown(o, "Btn_Debug"));
		// The flag is read when the panel is built, so it is cleared right after Open and the
		// button must still be shown.
		GameManager.IsDebugMode = true;
		o = Open();
		GameManager.IsDebugMode = false;
		Assert.True(Shown(o, "Btn_Debug"));
		// Set before the debug click, after which the frame rate is expected at 30.
		Main.IsBatterySaving = true;
		o.ClickBtnDebug();
		EngineHost.RunFrame(0.02f);
		// One frame after the click the lobby's first child is active and the options panel is
		// destroyed.
		Assert.True(UI("UIMain").transform.GetChild(0).gameObject.activeSelf);
		Assert.False(o);
		Assert.Equal(30, Application.targetFrameRate);
	}
}
