/*
 * Shows the premium one-time purchases and greys out any the player already owns, reading the
 * ownership flags from GameManager. On mobile, each of the four upgrades gets either a green
 * button with a fixed price label or a grey, disabled "Purchased" button. On WebGL the Kong view
 * is shown instead, and owned items are hidden. updateTable snapshots six ownership flags into
 * private fields, and Update compares them every frame, so the table is rebuilt only when one of
 * those flags changes.
 */
using Stores;
using UnityEngine;
using UnityEngine.UI;

public class IAPPanelPremiums : MonoBehaviour {
    public GameObject mobileView;
    public GameObject kongView;
    public GameObject speed2xButton;
    public Text speed2xButtonDesc;
    public GameObject emeralds3xButton;
    public Text emeralds3xButtonDesc;
    public GameObject skipAdsButton;
    public Text skipAdsButtonDesc;
    public GameObject x2AdsRewardButton;
    public Text x2AdsRewardButtonDesc;
    public GameObject restorePaneliOS;
    public GameObject gameSpeedKong;
    public GameObject emeraldsKong;
    
    /// <summary>
    /// Snapshots taken at the end of updateTable. The rare and epic skin flags have no button here,
    /// but a change to either still triggers a refresh.
    /// </summary>
    private bool savedSkipAds;
    private bool saved2xSpeed;
    private bool saved3xEmeralds;
    private bool saved2xAdRewards;
    private bool savedRareSkins;
    private bool savedEpicSkins;

    private void OnEnable () {
        updateTable();
    }

    public void updateTable () {
        // Mobile
        if (Application.platform != RuntimePlatform.WebGLPlayer) {
            mobileView.SetActive(true);
            kongView.SetActive(false);

            // 2x Speed
            if (!GameManager.Instance.iap2xGameSpeed) {
                UIManager.Instance.changeButtonColorV2(speed2xButton, "green");
                speed2xButton.GetComponent<Button>().enabled = true;
                // Price labels are fixed strings, not read from any store query, so they must be
                // edited here if prices change.
                speed2xButtonDesc.text = "$9.99";
            } else {
                UIManager.Instance.changeButtonColorV2(speed2xButton, "grey");
                speed2xButton.GetComponent<Button>().enabled = false;
                speed2xButtonDesc.text = "Purchased";
            }

            // 3x Emeralds
            if (!GameManager.Instance.iap3xEmeralds) {
                UIManager.Instance.changeButtonColorV2(emeralds3xButton, "green");
                emeralds3xButton.GetComponent<Button>().enabled = true;
                emeralds3xButtonDesc.text = "$14.99";
            } else {
                UIManager.Instance.changeButtonColorV2(emeralds3xButton, "grey");
                emeralds3xButton.GetComponent<Button>().enabled = false;
                emeralds3xButtonDesc.text = "Purchased";
            }

            // Skip Ads
            if (!GameManager.Instance.iapSkipAds) {
                UIManager.Instance.changeButtonColorV2(skipAdsButton, "green");
                skipAdsButton.GetComponent<Button>().enabled = true;
                skipAdsButtonDesc.text = "$5.99";
            } else {
                UIManager.Instance.changeButtonColorV2(skipAdsButton, "grey");
                skipAdsButton.GetComponent<Button>().enabled = false;
                skipAdsButtonDesc.text = "Purchased";
            }

            // 2x Ad Rewards
            if (!GameManager.Instance.iap2xAdRewards) {
                UIManager.Instance.changeButtonColorV2(x2AdsRewardButton, "green");
                x2AdsRewardButton.GetComponent<Button>().enabled = true;
                x2AdsRewardButtonDesc.text = "$9.99";
            } else {
                UIManager.Instance.changeButtonColorV2(x2AdsRewardButton, "grey");
                x2AdsRewardButton.GetComponent<Button>().enabled = false;
                x2AdsRewardButtonDesc.text = "Purchased";
            }
        // Kong
        } else {
            mobileView.SetActive(false);
            kongView.SetActive(true);

            // This branch only deactivates owned items and never activates them, so an unowned
            // item keeps whatever visibility it had before this runs.
            if (GameManager.Instance.iap2xGameSpeed) {
                gameSpeedKong.SetActive(false);
            }

            if (GameManager.Instance.iap3xEmeralds) {
                emeraldsKong.SetActive(false);
            }
        }
        
        // Without this snapshot, Update would rebuild the table every frame once any live flag
        // differed from its stored value.
        savedSkipAds = GameManager.Instance.iapSkipAds;
        saved2xSpeed = GameManager.Instance.iap2xGameSpeed;
        saved3xEmeralds = GameManager.Instance.iap3xEmeralds;
        saved2xAdRewards = GameManager.Instance.iap2xAdRewards;
        savedRareSkins = GameManager.Instance.iapRareSkins;
        savedEpicSkins = GameManager.Instance.iapEpicSkins;

        // The restore panel is shown only in iPhone builds and hidden on every other platform,
        // WebGL included.
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            restorePaneliOS.SetActive(true);
        }else {
            restorePaneliOS.SetActive(false);
        }
    }

    public void clickedPreviewButton () {
        // Only activates the skin panel; nothing here deactivates this panel.
        UIManager.Instance.heroSkinsPanel.SetActive(true);
    }

    private void Update () {
        // Any difference between the snapshot and the live flags triggers a full rebuild, which
        // takes a new snapshot, so each change causes a single refresh.
        if (savedSkipAds != GameManager.Instance.iapSkipAds || saved2xSpeed != GameManager.Instance.iap2xGameSpeed || saved3xEmeralds != GameManager.Instance.iap3xEmeralds || saved2xAdRewards != GameManager.Instance.iap2xAdRewards || savedRareSkins != GameManager.Instance.iapRareSkins || savedEpicSkins != GameManager.Instance.iapEpicSkins) {
            updateTable();
        }
    }
}
