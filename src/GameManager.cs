/*
 * Boots and runs the game. Start calls Create, which instantiates the global prefabs and creates
 * the singletons, then Init, which initializes them in a fixed order, and then picks an opening
 * screen or starts play. Each frame, Update drives input, characters and the game controller, and
 * on Escape it registers an exit action. Back-key actions registered through BackFunction collect
 * in backFncs and wait one frame. LateUpdate then runs only the one with the highest priority
 * number and clears the table. Quit saves, then destroys the behaviour singletons.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Yodo1.GameFramework;

public class GameManager : Singleton<GameManager>
{
    /// <summary>
    /// Set only through SetDebugMode, which the device-status callback in CheckDebugMode calls.
    /// </summary>
    public static bool IsDebugMode = false;
    public static bool IsCheatEnable = true;

    private GameObject m_goConfigsCenter;
    /// <summary>
    /// Instantiated once by Create and returned by GetGlobal. GameEventMgr looks up MissionManager
    /// on it, and GetGlobalComponent caches its Global component.
    /// </summary>
    private GameObject m_goGlobal;

    /// <summary>
    /// 功能变量
    /// </summary>
    private bool waitForBackFnc = false;
    /// <summary>
    /// Maps a back-key priority to the action to run. A larger key wins by value, not by
    /// declaration order, so ROOMGALLERY at 21 outranks every constant except CONFIRM at 100.
    /// </summary>
    public Dictionary<int, Action> backFncs;

    #region 返回键功能优先级编号   编号越大优先级越高

    /// <summary>
    /// 退出确认.
    /// </summary>
    public const int BACKFNC_PRIORITY_EXITCONFIRM = 1;

    /// <summary>
    /// 回到游戏大厅
    /// </summary>
    public const int BACKFNC_PRIORITY_ROOMGALLERY = 21;

    /// <summary>
    /// 扭蛋抽取
    /// </summary>
    public const int BACKFNC_PRIORITY_GACHACHARACTER = 3;

    /// <summary>
    /// 游戏中 暂停
    /// </summary>
    public const int BACKFNC_PRIORITY_GAMEPAUSE = 4;

    /// <summary>
    /// 游戏中 提示  new  old
    /// </summary>
    public const int BACKFNC_PRIORITY_TEACH = 5;

    /// <summary>
    /// 游戏中 复活
    /// </summary>
    public const int BACKFNC_PRIORITY_GAMEREVIVE = 6;

    /// <summary>
    /// 游戏中 结算
    /// </summary>
    public const int BACKFNC_PRIORITY_GAMEOVER = 7;

    /// <summary>
    /// 房间大厅中 游戏界面
    /// </summary>
    public const int BACKFNC_PRIORITY_NEWROOM = 8;

    /// <summary>
    /// 设置界面
    /// </summary>
    public const int BACKFNC_PRIORITY_SETTING = 9;

    /// <summary>
    /// 商店界面
    /// </summary>
    public const int BACKFNC_PRIORITY_SHOP = 10;

    /// <summary>
    /// 退出游戏
    /// </summary>
    public const int BACKFNC_PRIORITY_EXITGAME = 11;

    /// Tips : 弹出提示框优先级较高一般是confirm函数。
    /// <summary>
    /// 确认提示框
    /// </summary>
    public const int BACKFNC_PRIORITY_CONFIRM = 100;


    #endregion

    GameManager() { }

    /// <summary>
    /// Awake runs before Start and Update, so the table exists before Escape can register anything.
    /// </summary>
    private void Awake()
    {
        Camera.main.gameObject.SetActive(false);
        backFncs = new Dictionary<int, Action>();
    }

    /// <summary>
    /// Create runs before Init, so CreateInstance has already been called for the singletons that
    /// Init reaches through Instance().
    /// </summary>
    public void Start()
    {
        Create();
        if (!Init())
        {
            Quit();
            return;
        }

        //sdk等额外进度
        if (Application.platform == RuntimePlatform.Android || (TextHelper.CurrentLanguage().Equals("Chinese (Simplified)") && Application.platform == RuntimePlatform.IPhonePlayer))
        {
            SingletonBehaviour<UIManager>.Instance().LoadUI("UI/UICopyright");
        }
        else
        {
            // A stored PrivacyPolicyAccept of 0, or no stored value, shows the privacy screen.
            // Otherwise play begins here only while the Yodo1Manager singleton is not valid.
            if (PlayerPrefs.GetInt("PrivacyPolicyAccept", 0) == 0)
            {
                //弹出用户协议
                SingletonBehaviour<UIManager>.Instance().LoadUI("UI/Missions/Privacy");
            }
            else if (!YODO1.Singleton<Yodo1Manager>.IsValid)
            {
                //开始游戏
                SingletonBehaviour<GameController>.Instance().Begin();
            }
        }
    }

    /// <summary>
    /// Each call runs after the ones above it, so reordering changes which systems are already
    /// initialized when a later one starts. CheckDebugMode comes first and GachaPoolManager last.
    /// </summary>
    private bool Init()
    {
        CheckDebugMode();
        Yodo1SDK.Init();
        SingletonBehaviour<ResourceManager>.Instance().Init();
        SingletonBehaviour<PoolManager>.Instance().Init();
        SingletonBehaviour<TutorialManager>.Instance().Init();
        SingletonBehaviour<NetworkManager>.Instance().Init();
        Singleton<SocialManager>.Instance().Init();
        SingletonBehaviour<AudioManager>.Instance().Init();
        Singleton<CharacterManager>.Instance().Init();
        Singleton<InputManager>.Instance().Init();
        Singleton<UserData>.Instance().Init();
        Singleton<CoinsInGame>.Instance().Init();
        SingletonBehaviour<GameController>.Instance().Init();
        Singleton<ItemManager>.Instance().Init();
        Singleton<PowerupManager>.Instance().Init();
        Singleton<RoomManager>.Instance().Init();
        SingletonBehaviour<RoomLoader>.Instance().Init();

        ProductData.Init();
        IAPurchaser.Init();

        MissionManager.Instance.Init();

        SingletonBehaviour<KTPlaySDK>.Instance().Init();

        Singleton<ABManager>.Instance().Init();
        Singleton<GachaPoolManager>.Instance().Init();
        return true;
    }

    private void Create()
    {
        // Configs is instantiated on every call, but Global is instantiated only when none exists
        // yet.
        m_goConfigsCenter = Instantiate(Resources.Load<GameObject>("Globals/Configs"));
        if (m_goGlobal == null)
        {
            m_goGlobal = Instantiate(Resources.Load<GameObject>("Globals/Global"));
            m_goGlobal.name = "Global";
        }

        GameObject goDiffCurve = Instantiate(Resources.Load("Globals/DifficultyCurve")) as GameObject;

        SingletonBehaviour<Plugin>.CreateInstance();
        SingletonBehaviour<ResourceManager>.CreateInstance();
        SingletonBehaviour<PoolManager>.CreateInstance();
        SingletonBehaviour<TutorialManager>.CreateInstance();
        SingletonBehaviour<SubjectManager>.CreateInstance();
        SingletonBehaviour<NetworkManager>.CreateInstance();
        Singleton<SocialManager>.CreateInstance();
        SingletonBehaviour<AudioManager>.CreateInstance();
        Singleton<UserData>.CreateInstance();
        Singleton<CoinsInGame>.CreateInstance();
        Singleton<ItemManager>.CreateInstance();
        Singleton<PowerupManager>.CreateInstance();
        Singleton<CharacterManager>.CreateInstance();
        Singleton<RoomManager>.CreateInstance();
        SingletonBehaviour<UIManager>.CreateInstance();
        SingletonBehaviour<RoomLoader>.CreateInstance();
        SingletonBehaviour<DifficultyCurve>.CreateInstance();
        SingletonBehaviour<RoomOrderLogic>.CreateInstance();
        Singleton<InputManager>.CreateInstance();
        SingletonBehaviour<GameController>.CreateInstance();
        Singleton<PlayerEventMgr>.CreateInstance();
        Singleton<GameEventMgr>.CreateInstance();
        Singleton<NotifyManager>.CreateInstance();
        Singleton<AchievementManager>.CreateInstance();
        SingletonBehaviour<Yodo1SDK>.CreateInstance();
        SingletonBehaviour<KTPlaySDK>.CreateInstance();
        SingletonBehaviour<AppsFlyerSDK>.CreateInstance();
        Singleton<ABManager>.CreateInstance();
        Singleton<GachaPoolManager>.CreateInstance();

        // These reparentings need RoomLoader to exist, so they follow the CreateInstance calls.
        goDiffCurve.transform.SetParent(SingletonBehaviour<RoomLoader>.Instance().transform);
        SingletonBehaviour<RoomOrderLogic>.Instance().transform.SetParent(SingletonBehaviour<RoomLoader>.Instance().transform);
    }

    public void Quit()
    {
        // Saving comes first, so data is written before the managers are destroyed.
        SaveAll();

        // 清理内存
        SingletonBehaviour<RoomOrderLogic>.DestroyInstance();
        SingletonBehaviour<DifficultyCurve>.DestroyInstance();
        // RoomOrderLogic, which Create parented under RoomLoader, has already been destroyed
        // above.
        SingletonBehaviour<RoomLoader>.DestroyInstance();
        SingletonBehaviour<UIManager>.DestroyInstance();
        SingletonBehaviour<AudioManager>.DestroyInstance();
        SingletonBehaviour<NetworkManager>.DestroyInstance();
        SingletonBehaviour<SubjectManager>.DestroyInstance();
        SingletonBehaviour<TutorialManager>.DestroyInstance();
        SingletonBehaviour<PoolManager>.DestroyInstance();
        SingletonBehaviour<ResourceManager>.DestroyInstance();
        SingletonBehaviour<Plugin>.DestroyInstance();
        SingletonBehaviour<Yodo1SDK>.DestroyInstance();
        SingletonBehaviour<KTPlaySDK>.DestroyInstance();
        SingletonBehaviour<AppsFlyerSDK>.DestroyInstance();
    }

    public void Update()
    {
        // These managers are updated from here each frame, in this order.
        Singleton<InputManager>.Instance().Update();
        Singleton<CharacterManager>.Instance().Update();
        SingletonBehaviour<GameController>.Instance().Update();

        // 检查退出键
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Priority 1 is the lowest, so any other back action registered in the same frame
            // wins. The lambda runs in a later LateUpdate, and the gallery check is made at that
            // time.
            Singleton<GameManager>.Instance().BackFunction(BACKFNC_PRIORITY_EXITCONFIRM, () =>
            {
                if (GameCamera.Instance.Mover.IsAtRoomGallery())    //在游戏大厅按退出键 和 点击退出按钮等效
                {
                    SingletonBehaviour<UIManager>.Instance().FindUI("UIMain").GetComponent<UIMain>().ClickBtnRoomGalleryExit();
                }
                else
                {
                    Yodo1SDK.Exit();
                }
            });
        }
    }

    public void LateUpdate()
    {
        UpdateBackFnc();
    }
    public GameObject GetConfigsCenter()
    {
        return m_goConfigsCenter;
    }

    public GameObject GetGlobal()
    {
        return m_goGlobal;
    }

    Global m_global;

    public Global GetGlobalComponent()
    {
        // The component is cached on the first call that finds the global object, and that call
        // also sets the AudioSource volume to 0 when Global.IsMuteMusic is set, or 1 otherwise.
        // Later calls skip the volume step. While m_goGlobal is null, null is returned and the
        // next call tries again.
        if (m_global == null)
        {
            if (m_goGlobal != null)
            {
                m_global = m_goGlobal.GetComponent<Global>();
                AudioSource src = m_global.GetComponent<AudioSource>();
                float volume = Global.IsMuteMusic? 0f : 1f;
                src.volume = volume;
            }
        }
        return m_global;
    }

    public void SaveAll()
    {
        // Saves user data, rooms, characters and missions, in that order.
        Singleton<UserData>.Instance().Save();
        Singleton<RoomManager>.Instance().Save();
        Singleton<CharacterManager>.Instance().Save();
        MissionManager.Save();
    }

    public string UserDeviceID()
    {
        return Yodo1SDK.GetDeviceID();
    }

    public string GameVersion()
    {
        return Yodo1SDK.GetVersionName();
    }
    public void KTHasNewCallBack(bool hasNew)
    {
        // Passes the flag on to the info UI.
        SingletonBehaviour<UIManager>.Instance().InfoUI().IsKtHasNew = hasNew;
    }
    /// <summary>
    /// 每帧更新功能函数
    /// </summary>
    private void UpdateBackFnc()
    {
        // 先判断是否可以进行功能起动
        if (!waitForBackFnc && backFncs != null && backFncs.Count > 0)
        {
            //等待下一帧
            waitForBackFnc = true;
        }
        else if (waitForBackFnc && backFncs.Count > 0)
        {
            // 起动有最高优先级的功能
            KeyValuePair<int, Action> max_key = System.Linq.Enumerable.First(backFncs);
            // Example: with keys 1 and 100 registered, max_key ends on 100, so the confirm action
            // runs and the exit action is dropped.
            foreach (KeyValuePair<int, Action> pair in backFncs)
            {
                // Starts from the first registered action, so any priority can win.
                if (max_key.Key < pair.Key)
                {
                    max_key = pair;
                }
            }
            // While the action runs, waitForBackFnc is still true, so any BackFunction call it
            // makes is ignored, and Clear would drop it anyway.
            max_key.Value();

            // 初始化状态
            backFncs.Clear();
            // Resetting the flag lets registrations resume from the next frame.
            waitForBackFnc = false;
        }
    }

    public void BackFunction(int p, Action act)
    {
        // While a run is pending, calls are dropped, not queued, until LateUpdate has run an
        // action.
        if (!waitForBackFnc)
        {
            if (backFncs == null)
            {
                backFncs = new Dictionary<int, Action>();
            }
            bool isAdd = false;
            // Only the first action for a given priority is kept; a later call with the same p is
            // dropped.
            foreach (KeyValuePair<int, Action> pair in backFncs)
            {
                //重复添加判断
                if (p == pair.Key)
                {
                    isAdd = true;
                    break;
                }
            }

            //加入优先级功能表
            if (!isAdd)
            {
                backFncs.Add(p, act);
            }
        }
    }

    /// <summary>
    /// 调测模式
    /// </summary>
    private void CheckDebugMode()
    {
        // The result comes through a callback; until it runs, IsDebugMode keeps its previous
        // value, false at start.
        TestDevice.GetDeviceStatus((res) => { Singleton<GameManager>.Instance().SetDebugMode(res); });
    }

    public void SetDebugMode(bool isDebug)
    {
        IsDebugMode = isDebug;
    }
}
