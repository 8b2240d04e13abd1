// Stand-in of the Yodo1 SDK: no SDK, exit dialog or sign-in service runs here.
using System;
using UnityEngine;

namespace Yodo1.GameFramework
{
    public class Yodo1Manager : MonoBehaviour
    {
    }
}

namespace YODO1
{
    public static class Singleton<T>
    {
        // No SDK manager runs here.
        public static bool IsValid
        {
            get { return false; }
        }
    }
}

public static class Yodo1U3dUtils
{
    public static string GetPublishChannelCode()
    {
        return StringParams("publish_channel", "Default");
    }

    public static string getDeviceId()
    {
        return Environment.MachineName;
    }

    public static string getPolicyLink()
    {
        return StringParams("policy_link", "https://policy.example/privacy.html");
    }

    public static string getTermsLink()
    {
        return StringParams("terms_link", "https://policy.example/terms.html");
    }

    /// <summary>
    /// Online parameters come from the environment here; unset ones give the default.
    /// </summary>
    public static string StringParams(string key, string defaultValue)
    {
        string value = Environment.GetEnvironmentVariable(key);
        return value ?? defaultValue;
    }
}

public class Yodo1SDK : SingletonBehaviour<Yodo1SDK>
{
    public static void Init()
    {
        Debug.Log("Yodo1SDK: Init");
    }

    /// <summary>
    /// The SDK's exit dialog, answered yes.
    /// </summary>
    public static void Exit()
    {
        Application.Quit();
    }

    public static string GetDeviceID()
    {
        return Yodo1U3dUtils.getDeviceId();
    }

    public static string GetVersionName()
    {
        return Application.version;
    }

    public static string ChannelCode()
    {
        return Yodo1U3dUtils.GetPublishChannelCode();
    }

    /// <summary>
    /// Only a test's own call signs someone in: there is no sign-in service here.
    /// </summary>
    public static bool TestSignedIn = false;

    /// <summary>
    /// There is no sign-in service here: nobody is signed in and a login fails.
    /// </summary>
    public static bool IsLogin()
    {
        return TestSignedIn;
    }

    public static void Login(MonoBehaviour behaviour, Action<bool> callback)
    {
        callback(false);
    }

    public static void Logout(MonoBehaviour behaviour, Action<bool> callback)
    {
        TestSignedIn = false;
        callback(true);
    }

    public static void OpenUrl(string url)
    {
        Application.OpenURL(url);
    }

    public static void Message(string text)
    {
        Debug.Log("Yodo1SDK message: " + text);
    }
}
