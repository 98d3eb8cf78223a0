/*
 * Runs a tech upgrade screen. Each refresh recomputes the price of unlocking a random unowned tech
 * from how many techs are owned, sets the unlock button's state, and stacks owned cells with
 * unmaxed ones first and maxed ones after. It also refreshes a detail panel for the selected cell.
 * Unlocks, upgrades and sells write levels and paid amounts into GameManager fields through per-id
 * switches, then call updateCell on the affected cells. Update polls bpAmt and redraws the table
 * whenever it differs from the value saved at the last redraw.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class TechManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so other scripts can use it only after this object has woken.
	/// </summary>
	public static TechManager Instance;

	public GameObject noTechsText;
	public GameObject notSelectedText;
	public Text numTechText;
	public GameObject newTechButton;
	public Text newTechButtonTitle;
	public Text newTechButtonCost;

	/// <summary>
	/// Computed by updateTable and read by clickedPurchaseButton, so a purchase is charged the
	/// price from the most recent redraw.
	/// </summary>
	private double newTechCost;

	/// <summary>
	/// Each entry must carry a TechCell and a RectTransform. Within each group (unmaxed, then
	/// maxed), list order is the order the rows are stacked.
	/// </summary>
	public List<GameObject> listTechCells;

	public List<Sprite> listTechSprites;

	public GameObject tableContent;

	public TechCell selectedTech;
	public GameObject selectedCellBg;

	/// <summary>
	/// Snapshot of bpAmt taken at the end of each updateTable. Update compares against it so the
	/// table redraws only when the balance changes.
	/// </summary>
	private double savedBps;

	void Awake() {
		Instance = this;
	}

	void Start () {
		updateTable();
	}

	void OnEnable () {
		// Redraws every time the screen is reactivated, because the balance or levels may have
		// changed while it was hidden.
		updateTable();
	}

	/// <summary>
	/// Refreshes every cell, prices the next unlock, sets the counter and unlock button, lays out
	/// the visible rows, resizes the scroll content and refreshes the selection panel.
	/// </summary>
	public void updateTable() {

		// Cells are refreshed first, so the currLevel and maxLevel values read by the later loops
		// come after each cell's updateCell.
		for (int i = 0; i < listTechCells.Count; i++) {

			GameObject currCell = listTechCells[i];
			TechCell currTech = currCell.GetComponent<TechCell>();

			currTech.updateCell();
		}

		int numHasTechs = 0;
		// The cost is multiplied once per owned tech, and the multiplier depends only on the
		// running count. Trace: 25, then 37.5 rounds to 38, then 57, then 85.5 rounds to 86, then
		// 129, and the fifth owned tech gives 129 × 3 = 387. With nothing owned the price stays
		// 25.
		newTechCost = 25;

		for (int i = 0; i < listTechCells.Count; i++) {

			GameObject currCell = listTechCells[i];
			TechCell currTech = currCell.GetComponent<TechCell>();

			if (currTech.currLevel > 0) {

				numHasTechs++;

				// Counts 5, 10, 15, 20, 25 and 30 get the large one-off multipliers. Counts 21–24,
				// 26–29 and 31 or more fall through to 2.5.
				if (numHasTechs < 5) {
					newTechCost *= 1.5f;
				} else if (numHasTechs == 5) {
					newTechCost *= 3f;
				} else if (numHasTechs < 10) {
					newTechCost *= 1.75f;
				} else if (numHasTechs == 10 ) {
					newTechCost *= 4f;
				} else if (numHasTechs < 15) {
					newTechCost *= 2f;
				} else if (numHasTechs == 15 ) {
					newTechCost *= 5f;
				} else if (numHasTechs < 20) {
					newTechCost *= 2.25f;
				} else if (numHasTechs == 20 ) {
					newTechCost *= 6f;
				} else if (numHasTechs == 25 ) {
					newTechCost *= 7f;
				} else if (numHasTechs == 30 ) {
					newTechCost *= 8f;
				} else {
					newTechCost *= 2.5f;
				}
					


				// Rounding happens after every step, so it compounds. Math.Round uses
				// round-half-to-even by default, so 37.5 becomes 38 and 85.5 becomes 86.
				newTechCost = System.Math.Round(newTechCost, 0);




			}
		}

		numTechText.text = "" + numHasTechs + " / " + listTechCells.Count;

		if (numHasTechs == 0) {
			noTechsText.SetActive(true);
		} else {
			noTechsText.SetActive(false);
		}

		// Once every tech is owned the unlock button is disabled. clickedPurchaseButton depends on
		// this, because it needs at least one unowned tech to choose from.
		if (numHasTechs < listTechCells.Count) {

			// The button is green and clickable only when the balance covers the current unlock
			// price.
			if (GameManager.Instance.bpAmt >= newTechCost) {
				UIManager.Instance.changeButtonColorV2(newTechButton, "green", false);
				newTechButton.GetComponent<Button>().enabled = true;
			} else {
				UIManager.Instance.changeButtonColorV2(newTechButton, "grey", false);
				newTechButton.GetComponent<Button>().enabled = false;
			}

			newTechButtonTitle.text = "Unlock";
			newTechButtonCost.text = UIManager.Instance.convertNumberFormat(newTechCost.ToString("0"));
		} else {
			newTechButtonTitle.text = "Max Techs";
			newTechButtonCost.text = "N/A";

			UIManager.Instance.changeButtonColorV2(newTechButton, "grey", false);
			newTechButton.GetComponent<Button>().enabled = false;
		}

		// Taken after the button states are set, so Update will not redraw again until bpAmt
		// changes.
		savedBps = GameManager.Instance.bpAmt;

		// Rows start at y = -105 and step down 100 each. Example: three visible rows leave currY
		// at -405, and the content height becomes 405.
		float currY = -105;

		// owned techs below max level first
		for (int i = 0; i < listTechCells.Count; i++) {

			GameObject currCell = listTechCells[i];
			TechCell currTech = currCell.GetComponent<TechCell>();

			if (currTech.currLevel > 0) {

				if (currTech.currLevel < currTech.maxLevel)  {

					RectTransform currRT = currCell.GetComponent<RectTransform>();

					currRT.anchoredPosition = new Vector2(currRT.anchoredPosition.x, currY);

					currCell.SetActive(true);
					currY -= 100f;

					// The highlight sits 2 units above the selected row's y, so it follows the row
					// wherever the sort puts it.
					if (currTech == selectedTech) {

						RectTransform curBgRT = selectedCellBg.GetComponent<RectTransform>();
						curBgRT.anchoredPosition = new Vector2(curBgRT.anchoredPosition.x, currRT.anchoredPosition.y + 2);

						selectedCellBg.SetActive(true);
					}
				}

			} else {
				currCell.SetActive(false);
			}
		}

		// then maxed techs
		for (int i = 0; i < listTechCells.Count; i++) {

			GameObject currCell = listTechCells[i];
			TechCell currTech = currCell.GetComponent<TechCell>();

			if (currTech.currLevel > 0 ) {

				if (currTech.currLevel >= currTech.maxLevel) {
					
					RectTransform currRT = currCell.GetComponent<RectTransform>();

					currRT.anchoredPosition = new Vector2(currRT.anchoredPosition.x, currY);

					currCell.SetActive(true);
					currY -= 100f;

					if (currTech == selectedTech) {

						RectTransform curBgRT = selectedCellBg.GetComponent<RectTransform>();
						curBgRT.anchoredPosition = new Vector2(curBgRT.anchoredPosition.x, currRT.anchoredPosition.y + 2);

						selectedCellBg.SetActive(true);
					}

				}

			} else {
				currCell.SetActive(false);
			}
		}

		RectTransform currTableRT = tableContent.GetComponent<RectTransform>();
		// currY is negative after stacking, so it is negated to get the content height the scroll
		// area needs.
		currTableRT.sizeDelta = new Vector2(currTableRT.sizeDelta.x, currY * -1);

		// With a selection, the detail panel is refreshed on every redraw so its affordability
		// state follows the balance.
		if (selectedTech == null) {
			selectedCellBg.SetActive(false);
			notSelectedText.SetActive(true);
		} else {
			selectedCellBg.SetActive(true);
			notSelectedText.SetActive(false);

			updateSelectedPanel();
		}

	}

	/// <summary>
	/// Requires selectedTech to be non-null, since clickedUpgradeButton reads its cost and id
	/// immediately.
	/// </summary>
	public void clickedSelectedUpgradeButton() {
		clickedUpgradeButton(selectedTech);

	}

	/// <summary>
	/// Funds are not checked here. updateSelectedPanel enables the upgrade button only when bpAmt
	/// covers actualCost. The table itself is not redrawn here; the balance change makes Update
	/// redraw it on the next frame.
	/// </summary>
	public void clickedUpgradeButton(TechCell thisCell) {

		GameManager.Instance.bpAmt -= thisCell.actualCost;

		// Ids 1–30 map to GameManager's per-tech level fields. Any other id only spends the cost
		// and leaves every level as it was.
		switch (thisCell.techId) {
		case 1:
			GameManager.Instance.tech1Lvl++;
			break;
		case 2:
			GameManager.Instance.tech2Lvl++;
			break;
		case 3:
			GameManager.Instance.tech3Lvl++;
			break;
		case 4:
			GameManager.Instance.tech4Lvl++;
			break;
		case 5:
			GameManager.Instance.tech5Lvl++;
			break;
		case 6:
			GameManager.Instance.tech6Lvl++;
			break;
		case 7:
			GameManager.Instance.tech7Lvl++;
			break;
		case 8:
			GameManager.Instance.tech8Lvl++;
			break;
		case 9:
			GameManager.Instance.tech9Lvl++;
			break;
		case 10:
			GameManager.Instance.tech10Lvl++;
			break;
		case 11:
			GameManager.Instance.tech11Lvl++;
			break;
		case 12:
			GameManager.Instance.tech12Lvl++;
			break;
		case 13:
			GameManager.Instance.tech13Lvl++;
			break;
		case 14:
			GameManager.Instance.tech14Lvl++;
			break;
		case 15:
			GameManager.Instance.tech15Lvl++;
			break;
		case 16:
			GameManager.Instance.tech16Lvl++;
			break;
		case 17:
			GameManager.Instance.tech17Lvl++;
			break;
		case 18:
			GameManager.Instance.tech18Lvl++;
			break;
		case 19:
			GameManager.Instance.tech19Lvl++;
			break;
		case 20:
			GameManager.Instance.tech20Lvl++;
			break;
		case 21:
			GameManager.Instance.tech21Lvl++;
			break;
		case 22:
			GameManager.Instance.tech22Lvl++;
			break;
		case 23:
			GameManager.Instance.tech23Lvl++;
			break;
		case 24:
			GameManager.Instance.tech24Lvl++;
			break;
		case 25:
			GameManager.Instance.tech25Lvl++;
			break;
		case 26:
			GameManager.Instance.tech26Lvl++;
			break;
		case 27:
			GameManager.Instance.tech27Lvl++;
			break;
		case 28:
			GameManager.Instance.tech28Lvl++;
			break;
		case 29:
			GameManager.Instance.tech29Lvl++;
			break;
		case 30:
			GameManager.Instance.tech30Lvl++;
			break;
		default:
			break;
		}

		// Called after the level change so the cell can take in its new level.
		thisCell.updateCell();

		if (selectedTech != null) {
			updateSelectedPanel();
		}
	}

	public Image selIcon;
	public Text selTitle;
	public Text selLevel;
	public Text selStat1;
	public Text selStat2;
	public Text selUpgStat1;
	public Text selUpgStat2;
	public GameObject selUpgButton;
	public Text selUpgButtonTitle;
	public Text selUpgButtonCost;
	public Text selSellButtonCost;

	/// <summary>
	/// Copies the selected cell's icon, title, level and stats into the side panel and sets the
	/// upgrade and sell buttons. selectedTech must be non-null.
	/// </summary>
	public void updateSelectedPanel() {

		selIcon.sprite = selectedTech.icon.sprite;
		selTitle.text = selectedTech.titleText.text;
		selLevel.text = "Lvl " + selectedTech.currLevel;

		selStat1.text = selectedTech.stat1Text.text;
		selStat2.text = selectedTech.stat2Text.text;

		// Whole amounts use "n0" (5 shows as "5"); anything else uses two decimals (2.5 shows as
		// "2.50").
		string displayStr = selectedTech.stat1Amt.ToString("f2");
		if (selectedTech.stat1Amt % 1 == 0) {
			displayStr = selectedTech.stat1Amt.ToString("n0");
		}

		// Tech 30 replaces its stat1 line with a fixed scaling line that uses the two literals
		// below.
		if (selectedTech.techId != 30) {
			selUpgStat1.text = selectedTech.stat1PlusMinus + displayStr + "% " + selectedTech.stat1Desc;
		} else {
			int t1PctBonus = 99;
			int t30PctBonus = 9;
			selUpgStat1.text = "+DPS/HP scaled by hero tier\n(t1: +" + t1PctBonus + "%  /  t30: +" + t30PctBonus + "%)";
		}

		int thisAmt = 0;

		// This is an exact string match. A stat2Desc of "all heroes DPS" adds tech27Lvl; any other
		// text adds tech28Lvl. Example: stat2Amt 3 with tech27Lvl 2 shows "+5% all heroes DPS".
		if (selectedTech.stat2Desc == "all heroes DPS")
		{
			thisAmt = selectedTech.stat2Amt + GameManager.Instance.tech27Lvl;
		}
		else
		{
			thisAmt = selectedTech.stat2Amt + GameManager.Instance.tech28Lvl;
		}

		selUpgStat2.text = "+" + thisAmt + "% " + selectedTech.stat2Desc;

		// Below max level, the upgrade button is enabled only if affordable. At max level it is
		// always grey and disabled.
		if (selectedTech.currLevel < selectedTech.maxLevel) {

			if (GameManager.Instance.bpAmt >= selectedTech.actualCost) {
				UIManager.Instance.changeButtonColorV2(selUpgButton, "green", false);
				selUpgButton.GetComponent<Button>().enabled = true;
			} else {
				UIManager.Instance.changeButtonColorV2(selUpgButton, "grey", false);
				selUpgButton.GetComponent<Button>().enabled = false;
			}

			selUpgButtonTitle.text = "Lvl +1";
			selUpgButtonCost.text = UIManager.Instance.convertNumberFormat(selectedTech.actualCost.ToString("0"));
		} else {
			
			UIManager.Instance.changeButtonColorV2(selUpgButton, "grey", false);
			selUpgButton.GetComponent<Button>().enabled = false;

			selUpgButtonTitle.text = "Max Level";
			selUpgButtonCost.text = "N/A";
		}

		// The sell preview shows 75% of the amount paid, rounded. Example: paid 129 gives 96.75,
		// shown as 97. clickedSellButton repeats this formula, so the two must stay identical for
		// the preview to match the payout.
		double actualReturn = selectedTech.paidForAmt * 0.75;
		actualReturn = System.Math.Round(actualReturn, 0);

		selSellButtonCost.text = "+" + UIManager.Instance.convertNumberFormat(actualReturn.ToString("0"));
	}

	/// <summary>
	/// Refunds the selected tech, lowers the owned-tech counter, resets that tech's level and paid
	/// amount to zero, clears the selection and redraws. selectedTech must be non-null.
	/// </summary>
	public void clickedSellButton() {
		
		double actualReturn = selectedTech.paidForAmt * 0.75;
		actualReturn = System.Math.Round(actualReturn, 0);

		GameManager.Instance.bpAmt += actualReturn;

		// Achievement 15's counter is raised by each unlock and lowered by each sell, so it tracks
		// the number of techs owned.
		AchievementManager.Instance.listAch[15].currAmt--;
		AchievementManager.Instance.checkIfAchComplete(15);

		switch (selectedTech.techId) {
		case 1:
			GameManager.Instance.tech1Lvl = 0;
			GameManager.Instance.tech1PaidFor = 0;
			break;
		case 2:
			GameManager.Instance.tech2Lvl = 0;
			GameManager.Instance.tech2PaidFor = 0;
			break;
		case 3:
			GameManager.Instance.tech3Lvl = 0;
			GameManager.Instance.tech3PaidFor = 0;
			break;
		case 4:
			GameManager.Instance.tech4Lvl = 0;
			GameManager.Instance.tech4PaidFor = 0;
			break;
		case 5:
			GameManager.Instance.tech5Lvl = 0;
			GameManager.Instance.tech5PaidFor = 0;
			break;
		case 6:
			GameManager.Instance.tech6Lvl = 0;
			GameManager.Instance.tech6PaidFor = 0;
			break;
		case 7:
			GameManager.Instance.tech7Lvl = 0;
			GameManager.Instance.tech7PaidFor = 0;
			break;
		case 8:
			GameManager.Instance.tech8Lvl = 0;
			GameManager.Instance.tech8PaidFor = 0;
			break;
		case 9:
			GameManager.Instance.tech9Lvl = 0;
			GameManager.Instance.tech9PaidFor = 0;
			break;
		case 10:
			GameManager.Instance.tech10Lvl = 0;
			GameManager.Instance.tech10PaidFor = 0;
			break;
		case 11:
			GameManager.Instance.tech11Lvl = 0;
			GameManager.Instance.tech11PaidFor = 0;
			break;
		case 12:
			GameManager.Instance.tech12Lvl = 0;
			GameManager.Instance.tech12PaidFor = 0;
			break;
		case 13:
			GameManager.Instance.tech13Lvl = 0;
			GameManager.Instance.tech13PaidFor = 0;
			break;
		case 14:
			GameManager.Instance.tech14Lvl = 0;
			GameManager.Instance.tech14PaidFor = 0;
			break;
		case 15:
			GameManager.Instance.tech15Lvl = 0;
			GameManager.Instance.tech15PaidFor = 0;
			break;
		case 16:
			GameManager.Instance.tech16Lvl = 0;
			GameManager.Instance.tech16PaidFor = 0;
			break;
		case 17:
			GameManager.Instance.tech17Lvl = 0;
			GameManager.Instance.tech17PaidFor = 0;
			break;
		case 18:
			GameManager.Instance.tech18Lvl = 0;
			GameManager.Instance.tech18PaidFor = 0;
			break;
		case 19:
			GameManager.Instance.tech19Lvl = 0;
			GameManager.Instance.tech19PaidFor = 0;
			break;
		case 20:
			GameManager.Instance.tech20Lvl = 0;
			GameManager.Instance.tech20PaidFor = 0;
			break;
		case 21:
			GameManager.Instance.tech21Lvl = 0;
			GameManager.Instance.tech21PaidFor = 0;
			break;
		case 22:
			GameManager.Instance.tech22Lvl = 0;
			GameManager.Instance.tech22PaidFor = 0;
			break;
		case 23:
			GameManager.Instance.tech23Lvl = 0;
			GameManager.Instance.tech23PaidFor = 0;
			break;
		case 24:
			GameManager.Instance.tech24Lvl = 0;
			GameManager.Instance.tech24PaidFor = 0;
			break;
		case 25:
			GameManager.Instance.tech25Lvl = 0;
			GameManager.Instance.tech25PaidFor = 0;
			break;
		case 26:
			GameManager.Instance.tech26Lvl = 0;
			GameManager.Instance.tech26PaidFor = 0;
			break;
		case 27:
			GameManager.Instance.tech27Lvl = 0;
			GameManager.Instance.tech27PaidFor = 0;
			break;
		case 28:
			GameManager.Instance.tech28Lvl = 0;
			GameManager.Instance.tech28PaidFor = 0;
			break;
		case 29:
			GameManager.Instance.tech29Lvl = 0;
			GameManager.Instance.tech29PaidFor = 0;
			break;
		case 30:
			GameManager.Instance.tech30Lvl = 0;
			GameManager.Instance.tech30PaidFor = 0;
			break;
		default:
			break;
		}

		// Clearing the selection before the redraw makes updateTable hide the highlight and show
		// notSelectedText. It also stops updateTable from refreshing the panel for the tech just
		// sold.
		selectedTech = null;

		updateTable();
			
	}

	public GameObject newTechPanel;
	public Text newTechPanelTitle;
	public Image newTechPanelIcon;
	public Text newTechPanelDesc1;
	public Text newTechPanelDesc2;

	/// <summary>
	/// Unlocks one random unowned tech at the price computed by the last updateTable, shows the
	/// reward popup, charges the price, redraws and saves.
	/// </summary>
	public void clickedPurchaseButton() {

		SoundManager.Instance.playReward();

		List<TechCell> listPossTechs = new List<TechCell>();

		// build poss list of things we havent unlocked yet
		for (int i = 0; i < listTechCells.Count; i++) {

			GameObject currCell = listTechCells[i];
			TechCell currTech = currCell.GetComponent<TechCell>();

			// Only techs at level 0 are candidates. Techs that are owned or maxed are never picked
			// again until they are sold.
			if (currTech.currLevel == 0)  {

				listPossTechs.Add(currTech);
			}
		}

		// increment num techs
		AchievementManager.Instance.listAch[15].currAmt++;
		AchievementManager.Instance.checkIfAchComplete(15);

		// When q1Num is 0 and the owned counter reaches 30, all six getNewQuest calls run.
		if (GameManager.Instance.q1Num == 0 && AchievementManager.Instance.listAch[15].currAmt >= 30)   {
			GameManager.Instance.getNewQuest1();
			GameManager.Instance.getNewQuest2();
			GameManager.Instance.getNewQuest3();
			GameManager.Instance.getNewQuest4();
			GameManager.Instance.getNewQuest5();
			GameManager.Instance.getNewQuest6();
		}

		// pick a upgrade at rand
		int randTechIndex = UnityEngine.Random.Range(0, listPossTechs.Count);
		// Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
		// Count - 1. An empty list would fail here, which is why the unlock button is disabled
		// once every tech is owned.
		TechCell randTech = listPossTechs[randTechIndex];


		// The paid amount is recorded as newTechCost, so selling later refunds 75% of this unlock
		// price.
		switch (randTech.techId) {
		case 1:
			GameManager.Instance.tech1Lvl = 1;
			GameManager.Instance.tech1PaidFor = newTechCost;
			break;
		case 2:
			GameManager.Instance.tech2Lvl = 1;
			GameManager.Instance.tech2PaidFor = newTechCost;
			break;
		case 3:
			GameManager.Instance.tech3Lvl = 1;
			GameManager.Instance.tech3PaidFor = newTechCost;
			break;
		case 4:
			GameManager.Instance.tech4Lvl = 1;
			GameManager.Instance.tech4PaidFor = newTechCost;
			break;
		case 5:
			GameManager.Instance.tech5Lvl = 1;
			GameManager.Instance.tech5PaidFor = newTechCost;
			break;
		case 6:
			GameManager.Instance.tech6Lvl = 1;
			GameManager.Instance.tech6PaidFor = newTechCost;
			break;
		case 7:
			GameManager.Instance.tech7Lvl = 1;
			GameManager.Instance.tech7PaidFor = newTechCost;
			break;
		case 8:
			GameManager.Instance.tech8Lvl = 1;
			GameManager.Instance.tech8PaidFor = newTechCost;
			break;
		case 9:
			GameManager.Instance.tech9Lvl = 1;
			GameManager.Instance.tech9PaidFor = newTechCost;
			break;
		case 10:
			GameManager.Instance.tech10Lvl = 1;
			GameManager.Instance.tech10PaidFor = newTechCost;
			break;
		case 11:
			GameManager.Instance.tech11Lvl = 1;
			GameManager.Instance.tech11PaidFor = newTechCost;
			break;
		case 12:
			GameManager.Instance.tech12Lvl = 1;
			GameManager.Instance.tech12PaidFor = newTechCost;
			break;
		case 13:
			GameManager.Instance.tech13Lvl = 1;
			GameManager.Instance.tech13PaidFor = newTechCost;
			break;
		case 14:
			GameManager.Instance.tech14Lvl = 1;
			GameManager.Instance.tech14PaidFor = newTechCost;
			break;
		case 15:
			GameManager.Instance.tech15Lvl = 1;
			GameManager.Instance.tech15PaidFor = newTechCost;
			break;
		case 16:
			GameManager.Instance.tech16Lvl = 1;
			GameManager.Instance.tech16PaidFor = newTechCost;
			break;
		case 17:
			GameManager.Instance.tech17Lvl = 1;
			GameManager.Instance.tech17PaidFor = newTechCost;
			break;
		case 18:
			GameManager.Instance.tech18Lvl = 1;
			GameManager.Instance.tech18PaidFor = newTechCost;
			break;
		case 19:
			GameManager.Instance.tech19Lvl = 1;
			GameManager.Instance.tech19PaidFor = newTechCost;
			break;
		case 20:
			GameManager.Instance.tech20Lvl = 1;
			GameManager.Instance.tech20PaidFor = newTechCost;
			break;
		case 21:
			GameManager.Instance.tech21Lvl = 1;
			GameManager.Instance.tech21PaidFor = newTechCost;
			break;
		case 22:
			GameManager.Instance.tech22Lvl = 1;
			GameManager.Instance.tech22PaidFor = newTechCost;
			break;
		case 23:
			GameManager.Instance.tech23Lvl = 1;
			GameManager.Instance.tech23PaidFor = newTechCost;
			break;
		case 24:
			GameManager.Instance.tech24Lvl = 1;
			GameManager.Instance.tech24PaidFor = newTechCost;
			break;
		case 25:
			GameManager.Instance.tech25Lvl = 1;
			GameManager.Instance.tech25PaidFor = newTechCost;
			break;
		case 26:
			GameManager.Instance.tech26Lvl = 1;
			GameManager.Instance.tech26PaidFor = newTechCost;
			break;
		case 27:
			GameManager.Instance.tech27Lvl = 1;
			GameManager.Instance.tech27PaidFor = newTechCost;
			break;
		case 28:
			GameManager.Instance.tech28Lvl = 1;
			GameManager.Instance.tech28PaidFor = newTechCost;
			break;
		case 29:
			GameManager.Instance.tech29Lvl = 1;
			GameManager.Instance.tech29PaidFor = newTechCost;
			break;
		case 30:
			GameManager.Instance.tech30Lvl = 1;
			GameManager.Instance.tech30PaidFor = newTechCost;
			break;
		default:
			break;
		}




		// Called after the GameManager level is written, so the cell reflects the new unlock
		// before the popup reads its text.
		randTech.updateCell();

		UIManager.Instance.blackbg.SetActive(true);
		newTechPanelTitle.text = randTech.titleText.text;
		newTechPanelIcon.sprite = randTech.icon.sprite;
		if (randTech.techId != 30) {
			newTechPanelDesc1.text = randTech.stat1Text.text;
		} else {
			// Tech 30's popup uses fixed text in place of its stat1 line, as the side panel does.
			newTechPanelDesc1.text = "+DPS/HP based on hero tier";
		}
	
		newTechPanelDesc2.text = randTech.stat2Text.text;
		newTechPanel.SetActive(true);

		// deduct amt
		GameManager.Instance.bpAmt -= newTechCost;

		// update table
		updateTable ();

		// By this point the balance was charged with newTechCost before updateTable recomputed it
		// for the next unlock. Swapping those two steps would charge the next, higher price.
		// Saving comes last, so the level, paid amount and balance are all stored together.
		DataManager.Instance.saveData(false);
	}




	/// <summary>
	/// Polls every frame. It redraws only when bpAmt differs from the snapshot taken at the last
	/// updateTable, which covers balance changes made by other scripts.
	/// </summary>
	void Update () {
		if (savedBps != GameManager.Instance.bpAmt) {
			updateTable();
		}
	}
}
