/*
 * Runs the commander edit panel, which shows level, progress through the current level and the
 * prestige bonus. The panel refreshes on enable and whenever commCurrExp changes. On exit it saves
 * the name and icon to PlayFab when connected, saves data locally and closes the dark overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommUpdateMenu : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so other scripts can use it before Start runs.
	/// </summary>
	public static CommUpdateMenu Instance; //need this to access from another class
	public InputField commNameField;
	public Text commLevelText;
	public Slider commExpSlider;
	public Text commExpText;
	public Text commBonusText;

	public GameObject selectedCellBg;

	int savedExp;

	void Awake() {
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		commNameField.text = GameManager.Instance.commName;
		updatePanel();
	}

	void OnEnable() {
		commNameField.text = GameManager.Instance.commName;
		updatePanel();
	}

	void updatePanel() {
		commLevelText.text = "Level " + GameManager.Instance.commLevel;
		// Shows progress inside the current level: with last 100, next 200 and current 150, the
		// value is 0.5, and the line below caps it at 1.
		commExpSlider.value = (float)(GameManager.Instance.commCurrExp - GameManager.Instance.commLastExp) / (float)(GameManager.Instance.commNextExp - GameManager.Instance.commLastExp);
		if (commExpSlider.value >= 1.0f) {
			commExpSlider.value = 1;
		}
		commExpText.text = (GameManager.Instance.commCurrExp - GameManager.Instance.commLastExp) + " / " + (GameManager.Instance.commNextExp - GameManager.Instance.commLastExp) + " exp";
		float prestigeBonus = GameManager.Instance.commBonus;
		// Each badge6Lvl adds 25 percent of the base, so a bonus of 40 at level 2 becomes 40 × 1.5
		// = "+60%".
		prestigeBonus *= 1 + (GameManager.Instance.badge6Lvl * 0.25f);
		commBonusText.text = "+" + UIManager.Instance.convertNumberFormat(prestigeBonus.ToString("0")) + "%";

		// Remembered so Update redraws only when experience actually changes.
		savedExp = GameManager.Instance.commCurrExp;
	}

	public void clickedExitButton() {
		GameManager.Instance.commName = commNameField.text;
		// An emptied name field falls back to "Nobody" before it is saved or sent.
		if (GameManager.Instance.commName == string.Empty) {
			GameManager.Instance.commName = "Nobody";
		}

		if (LoginManager.Instance.isConnectedPlayfab) {
			// On WebGL the display name is not sent, but the icon number is still sent while
			// connected.
			if (Application.platform != RuntimePlatform.WebGLPlayer) {
				DataManager.Instance.updatePlayfabDisplayName(GameManager.Instance.commName);
			}
			DataManager.Instance.updatePlayfabAvatarUrl(GameManager.Instance.commIcon.ToString()); //the avatarurl is actually storing the GameManager.Instance.commIcon number
		}
		DataManager.Instance.saveData(false);

		UIManager.Instance.closeBlackBg();
	}
	
	// Update is called once per frame
	void Update () {
		if (savedExp != GameManager.Instance.commCurrExp) {
			updatePanel();
		}
	}
}
