using UnityEngine;

public class AppsFlyerManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(this);

        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        #if !UNITY_IOS && !UNITY_EDITOR
            AppsFlyer.setAppID ("YOUR_ANDROID_APP_ID");
        #else
            AppsFlyer.setAppID ("YOUR_IOS_APP_ID");
        #endif

        // Initialize SDK
        AppsFlyer.init ("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
