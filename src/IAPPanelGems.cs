/*
 * Keeps the gem store panel in step with platform and server state. On WebGL it shows only the
 * Kong view; elsewhere it shows the mobile view, with a Tapjoy offers button and either the
 * regular or the sale descriptions. updateTable does all the work: OnEnable runs it, and Update
 * then reruns it on a timer, so changes made while the panel is open appear within a few seconds.
 * Each refresh also writes IAPManagerMobile.Instance.isSale, a flag shared with that class.
 */
using Stores;
using UnityEngine;
using UnityEngine.UI;

public class IAPPanelGems : MonoBehaviour {
    public GameObject mobileView;
    public GameObject kongView;
    public GameObject desc1;
    public GameObject desc2;
    public GameObject desc3;
    public GameObject desc4;
    public GameObject desc5;
    public GameObject sale1;
    public GameObject sale2;
    public GameObject sale3;
    public GameObject sale4;
    public GameObject sale5;
    public GameObject tjButton;
    public Text tjButtonText;

    /// <summary>
    /// Starts at 2 against the 2.5 threshold in Update, so the first timed refresh comes about half
    /// a second after enable and then every 2.5 seconds.
    /// </summary>
    private float updateTimer = 2f;

    private void OnEnable () {
        updateTable();

        if (Application.platform != RuntimePlatform.WebGLPlayer) {
            TapjoyManager.Instance.updateStatus();
        }
    }

    public void updateTable () {
        // Mobile
        if (Application.platform != RuntimePlatform.WebGLPlayer) {
            mobileView.SetActive(true);
            kongView.SetActive(false);

            // Tapjoy
            if (TapjoyUnity.Tapjoy.IsConnected && TapjoyManager.Instance.tjWall.IsContentReady() && TapjoyManager.Instance.loadedInitBalance) {
                tjButton.GetComponent<Button>().enabled = true;
                UIManager.Instance.changeButtonColorV2(tjButton, "green");
                tjButtonText.text = "View\nOffers";
            }else {
                tjButton.GetComponent<Button>().enabled = false;
                UIManager.Instance.changeButtonColorV2(tjButton, "grey");
                tjButtonText.text = "Loading\nOffers";
            }

            // Turn on sale prices?
            if (LoginManager.Instance.isConnectedPlayfab && GameManager.Instance.currServerTime.DayOfWeek == System.DayOfWeek.Friday) {
                IAPManagerMobile.Instance.isSale = true;
                desc1.SetActive(false);
                desc2.SetActive(false);
                desc3.SetActive(false);
                desc4.SetActive(false);
                desc5.SetActive(false);

                sale1.SetActive(true);
                sale2.SetActive(true);
                sale3.SetActive(true);
                sale4.SetActive(true);
                sale5.SetActive(true);
            }else {
                IAPManagerMobile.Instance.isSale = false;
                desc1.SetActive(true);
                desc2.SetActive(true);
                desc3.SetActive(true);
                desc4.SetActive(true);
                desc5.SetActive(true);

                sale1.SetActive(false);
                sale2.SetActive(false);
                sale3.SetActive(false);
                sale4.SetActive(false);
                sale5.SetActive(false);
            }
        }
        // Kong
        else {
            mobileView.SetActive(false);
            kongView.SetActive(true);
        }
    }

    private void Update () {
        updateTimer += Time.deltaTime;
        if (updateTimer >= 2.5f) {
            // Resets to zero rather than subtracting 2.5, so any leftover frame time is dropped.
            updateTimer = 0;
            updateTable();
        }
    }
}
