/*
 * Decides whether the running device is in debug mode. A lazily created singleton starts a
 * coroutine that sends a GET request. If the request fails, debug mode is off. If it succeeds,
 * this device's ID is looked up in the comma-separated list from the debug_device_list string
 * parameter. The result is stored and passed to the caller's callback, then the request is
 * disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using UnityEngine;

using System.Diagnostics;

using UnityEngine.Networking;

public class TestDevice : MonoBehaviour {

    private static TestDevice _instance;


    #region parameters

    public const string K_DEBUG_DEVICE_LIST = "debug_device_list";

    #endregion

    #region private

    bool m_isNetworkAvailable;


    private System.Action<bool> onCheckDeviceHandler;

    #endregion


    private bool m_debugModeEnabled;

    #region 网络延时 参数
    //刷新时间为1秒
    private float m_refresh = 1f;
    //ping超时时间为30秒
    private int m_timeout = 30;
    //ping 的目标网址
    private string m_pingURL = "https://api.example/";

    private string m_pingEditorURL = "http://203.0.113.10:8888/hangline/debug_device_list";
    #endregion

    public static TestDevice Instance
    {
        get {
            if (_instance == null) {
                // AddComponent runs Awake straight away while _instance is still null, so Awake
                // claims the slot for this new component and the assignment here stores the same
                // one.
                _instance = new GameObject("TestDevice").AddComponent<TestDevice>();
            }
            return _instance;
        }
    }

    public static void GetDeviceStatus(Action<bool> callback)
    {
        Instance.StartFetchDeviceStatus(callback);
    }
    /// <summary>
    /// 获得设备码
    /// </summary>
    public static string DeviceId{
        get {
            return Yodo1U3dUtils.getDeviceId();
        }
    }

    private void Awake()
    {
        // A second TestDevice, such as one placed in a scene, destroys its own GameObject and
        // leaves the first instance in place.
        if (_instance != null)
        {
            if (_instance != this)
            {
                Destroy(this.gameObject);
            }
            return;
        }
        _instance = this;

        m_isNetworkAvailable = false;
    }

    private void StartFetchDeviceStatus(Action<bool> callback)
    {
        // Started by name with the callback as its single argument; every call starts its own
        // request.
        StartCoroutine("OnNetworkPing", callback);
    }

	#region 网络延时

    private IEnumerator OnNetworkPing(Action<bool> callback)
    {
        //等待刷新间隔时间
        WaitForSeconds wfs = new WaitForSeconds(m_refresh);

        UnityWebRequest req = UnityWebRequest.Get(m_pingURL);
        req.timeout = m_timeout;

        UnityWebRequestAsyncOperation asy = req.SendWebRequest();
        while (!asy.isDone)
        {
            // Yielding the operation resumes the coroutine once the request finishes or gives up
            // after m_timeout seconds.
            yield return asy;
        }

        //是否打开调试模式
        if (req.isNetworkError || req.isHttpError)
        {
            UnityEngine.Debug.Log("--------- NetworkError: " + req.isNetworkError);
            UnityEngine.Debug.Log("--------- isHttpError: " + req.isHttpError);
            // A network or HTTP failure turns debug mode off rather than keeping an earlier
            // result.
            this.m_debugModeEnabled = false;
        }
        else
        {
            UnityEngine.Debug.Log(">>> Respose code: " + req.responseCode);

            string raw = Yodo1U3dUtils.StringParams(K_DEBUG_DEVICE_LIST, string.Empty);
            UnityEngine.Debug.Log(">>> Prame debug_device_list: \n" + raw);


            m_debugModeEnabled = CheckDeviceList(raw);
        }

        if (callback != null)
            callback.Invoke(this.m_debugModeEnabled);

        req.Dispose();
    }

    private bool CheckDeviceList(string raw)
    {
        if (string.IsNullOrEmpty(raw))
            return false;
        // Spaces are stripped before splitting, so "a1, b2" becomes "a1" and "b2". Matching is
        // exact and case-sensitive, and an empty or missing parameter gives false.
        List<string> deviceString = new List<string>(raw.Replace(" ", string.Empty).Split(','));
        string deviceID = DeviceId;
        UnityEngine.Debug.LogFormat(">>> DeviceId: \n{0}",deviceID);
        return deviceString.Contains(deviceID);
    }


    #endregion

}
