/*
 * Drives a PlayFab cloud-account panel. On enable it picks which sub-panel to show from flags on
 * LoginManager.Instance, and each frame it enables the create and load buttons based on input
 * lengths. Create links an email and password to the current PlayFab ID and, on success, records
 * the credentials on LoginManager and in PlayerPrefs. Load logs in by email and, on success,
 * writes PlayerPrefs markers, clears gameIsLoaded and reloads IntroScene. Failures from either
 * request open invalidAccPanel with a message chosen from the error code.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine.SceneManagement;

public class CloudSavePanel : MonoBehaviour
{
    public GameObject blackBg;
    public GameObject notConnectedPanel, loggedInPanel;
    public Text loggedInCredentialsText;
    public InputField createUserInput, createPassInput;
    public GameObject createAccButton;
    public InputField loadUserInput, loadPassInput;
    public GameObject loadAccButton;
    public GameObject invalidAccPanel;
    public Text invalidAccText;
    
    void Start() {

    }

    /// <summary>
    /// Runs on every activation, so the shown sub-panel always matches LoginManager's current
    /// flags; when not connected, loggedInPanel keeps whatever state it already had.
    /// </summary>
    private void OnEnable() {
        if (!LoginManager.Instance.isConnectedPlayfab) {
            notConnectedPanel.SetActive(true);
        }
        else {
            notConnectedPanel.SetActive(false);
            if (LoginManager.Instance.isLoggedInCloud) {
                loggedInPanel.SetActive(true);
                loggedInCredentialsText.text = "Email: " + LoginManager.Instance.playFabUsername + "\n" +
                    "Password: " + LoginManager.Instance.playFabPassword;
            }
            else {
                loggedInPanel.SetActive(false);
            }
        }
    }

    public void clickedCreateButton() {
        blackBg.SetActive(true);
        // Username is filled with the PlayFab ID, not typed text; the typed text is sent as the
        // email.
        AddUsernamePasswordRequest request = new AddUsernamePasswordRequest {
            Username = LoginManager.Instance.playFabID,
            Email = createUserInput.text,
            Password = createPassInput.text
        };
        PlayFabClientAPI.AddUsernamePassword(request, OnCreateAccSuccess, OnCreateAccFailure);
    }

    /// <summary>
    /// Sets the cloud login flag without a separate login call, filling the same fields OnEnable
    /// reads, so reopening the panel shows the logged-in view.
    /// </summary>
    private void OnCreateAccSuccess(AddUsernamePasswordResult result) {
        blackBg.SetActive(false);
        LoginManager.Instance.isLoggedInCloud = true;
        LoginManager.Instance.playFabUsername = createUserInput.text;
        LoginManager.Instance.playFabPassword = createPassInput.text;
        loggedInPanel.SetActive(true);
        loggedInCredentialsText.text = "Email: " + LoginManager.Instance.playFabUsername + "\n" +
            "Password: " + LoginManager.Instance.playFabPassword;
        // Save is called straight away so the username is kept even if the game closes before
        // Unity's own save.
        PlayerPrefs.SetString("Username", createUserInput.text);
        PlayerPrefs.Save();
    }

    private void OnCreateAccFailure(PlayFabError error) {
        blackBg.SetActive(false);
        invalidAccPanel.SetActive(true);
        // Known codes get a fixed message; any other code falls through to error.ToString().
        if (error.Error == PlayFabErrorCode.AccountAlreadyLinked) {
            invalidAccText.text = "Account has already been linked.";
        }
        else if (error.Error == PlayFabErrorCode.EmailAddressNotAvailable) {
            invalidAccText.text = "Email address is not available.";
        }
        else if (error.Error == PlayFabErrorCode.InvalidEmailAddress) {
            invalidAccText.text = "Invalid email address.";
        }
        else if (error.Error == PlayFabErrorCode.InvalidTitleId) {
            invalidAccText.text = "Invalid Title ID.";
        }
        else if (error.Error == PlayFabErrorCode.InvalidUsername) {
            invalidAccText.text = "Invalid username.";
        }
        else if (error.Error == PlayFabErrorCode.UsernameNotAvailable) {
            invalidAccText.text = "Username is not available.";
        }
        else {
            invalidAccText.text = error.ToString();
        }
    }

    public void clickedLoadButton() {
        blackBg.SetActive(true);
        Debug.Log("checking load cloud data account credentials...");
        LoginWithEmailAddressRequest request = new LoginWithEmailAddressRequest { 
            TitleId = "YOUR_TITLE_ID",
            Email = loadUserInput.text,
            Password = loadPassInput.text
        };
        PlayFabClientAPI.LoginWithEmailAddress(request, OnLoadAccSuccess, OnLoadAccFailure);
    }

    /// <summary>
    /// blackBg is not hidden because the whole scene is replaced. The username and the
    /// "LoadCloudAccount" key go to PlayerPrefs, the password only to LoginManager, and
    /// gameIsLoaded is cleared, all before LoadScene so they are in place when IntroScene starts.
    /// </summary>
    private void OnLoadAccSuccess(LoginResult result) {
        Debug.Log("logged into playfab");
        PlayerPrefs.SetString("Username", loadUserInput.text);
        LoginManager.Instance.playFabPassword = loadPassInput.text;
        PlayerPrefs.SetString("LoadCloudAccount", "X");
        PlayerPrefs.Save();
        LoginManager.Instance.gameIsLoaded = false;
        SceneManager.LoadScene("IntroScene");
    }

    private void OnLoadAccFailure(PlayFabError error) {
        blackBg.SetActive(false);
        invalidAccPanel.SetActive(true);
        // Same pattern as the create failure handler, with the codes a login request can return.
        if (error.Error == PlayFabErrorCode.AccountNotFound) {
            invalidAccText.text = "Account not found.";
        }
        else if (error.Error == PlayFabErrorCode.InvalidEmailOrPassword) {
            invalidAccText.text = "Invalid email or password.";
        }
        else if (error.Error == PlayFabErrorCode.InvalidTitleId) {
            invalidAccText.text = "Invalid Title ID.";
        }
        else {
            invalidAccText.text = error.ToString();
        }
    }

    /// <summary>
    /// Only hides the error panel; the typed inputs are left unchanged so they can be corrected.
    /// </summary>
    public void closeInvalidCloudLogin() {
        invalidAccPanel.SetActive(false);
    }

    /// <summary>
    /// Validation is skipped while either overlay panel covers the forms. Both forms use the same
    /// inclusive rule: email 6–60 characters and password 6–16, so a 5-character password keeps the
    /// button disabled and grey.
    /// </summary>
    private void Update() {
        if (notConnectedPanel.activeSelf || loggedInPanel.activeSelf) {
            return;
        }
        if (createUserInput.text.Length >= 6 && createUserInput.text.Length <= 60 &&
            createPassInput.text.Length >= 6 && createPassInput.text.Length <= 16) {
            // Turning off the Button component stops it handling clicks; the colour is set
            // separately through UIManager to match.
            createAccButton.GetComponent<Button>().enabled = true;
            UIManager.Instance.changeButtonColorV2(createAccButton, "green", true);
        }
        else {
            createAccButton.GetComponent<Button>().enabled = false;
            UIManager.Instance.changeButtonColorV2(createAccButton, "grey", true);
        }
        
        if (loadUserInput.text.Length >= 6 && loadUserInput.text.Length <= 60 &&
            loadPassInput.text.Length >= 6 && loadPassInput.text.Length <= 16) {
            loadAccButton.GetComponent<Button>().enabled = true;
            UIManager.Instance.changeButtonColorV2(loadAccButton, "green", true);
        }
        else {
            loadAccButton.GetComponent<Button>().enabled = false;
            UIManager.Instance.changeButtonColorV2(loadAccButton, "grey", true);
        }
    }
}
