/*
 * Launches the game in fresh scenes and checks startup and persistence: the objects and singletons
 * the start creates, the privacy popup and its remembered acceptance, back-key priorities and
 * quitting, saved data read back at the next start, the test-device check against a local HTTP
 * server, game events reaching missions, culture-independent gacha loading and a few getters.
 * Restart plays a new launch, so only what was written to the PlayerPrefs file survives it. Tests
 * that expect data to carry over call Application.Quit or PlayerPrefs.Save before Restart, and the
 * back-key test shows the quit path writing Gold.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class StartupTests : SceneTest
{
    private static GameManager Game
    {
        get { return Singleton<GameManager>.Instance(); }
    }

    private static GameObject UI(string name)
    {
        return SingletonBehaviour<UIManager>.Instance().FindUI(name);
    }

    /// <summary>
    /// A new launch: a fresh scene, PlayerPrefs read back from their file.
    /// </summary>
    private static void Restart()
    {
        EngineHost.ClearScene();
        EngineHost.DataPath = EngineHost.DataPath;
        StartGame();
    }

    [Fact]
    public void StartCreatesTheGameThenShowsThePrivacyPopup()
    {
        StartGame();
        // No object is named Main Camera, yet Camera.main has a GameCamera, so the game's camera
        // is another object.
        Assert.False(GameObject.Find("Main Camera"));
        GameObject global = Game.GetGlobal();
        Assert.Equal("Global", global.name);
        Assert.NotNull(global.GetComponent<MissionManager>());
        Assert.NotNull(global.GetComponent<AudioSource>());
        Assert.NotNull(Game.GetConfigsCenter());
        // The difficulty curve and room order must both be children of the room loader.
        Assert.Same(SingletonBehaviour<RoomLoader>.Instance().transform, SingletonBehaviour<DifficultyCurve>.Instance().transform.parent);
        Assert.Same(SingletonBehaviour<RoomLoader>.Instance().transform, SingletonBehaviour<RoomOrderLogic>.Instance().transform.parent);
        Assert.NotNull(Camera.main.GetComponent<GameCamera>());
        Assert.NotNull(Singleton<GachaPoolManager>.Instance().GetGachaPool(UIGachaType.GoldGacha));
        // Without the acceptance key the start stops at the privacy popup and builds no lobby.
        Assert.NotNull(UI("Privacy"));
        Assert.Null(UI("UIMain"));

        PlayerPrefs.SetInt("PrivacyPolicyAccept", 1);
        // Written to file so it survives the reload in Restart.
        PlayerPrefs.Save();
        Restart();
        Assert.Null(UI("Privacy"));
        Assert.NotNull(UI("UIMain"));
        Assert.NotNull(UI("UIInfo"));
        // Once accepted, the main room is the active room.
        Assert.Same(SingletonBehaviour<RoomLoader>.Instance().GetMainRoom(), SingletonBehaviour<GameController>.Instance().GetActiveRoom());

        EngineHost.ClearScene();
        Application.platform = RuntimePlatform.Android;
        StartGame();
        Assert.NotNull(UI("UICopyright"));
        Assert.Null(UI("UIMain"));
    }

    [Fact]
    public void PrivacyAcceptBeginsTheGameAndIsRemembered()
    {
        StartGame();
        Privacy privacy = UI("Privacy").GetComponent<Privacy>();
        // The link's address is checked only for this substring.
        privacy.ClickBtnLink();
        Assert.Contains("privacypolicy", Application.lastOpenedURL);

        // The accept handler is reached by message; one frame later the popup is gone and the
        // lobby exists.
        privacy.SendMessage("ClickBtnAccept");
        EngineHost.RunFrame(0.02f);
        Assert.Null(UI("Privacy"));
        Assert.NotNull(UI("UIMain"));

        // Nothing here saves the acceptance directly, so the restart skips the popup only if
        // accepting or quitting stored it.
        Application.Quit();
        Restart();
        Assert.Null(UI("Privacy"));
        Assert.NotNull(UI("UIMain"));
    }

    [Fact]
    public void BackKeyRunsTheHighestPriorityAndQuitsFromTheLobby()
    {
        PlayerPrefs.SetInt("PrivacyPolicyAccept", 1);
        StartGame();
        bool settingClosed = false;
        // The action at setting priority runs on the Escape over two frames, instead of the game
        // quitting.
        Game.BackFunction(GameManager.BACKFNC_PRIORITY_SETTING, () => settingClosed = true);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrame(0.02f);
        EngineHost.RunFrame(0.02f);
        Assert.True(settingClosed);
        Assert.False(EngineHost.HasQuit);

        // A lone action at priority 0 runs too.
        bool lowest = false;
        // No key is pressed for this one; registering it is enough for it to run within the two
        // frames.
        Game.BackFunction(0, () => lowest = true);
        EngineHost.RunFrame(0.02f);
        EngineHost.RunFrame(0.02f);
        Assert.True(lowest);

        // This Gold value must reach the file through the quit below.
        Singleton<UserData>.Instance().Gold = 40;
        // With no action left, Escape in the lobby quits on the second frame, not the first.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrame(0.02f);
        Assert.False(EngineHost.HasQuit);
        EngineHost.RunFrame(0.02f);
        Assert.True(EngineHost.HasQuit);
        // Reloads PlayerPrefs from file, so reading 40 proves the quit saved it.
        EngineHost.DataPath = EngineHost.DataPath;
        Assert.Equal(40, PlayerPrefs.GetInt("Gold"));
    }

    [Fact]
    public void BackKeyOnThePrivacyPopupExitsWithoutAnError()
    {
        StartGame();
        // Escape on the privacy popup must quit within 0.1 seconds, and the log must hold no
        // exception.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Run(0.1f);
        Assert.True(EngineHost.HasQuit);
        Assert.DoesNotContain("Exception", Log.ToString());
    }

    [Fact]
    public void BackKeyOutsideTheLobbyExitsThroughTheSdk()
    {
        PlayerPrefs.SetInt("PrivacyPolicyAccept", 1);
        StartGame();
        // With the lobby removed and a plain room entered, Escape takes the path for outside the
        // lobby and still quits within two frames.
        UnityEngine.Object.Destroy(UI("UIMain"));
        SingletonBehaviour<GameController>.Instance().EnterRoom(new GameObject("Level").AddComponent<RoomBase>());
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrame(0.02f);
        EngineHost.RunFrame(0.02f);
        Assert.True(EngineHost.HasQuit);
    }

    [Fact]
    public void SavedDataIsReadBackAtTheNextStart()
    {
        PlayerPrefs.SetInt("PrivacyPolicyAccept", 1);
        StartGame();
        Singleton<UserData>.Instance().Gold = 250;
        Singleton<CharacterManager>.Instance().Unlock(117);
        Singleton<CharacterManager>.Instance().SetSelectedCharacter(117);
        Singleton<RoomManager>.Instance().Unlock(3);
        // Event 2 with amount 4 is expected back as the mission progress 2:4.
        Singleton<GameEventMgr>.Instance().SendEvent((GameEvent)2, new GameEventParam { amount = 4 });
        Application.Quit();

        Restart();
        // Wiping PlayerPrefs after the restart means each value checked comes from what the new
        // start loaded and SaveAll wrote again.
        PlayerPrefs.DeleteAll();
        Game.SaveAll();
        Assert.Equal(250, PlayerPrefs.GetInt("Gold"));
        Assert.Equal("117", PlayerPrefs.GetString("UnlockedCharacters"));
        Assert.Equal(117, PlayerPrefs.GetInt("SelectedCharacter"));
        Assert.Equal("3", PlayerPrefs.GetString("UnlockedRooms"));
        Assert.Equal("2:4", PlayerPrefs.GetString("MissionProgress"));
    }

    /// <summary>
    /// Null means no answer came; the list variable is cleared afterwards so later starts are not
    /// affected.
    /// </summary>
    private static bool? AskDeviceStatus(string url, string deviceList)
    {
        Environment.SetEnvironmentVariable(TestDevice.K_DEBUG_DEVICE_LIST, deviceList);
        Set(TestDevice.Instance, "m_pingURL", url);
        bool? answer = null;
        TestDevice.GetDeviceStatus(result => answer = result);
        // Up to 500 rounds of a 10 ms sleep and one frame, about 5 seconds, give the request real
        // time to finish and the game frames to pass the answer on.
        for (int i = 0; i < 500 && answer == null; i++)
        {
            Thread.Sleep(10);
            EngineHost.RunFrame(0.01f);
        }
        Environment.SetEnvironmentVariable(TestDevice.K_DEBUG_DEVICE_LIST, null);
        return answer;
    }

    [Fact]
    public void TestDeviceAsksThePingAddressThenTheDeviceList()
    {
        // Binding port 0 takes a free port from the system, which is released again for the HTTP
        // server.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        string url = "http://127.0.0.1:" + port + "/";
        using (HttpListener server = new HttpListener())
        {
            server.Prefixes.Add(url);
            server.Start();
            // Answer replies to one request and queues the next, so the server keeps serving until
            // disposed.
            server.BeginGetContext(Answer, server);

            // The list is matched entry by entry with spaces trimmed, so the id among other
            // entries counts.
            Assert.True(AskDeviceStatus(url, " other , " + TestDevice.DeviceId + " "));
            Assert.False(AskDeviceStatus(url, "other"));
            Assert.False(AskDeviceStatus(url, string.Empty));
            // A 404 from the ping address fails the check even for a listed device.
            Assert.False(AskDeviceStatus(url + "missing", TestDevice.DeviceId));

            Environment.SetEnvironmentVariable(TestDevice.K_DEBUG_DEVICE_LIST, TestDevice.DeviceId);
            Set(TestDevice.Instance, "m_pingURL", url);
            // The same check at startup turns on debug mode for a listed device.
            StartGame();
            for (int i = 0; i < 500 && !GameManager.IsDebugMode; i++)
            {
                Thread.Sleep(10);
                EngineHost.RunFrame(0.01f);
            }
            Environment.SetEnvironmentVariable(TestDevice.K_DEBUG_DEVICE_LIST, null);
            Assert.True(GameManager.IsDebugMode);
            // Debug mode is static, so it is turned off before other tests run.
            Game.SetDebugMode(false);
        }
        // Once the server is disposed the ping cannot connect, and the answer is false rather than
        // null.
        Assert.False(AskDeviceStatus(url, TestDevice.DeviceId));
    }

    private static void Answer(IAsyncResult result)
    {
        HttpListener server = (HttpListener)result.AsyncState;
        // Disposing the listener at the end of the test makes EndGetContext throw; catching these
        // two exceptions ends the loop quietly.
        try
        {
            HttpListenerContext context = server.EndGetContext(result);
            // 200 only at the root path, 404 for any other path, as the missing address expects.
            context.Response.StatusCode = context.Request.Url.AbsolutePath == "/" ? 200 : 404;
            context.Response.Close();
            server.BeginGetContext(Answer, server);
        }
        catch (ObjectDisposedException)
        {
        }
        catch (HttpListenerException)
        {
        }
    }

    [Fact]
    public void GameEventsReachTheMissionsAndAreDroppedWithoutGlobal()
    {
        StartGame();
        // Two events of the same kind add up: amounts 2 and 5 are saved as 3:7.
        Singleton<GameEventMgr>.Instance().SendEvent((GameEvent)3, new GameEventParam { amount = 2 });
        Singleton<GameEventMgr>.Instance().SendEvent((GameEvent)3, new GameEventParam { amount = 5 });
        MissionManager.Save();
        Assert.Equal("3:7", PlayerPrefs.GetString("MissionProgress"));

        // With the global object destroyed the event must be dropped without throwing; reaching
        // the end is the check.
        UnityEngine.Object.Destroy(Game.GetGlobal());
        EngineHost.RunFrame(0.02f);
        Singleton<GameEventMgr>.Instance().SendEvent((GameEvent)3, new GameEventParam { amount = 1 });
    }

    [Fact]
    public void GachaPoolsLoadWhateverTheCulture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // German formatting uses a decimal comma, so parsing by the current culture would misread
        // weights such as 0.5 and 1.5.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            StartGame();
            GachaPoolManager gacha = Singleton<GachaPoolManager>.Instance();
            gacha.Init();
            GachaPoolManager.GachaPool gold = gacha.GetGachaPool(UIGachaType.GoldGacha);
            GachaPoolManager.GachaPool card = gacha.GetGachaPool(UIGachaType.CardGacha);
            Assert.Equal(0, gold.m_index);
            Assert.Equal(3, gold.m_GachaCharacters.Count);
            Assert.Equal(0.5f, gold.m_GachaCharacters[0].m_gachaWeight);
            Assert.Equal("Runner", gold.m_GachaCharacters[0].m_name);
            Assert.Equal(1, card.m_index);
            Assert.True(card.m_isUpgrade);
            Assert.Equal(1.5f, card.m_GachaCharacters[0].m_gachaWeight);
        }
        finally
        {
            // Puts the culture back for other tests even if an assert fails.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void RenderOnMainCameraGivesItsCanvasTheGameCamera()
    {
        StartGame();
        // Inactive so both components exist before the canvas wakes.
        GameObject go = Inactive("Canvas");
        Canvas canvas = go.AddComponent<Canvas>();
        go.AddComponent<RenderOnMainCamera>();
        go.SetActive(true);
        Assert.Same(GameCamera.Instance.Camera, canvas.worldCamera);
    }

    [Fact]
    public void KtPlayNewsShowsTheBadgeAndGettersAnswer()
    {
        PlayerPrefs.SetInt("PrivacyPolicyAccept", 1);
        // Music is muted before start so the global music volume reads 0.
        Global.IsMuteMusic = true;
        StartGame();
        // The news callback sets the badge flag on the info UI.
        Game.KTHasNewCallBack(true);
        Assert.True(SingletonBehaviour<UIManager>.Instance().InfoUI().IsKtHasNew);

        Global global = Game.GetGlobalComponent();
        Assert.Same(Game.GetGlobal(), global.gameObject);
        Assert.Equal(0f, global.GetComponent<AudioSource>().volume);
        Assert.Equal(Yodo1SDK.GetDeviceID(), Game.UserDeviceID());
        Assert.Equal(Application.version, Game.GameVersion());
    }
}
