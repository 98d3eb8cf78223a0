using System;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// Logs in to the game server at the start (with the device, or with the cloud account just loaded
/// when CloudLoadManager asks for it), takes the server time and then starts the loading. Stays
/// across scenes; the copy in a reloaded IntroScene removes itself.
/// </summary>
public class LoginManager : MonoBehaviour
{
    public static LoginManager Instance;

    public bool gameIsLoaded;
    public bool isConnectedPlayfab;
    public bool isLoggedInCloud;
    // True when this start logged in with the stored cloud account, so DataManager loads its save.
    public bool loggedInForCloudLoad;
    public string playFabID;
    public string playFabUsername;
    // Kept in memory only: set when the account is created or loaded, never stored on the device.
    public string playFabPassword;
    public DateTime serverTime;

    // Read in Awake, before CloudLoadManager's Start clears the flag.
    private bool cloudLoadStart;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        cloudLoadStart = PlayerPrefs.GetString("LoadCloudAccount") == "X";
    }

    void Start()
    {
        // With the LoadCloudAccount flag, CloudLoadManager starts the login itself. A copy that is
        // removing itself does nothing.
        if (Instance == this && !cloudLoadStart)
        {
            startLoginStuff();
        }
    }

    public void startLoginStuff()
    {
        isLoggedInCloud = false;
        loggedInForCloudLoad = false;
        if (PlayerPrefs.GetString("LoadCloudAccount") == "X")
        {
            // The cloud account just loaded in CloudSavePanel, whose save it brings down.
            LoginWithEmailAddressRequest request = new LoginWithEmailAddressRequest {
                Email = PlayerPrefs.GetString("Username"),
                Password = playFabPassword
            };
            PlayFabClientAPI.LoginWithEmailAddress(request, OnCloudLoginSuccess, OnNotConnected);
        }
        else
        {
            loginWithDevice();
        }
    }

    void loginWithDevice()
    {
        LoginWithCustomIDRequest request = new LoginWithCustomIDRequest { CustomId = getDeviceId(), CreateAccount = true };
        PlayFabClientAPI.LoginWithCustomID(request, OnLoggedIn, OnNotConnected);
    }

    // The device's identifier, made on the first start and kept in PlayerPrefs.
    string getDeviceId()
    {
        if (!PlayerPrefs.HasKey("DeviceId"))
        {
            PlayerPrefs.SetString("DeviceId", Guid.NewGuid().ToString("N"));
            PlayerPrefs.Save();
        }
        return PlayerPrefs.GetString("DeviceId");
    }

    // The device is linked to the loaded account, so each later start logs in to it with the device.
    private void OnCloudLoginSuccess(LoginResult result)
    {
        loggedInForCloudLoad = true;
        PlayFabClientAPI.LinkCustomID(new LinkCustomIDRequest { CustomId = getDeviceId(), ForceLink = true },
            linked => OnLoggedIn(result), OnNotConnected);
    }

    private void OnLoggedIn(LoginResult result)
    {
        Debug.Log("logged into playfab");
        playFabID = result.PlayFabId;
        isConnectedPlayfab = true;
        // The cloud account created or loaded on this device is the one the device logs in to.
        playFabUsername = PlayerPrefs.GetString("Username");
        isLoggedInCloud = playFabUsername != string.Empty;
        PlayFabClientAPI.GetTime(new GetTimeRequest(), OnGetTimeSuccess, OnNotConnected);
    }

    private void OnGetTimeSuccess(GetTimeResult result)
    {
        serverTime = result.Time;
        IntroManager.Instance.startLoading();
    }

    // The game still starts, not connected, on the device's clock.
    private void OnNotConnected(PlayFabError error)
    {
        Debug.Log("not connected to the game server: " + error.ToString());
        isConnectedPlayfab = false;
        isLoggedInCloud = false;
        loggedInForCloudLoad = false;
        serverTime = DateTime.Now;
        IntroManager.Instance.startLoading();
    }
}
