// Stand-ins of the KTPlay community SDK and the AppsFlyer attribution SDK: neither service runs here.
using UnityEngine;

public class KTPlaySDK : SingletonBehaviour<KTPlaySDK>
{
    public void Init()
    {
    }

    public void Show()
    {
        Debug.Log("KTPlay: Show");
    }
}

public class AppsFlyerSDK : SingletonBehaviour<AppsFlyerSDK>
{
}
