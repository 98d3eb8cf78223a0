/*
 * Keeps one Tapjoy SDK listener that turns increases in the SDK's currency balance into gems.
 * Update calls updateStatus on a timer, and each call does one step: connect, then load offerwall
 * content, then ask for the balance. Balance answers arrive through SDK events. A response credits
 * gems only when giveNewBalance was set by an earned-currency event, and then it grants just the
 * difference from the last recorded balance and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using TapjoyUnity;

public class TapjoyManager : MonoBehaviour
{
	public static TapjoyManager Instance;

    void Awake()
    {
        // The object is switched off before Instance is assigned, so Instance stays null on WebGL.
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            gameObject.SetActive(false);
            return;
        }

        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            // A second copy destroys its own GameObject, and its OnDisable then removes the
            // handlers its OnEnable added.
            Destroy(gameObject);
            return;
        }
    }

    void Start()
    {
        tjWall = TJPlacement.CreatePlacement("Offerwall");
    }

	void OnEnable()
	{
		Tapjoy.OnConnectSuccess += HandleConnectSuccess;
		TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
		TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;
		TJPlacement.OnRewardRequest += HandleOnRewardRequest;
		Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
		Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;
		Tapjoy.OnEarnedCurrency += HandleEarnedCurrency;
	}

	void OnDisable()
	{
		Tapjoy.OnConnectSuccess -= HandleConnectSuccess;
		TJPlacement.OnRequestFailure -= HandlePlacementRequestFailure;
		TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;
		TJPlacement.OnRewardRequest -= HandleOnRewardRequest;
		Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
		Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleGetCurrencyBalanceResponseFailure;
		Tapjoy.OnEarnedCurrency -= HandleEarnedCurrency;
	}

	public void clickedViewOfferwallButton()
	{
		if (tjWall.IsContentReady())
        {
            tjWall.ShowContent();
        }
        else
        {
            tjWall.RequestContent();
        }
	}

	public void HandleEarnedCurrency(string currencyName, int amount)
	{
		Debug.Log("C#: HandleEarnedCurrency: currencyName: " + currencyName + ", amount: " + amount);
		// Flags the next balance response as a credit, so the grant comes from the change in the
		// total rather than from amount.
		giveNewBalance = true;
		Tapjoy.GetCurrencyBalance();
	}

	public void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
	{
		Debug.Log("C#: HandleGetCurrencyBalanceResponse: currencyName: " + currencyName + ", balance: " + balance);

		if(giveNewBalance) {
			// Credits only the change since the last recorded balance: with tjBalance 100 and
			// balance 150, gemsAmt grows by 50.
			GameManager.Instance.gemsAmt += (balance - tjBalance);
			DataManager.Instance.saveData(true);
		}

		tjBalance = balance;
		loadedInitBalance = true;
		giveNewBalance = false;
	}

	public void HandleGetCurrencyBalanceResponseFailure(string error)
	{
		Debug.Log("C#: HandleGetCurrencyBalanceResponseFailure: " + error);
		// giveNewBalance is left as it was, so a pending credit is still granted by the next
		// successful response.
		loadedInitBalance = false;
	}

	public void HandleConnectSuccess()
	{
		Debug.Log("TJ - connect success");
		// Clearing the flag makes the first balance reading a baseline, so the balance the SDK
		// already holds is recorded without being added to gems.
		giveNewBalance = false;
		Tapjoy.GetCurrencyBalance();
	}

	public void HandlePlacementRequestFailure(TJPlacement placement, string error)
	{
		Debug.Log("TJ - placement failed");
	}

	public void HandlePlacementContentDismiss(TJPlacement placement)
	{
		Debug.Log("TJ - dismissed content");
	}

	public void HandleOnRewardRequest(TJPlacement placement, TJActionRequest request, string itemId, int quantity)
	{
		Debug.Log("TJ - on reward request");
	}

	public void updateStatus()
	{
		if (!Tapjoy.IsConnected)
        {
            Tapjoy.Connect();
        }
        else if (!tjWall.IsContentReady())
        {
            tjWall.RequestContent();
        }
        else
        {
            Tapjoy.GetCurrencyBalance();
        }
	}

	/// <summary>
	/// Starting at 20 makes the first poll come about 10 seconds in, then every 30 seconds.
	/// </summary>
	private float refreshTimer = 20f;
	void Update()
	{
		refreshTimer += Time.deltaTime;
		if (refreshTimer >= 30f) {
			refreshTimer = 0;
			updateStatus();
		}
	}

	public TJPlacement tjWall;

	public bool loadedInitBalance = false;
	private int tjBalance = 0;
	private bool giveNewBalance = false;
}
