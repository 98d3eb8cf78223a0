/*
 * Draws the commander summary: icon, icon title with name, progress bar and level. Clicking it
 * opens the update panel and hides the notification icon. Update redraws whenever experience, icon
 * or name differs from the cached values.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommanderMenu : MonoBehaviour {
	public Image commIcon;
	public Text commName;
	public Slider expSlider;
	public Text commLvl;

	int savedExp;
	int savedIcon;
	string savedName;

	// Use this for initialization
	void Start() {
		expSlider.minValue = 0;
		expSlider.maxValue = 1;
		updatePanel();
	}

	void OnEnable() {
		// OnEnable can run before GameManager exists, and Start fills the panel on the first run
		// anyway.
		if (GameManager.Instance != null) {
			updatePanel();
		}
	}

	public void clickedThis() {
		UIManager.Instance.blackbg.SetActive(true);
		UIManager.Instance.updateCommPanel.SetActive(true);
		UIManager.Instance.commNotifIcon.SetActive(false);
	}

	public void updatePanel() {
		// GameManager.Instance.commIcon indexes both commIcons and commIconNames, so both arrays
		// need an entry for every icon number.
		commIcon.sprite = UIManager.Instance.commIcons[GameManager.Instance.commIcon];
		commName.text = UIManager.Instance.commIconNames[GameManager.Instance.commIcon] + " " + GameManager.Instance.commName;
		// Uses the same ratio as the update panel: progress past commLastExp divided by the span
		// to commNextExp, capped at 1.
		expSlider.value = (float)(GameManager.Instance.commCurrExp - GameManager.Instance.commLastExp) / (float)(GameManager.Instance.commNextExp - GameManager.Instance.commLastExp);
		if (expSlider.value >= 1.0f) {
			expSlider.value = 1;
		}
		commLvl.text = GameManager.Instance.commLevel.ToString();

		savedExp = GameManager.Instance.commCurrExp;
		savedIcon = GameManager.Instance.commIcon;
		savedName = GameManager.Instance.commName;
	}
	
	// Update is called once per frame
	void Update () {
		// Checking all three cached values lets name or icon edits from the update panel show up
		// here without an explicit call.
		if (savedExp != GameManager.Instance.commCurrExp || savedIcon != GameManager.Instance.commIcon || savedName != GameManager.Instance.commName) {
			updatePanel();
		}
	}
}
