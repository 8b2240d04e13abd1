/*
 * Runs an options panel that toggles sound and music mute, switches between 30 and 60 fps
 * battery-saving modes, shows the game version and shows or hides platform-specific entries (cloud
 * save, GooglePlay sign-in, privacy info, debug). OnEnable re-syncs every button tint and
 * visibility each time the panel appears. Mute flags are mirrored into Global, so Awake can
 * reapply them to a new instance. A purchase restore opens a popup, and each restored item
 * restarts a five-second timer. HideRestoreTip then picks success or failure text from the count
 * of restored items and sets showEnd so that later results no longer touch the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using NewResourceSolution;
using FunctionUnit;

public class Options : MonoBehaviour
{
	public GameObject Btn_Debug;

	[SerializeField]
	private Button BtnSound;

	[SerializeField]
	private Button BtnMusic;

	[SerializeField]
	private Button BtnCredits;

	[SerializeField]
	private Button BtnReminder;

	[SerializeField]
	private Button BtnFPS;

	[SerializeField]
	private Button BtnIOSiCloud;

	[SerializeField]
	private GameObject IOSiCloudObj;

	[SerializeField]
	private Text m_verString;

	[SerializeField]
	private GameObject restoreObj;
	
	[SerializeField]
    private GameObject googleObj;
	
	[SerializeField]
    private Image googleLoginImg;
	
	[SerializeField]
    private Image googleLogoutImg;
	
	[SerializeField]
    private Text googleLoginTxt;

	[SerializeField]
	private GameObject PrivateInfo; //隐私政策

	public bool isReceive;

	public GameObject global;
	public AudioSource audioSource;
	private bool isShowID;

	private bool m_isMuteSound;
	/// <summary>
	/// Mutes all audio through the AudioListener master volume (0 or 1) and stores the flag in
	/// Global for later instances.
	/// </summary>
	public bool IsMuteSound
	{
		get { return m_isMuteSound; }

		set
		{
			m_isMuteSound = value;
			int volume = 1;
			if (m_isMuteSound)
			{
				volume = 0;
			}
			AudioListener.volume = volume;
			Global.IsMuteSound = m_isMuteSound;
		}
	}

	private bool m_isMuteMusic;
	/// <summary>
	/// Affects only the AudioSource on the global object, so other sounds keep playing while music
	/// is muted.
	/// </summary>
	public bool IsMuteMusic
	{
		get { return m_isMuteMusic; }

		set
		{
			m_isMuteMusic = value;
			int volume = 1;
			if (m_isMuteMusic)
			{
				volume = 0;
			}
			if (audioSource != null)
			{
				audioSource.volume = volume;
			}
			Global.IsMuteMusic = m_isMuteMusic;
		}
	}

	private void Awake()
	{
		global = Singleton<GameManager>.Instance().GetGlobal();
		audioSource = global.GetComponent<AudioSource>();
		// Assigning through the properties, rather than the backing fields, applies the stored
		// volumes at once.
		IsMuteSound = Global.IsMuteSound;
		IsMuteMusic = Global.IsMuteMusic;
	}

	private void OnEnable()
	{
		// Grey means the normal 60 fps mode and white means battery saving; SwitchFPS uses the
		// same colours.
		if (Main.IsBatterySaving == false)
		{
			if (BtnFPS != null)
			{
				BtnFPS.image.color = Color.grey;
			}
		}
		else
		{
			if (BtnFPS != null)
			{
				BtnFPS.image.color = Color.white;
			}
		}

		if (m_verString)
		{
			m_verString.text = Singleton<GameManager>.Instance().GameVersion();
		}

		Btn_Debug.SetActive(GameManager.IsDebugMode);
		RefreshSoundButton();
		RefreshMusicButton();
		UpdateIOSBtn();
		UpdatePrivacyShow();
		RefreshResotre();
		RefreshGoogle();
	}

	UIPopupConfirmBase popup;
	private int restoreNum;

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape is ignored while the restore popup is open, so the panel cannot close
			// underneath it.
			if (popup == null || !popup.gameObject.activeSelf)
			{
				Singleton<GameManager>.Instance().BackFunction((int)MyUIComic.UIPopupQueue.Options, () =>
				{
					Close();
				});
			}
		}
	}

	public void MuteSounds()
	{
		IsMuteSound = !IsMuteSound;
		RefreshSoundButton();
	}

	void RefreshSoundButton()
	{
		if (IsMuteSound)
		{
			if (BtnSound != null)
			{
				BtnSound.image.color = Color.grey;
			}
		}
		else
		{
			if (BtnSound != null)
			{
				BtnSound.image.color = Color.white;
			}
		}
	}

	public void MuteMusic()
	{
		IsMuteMusic = !IsMuteMusic;
		RefreshMusicButton();
	}

	void RefreshMusicButton()
	{
		if (IsMuteMusic)
		{
			if (BtnMusic != null)
			{
				BtnMusic.image.color = Color.grey;
			}
		}
		else
		{
			if (BtnMusic != null)
			{
				BtnMusic.image.color = Color.white;
			}
		}
	}

	void RefreshResotre()
	{
		restoreObj.SetActive(false);
	}

	public void ShowCredits()
	{
    }

	/// <summary>
	/// The current BGM is captured before the comic loads and played again when the comic completes,
	/// at volume 1 unless the music is muted.
	/// </summary>
	public void ShowIntro()
	{
        AudioClip bgm = Helper.GetBGMClipCurrent();

		// If the comic UI or its UIComic component is missing, no completion callback is set and
		// the captured BGM is never replayed.
		GameObject comic = SingletonBehaviour<UIManager>.Instance().LoadUI("UIComic");
		if (comic)
		{
			UIComic comicObj = comic.GetComponent<UIComic>();
			if (comicObj)
			{
				comicObj.onComplete = () =>
				{
                    SingletonBehaviour<UIManager>.Instance().DestroyUI(comic, true);
                    AudioSource audio = Helper.PlayBGM(bgm);
                    audio.volume = IsMuteMusic ? 0 : 1;
				};
			}
		}
	}

	public void Remind()
	{
    }

	private void UpdatePrivacyShow()
	{
		PrivateInfo.gameObject.SetActive(false);

		bool isAndroid = false;

		// Privacy info is shown only when the publish channel code is not "GooglePlay".
		bool isGOOGLEPLAY = Yodo1U3dUtils.GetPublishChannelCode().Equals("GooglePlay");

		isAndroid = true;

		Debug.LogFormat("isAndroid:{0} isGP:{1}", isAndroid, isGOOGLEPLAY);

		if (isAndroid == true && isGOOGLEPLAY == false)
		{
			PrivateInfo.gameObject.SetActive(true);
		}
	}

	private void UpdateIOSBtn()
	{
		// On Android the cloud-save entry is always hidden; elsewhere it appears only after the
		// regular tutorial steps have ended.
		if(Application.platform == RuntimePlatform.Android)
		{
			BtnIOSiCloud.gameObject.SetActive(false);
			IOSiCloudObj.gameObject.SetActive(false);
		}
		else
		{
			if(TutorialManager.IsRegularStepEnd)
			{
				BtnIOSiCloud.gameObject.SetActive(true);
				IOSiCloudObj.gameObject.SetActive(true);
			}
			else
			{
				BtnIOSiCloud.gameObject.SetActive(false);
				IOSiCloudObj.gameObject.SetActive(false);
			}
		}
	}

	public void Close()
	{
		Destroy(gameObject);
		// Closing also leaves battery-saving mode through GameController.
		GameController.LeaveBatterySaving();
	}

	public void SwitchFPS()
	{
		// Battery saving sets 30 fps and normal mode sets 60 fps; the choice is saved under
		// "IsBatterySaving".
		Main.IsBatterySaving = !Main.IsBatterySaving;
		if (Main.IsBatterySaving == true)
		{
			Main.SetApplicationTargetFrameRate(30);
			if (BtnFPS != null)
			{
				BtnFPS.image.color = Color.white;
			}
		}
		else
		{
			Main.SetApplicationTargetFrameRate(60);
			if (BtnFPS != null)
			{
				BtnFPS.image.color = Color.grey;
			}
		}

		PlayerPrefsX.SetBool("IsBatterySaving", Main.IsBatterySaving);
	}

	public void ShowDeviceId()
	{
		m_verString.text = Singleton<GameManager>.Instance().GameVersion();
        UniClipboard.SetText(TestDevice.DeviceId);
    }

	public void ShowKtPlay()
	{
		SingletonBehaviour<KTPlaySDK>.Instance().Show();
	}


	public void RestoreCharacter()
	{
		ShowRestoreTip();
		CallbackBehaviour requestBehaviour = CallbackBehaviour.New();
		requestBehaviour.OnResponseCallback = (jsonData) =>
		{
			// Responses containing "coins" are ignored. A bare three-character response is treated
			// as a character id, so "012" becomes "character012" and RestoreCallBack unlocks id
			// 12.
			if (!jsonData.Contains("coins"))
			{
				if (!jsonData.Contains("character") && jsonData.Length == 3)
				{
					jsonData = "character" + jsonData;
				}
				RestoreCallBack(jsonData);
			}
			// The behaviour is stored after every response, whether or not anything was restored.
			CallbackBehaviour.Store(requestBehaviour);
		};
		IAPurchaser.RestoreCharacter(requestBehaviour, requestBehaviour.OnResponse);
	}

	private float waitingSecond = 5f;
	void ShowRestoreTip()
	{
		CancelInvoke("HideRestoreTip");
		Invoke("HideRestoreTip", waitingSecond);
		// Each call loads a new popup and resets restoreNum and showEnd, so counting starts again
		// from zero.
		popup = SingletonBehaviour<UIManager>.Instance().LoadUI("UI/UIPopup_RestorePurchase").GetComponent<UIPopupConfirmBase>();
		restoreNum = 0;
		showEnd = false;
		popup.BtnCancel.gameObject.SetActive(false);
		popup.TextContent = TextHelper.Text("TXT_RESTORE_LOADING");
		popup.TextTitle = TextHelper.Text("TXT_RESTORE_TITLE");
	}

	void HideRestoreTip()
	{
		// Called by the timer or again after showEnd is set. It re-enables Cancel so the user can
		// dismiss the result.
		popup.BtnCancel.gameObject.SetActive(true);
		if (restoreNum > 0)
		{
			popup.TextContent = TextHelper.Text("TXT_RESTORE_SUCCESS");
			popup.TextTitle = TextHelper.Text("TXT_RESTORE_SUCCESS_TITLE");
		}
		else
		{
			popup.TextContent = TextHelper.Text("TXT_RESTORE_FAILED");
			popup.TextTitle = TextHelper.Text("TXT_RESTORE_FAILED_TITLE");
		}
		CancelInvoke("HideRestoreTip");
		showEnd = true;
	}


	bool showEnd;
	void RestoreCallBack(string callback)
	{
		if (callback.Contains("character"))
		{
			// Character ids are the last three characters and room ids the last character; for
			// example, "room4" unlocks room 4. Both paths set the ROD_VIP flag.
			string str = callback.Substring(callback.Length - 3);
			int id = int.Parse(str);
			Singleton<CharacterManager>.Instance().Unlock(id);
			PlayerPrefsX.SetInt("ROD_VIP", 1);
			PlayerPrefsX.Save();
			// Until the result is shown, each restored item pushes the timeout back another five
			// seconds, so a burst of responses is counted together.
			if (!showEnd)
			{
				CancelInvoke("HideRestoreTip");
				Invoke("HideRestoreTip", waitingSecond);
				restoreNum++;
			}
		}
		else if (callback.Contains("room"))
		{
			string str = callback.Substring(callback.Length - 1);
			int id = int.Parse(str);
			Singleton<RoomManager>.Instance().Unlock(id);
			PlayerPrefsX.SetInt("ROD_VIP", 1);
			PlayerPrefsX.Save();
			if (!showEnd)
			{
				CancelInvoke("HideRestoreTip");
				Invoke("HideRestoreTip", waitingSecond);
				restoreNum++;
			}
		}
	}
	void RefreshGoogle()
	{
		// The sign-in row appears only on Android with the GooglePlay channel. The login and
		// logout images are mutually exclusive, based on the current login state.
		if (Application.platform == RuntimePlatform.Android && Yodo1SDK.ChannelCode() == "GooglePlay")
		{
			googleObj.SetActive(true);
			bool isLogin = Yodo1SDK.IsLogin();
			googleLoginImg.gameObject.SetActive(!isLogin);
			googleLogoutImg.gameObject.SetActive(isLogin);
			googleLoginTxt.text = TextHelper.Text(isLogin ? "TXT_LOGOUT" : "TXT_LOGIN");
		}
		else
		{
			googleObj.SetActive(false);
		}
	}
	
	public void ClickBtnGoogle()
	{
		if (Application.platform == RuntimePlatform.Android && Yodo1SDK.ChannelCode() == "GooglePlay")
		{
			bool isLogin = Yodo1SDK.IsLogin();
			if (isLogin)
			{
				// After login or logout completes, both this panel and the info UI's Google status
				// are refreshed.
				Yodo1SDK.Logout(this, (result) =>
				{
					RefreshGoogle();
	                SingletonBehaviour<UIManager>.Instance().InfoUI().GetInfoGoogle().UpadteGoogleStatus();
				});
			}
			else
			{
				Yodo1SDK.Login(this, (result) =>
				{
					RefreshGoogle();
	                SingletonBehaviour<UIManager>.Instance().InfoUI().GetInfoGoogle().UpadteGoogleStatus();
				});
			}
		}
	}

	public void ClickBtnIOSICloud()
	{
		UIPopupCloudSave popupUI = SingletonBehaviour<UIManager>.Instance().LoadUI<UIPopupCloudSave>("UIPopup_CloudSave");
		popupUI.InitStatus();
	}

	public void OnPrivacyShowClick()
	{
		Yodo1SDK.OpenUrl(Yodo1U3dUtils.getPolicyLink());
		Debug.LogFormat("kiwi PrivacyShow: {0}", Yodo1U3dUtils.getPolicyLink());
	}

	public void OnTermsOfUserClick()
	{
		Yodo1SDK.OpenUrl(Yodo1U3dUtils.getTermsLink());
		Debug.LogFormat("kiwi TermsOfUser: {0}", Yodo1U3dUtils.getTermsLink());
	}

	public void ClickBtnDebug()
	{
		SingletonBehaviour<UIManager>.Instance().MainUI().ClickBtnDebug();
		// Closing after the debug UI opens also leaves battery-saving mode.
		Close();
	}
}
