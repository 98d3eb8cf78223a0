// Stand-in for the install-tracking SDK (AppsFlyer): it records the settings it is given and logs
// them; nothing is sent anywhere.
using UnityEngine;

public static class AppsFlyer
{
    public static string devKey, appId, callbackObject;
    public static bool initialized;

    public static void setAppsFlyerKey(string key)
    {
        devKey = key;
        Debug.Log("[install tracking] key " + key);
    }

    public static void setAppID(string id)
    {
        appId = id;
        Debug.Log("[install tracking] app id " + id);
    }

    public static void init(string key, string callbackObjectName)
    {
        devKey = key;
        callbackObject = callbackObjectName;
        initialized = true;
        Debug.Log("[install tracking] started");
    }
}
