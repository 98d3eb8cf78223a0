/*
 * Shows a check mark beside the hero's chosen battle style, out of four. Enabling the panel and
 * clicking a button both refresh the checks from GameManager.Instance.selectedHero.battleStyle.
 */
using UnityEngine;
using UnityEngine.UI;

public class CombatStylePanel : MonoBehaviour {
	public GameObject check1;
	public GameObject check2;
	public GameObject check3;
	public GameObject check4;

	// Use this for initialization
	void Start () {

	}

	void OnEnable() {
		refreshChecks();
	}

	/// <summary>
	/// A battleStyle outside 0 to 3 matches no branch, so all four checks keep their current state.
	/// </summary>
	public void refreshChecks() {
		if (GameManager.Instance.selectedHero.battleStyle == 0) {
			check1.SetActive(true);
			check2.SetActive(false);
			check3.SetActive(false);
			check4.SetActive(false);
		} else if (GameManager.Instance.selectedHero.battleStyle == 1) {
			check1.SetActive(false);
			check2.SetActive(true);
			check3.SetActive(false);
			check4.SetActive(false);
		} else if (GameManager.Instance.selectedHero.battleStyle == 2) {
			check1.SetActive(false);
			check2.SetActive(false);
			check3.SetActive(true);
			check4.SetActive(false);
		} else if (GameManager.Instance.selectedHero.battleStyle == 3) {
			check1.SetActive(false);
			check2.SetActive(false);
			check3.SetActive(false);
			check4.SetActive(true);
		}
	}

	/// <summary>
	/// Stores buttonNum without a range check, so the buttons must pass 0 to 3 to get a check
	/// shown.
	/// </summary>
	public void clickedButton(int buttonNum) {
		GameManager.Instance.selectedHero.battleStyle = buttonNum;
		refreshChecks();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
