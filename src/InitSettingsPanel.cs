/*
 * On WebGL, each enable disables the cloud save button and gives it the grey sprite; on other
 * platforms nothing here changes it.
 */
using Facebook.Unity;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

public class InitSettingsPanel : MonoBehaviour {
    public Image cloudSaveImage;
    public Button cloudSaveButton;
    public Sprite greyButton;

    private void OnEnable () {
        if (Application.platform == RuntimePlatform.WebGLPlayer) {
            cloudSaveButton.enabled = false;
            cloudSaveImage.sprite = greyButton;
        }
    }
}
