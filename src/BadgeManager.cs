/*
 * Runs a badge screen where the player spends meds to unlock a random locked badge, raise a
 * badge's level, or sell it back for half of what was paid. Badge levels and paid amounts live in
 * per-badge fields on GameManager, reached through a badgeId switch. Each BadgeCell in
 * listTechCells is asked to refresh itself, and updateTable then lays out the list and the side
 * panel from the cells' levels. Button clicks change GameManager's meds and badge fields and then
 * redraw. Update also redraws whenever the med total differs from the one seen at the last redraw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

public class BadgeManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the latest instance, so other scripts reach this screen without a reference.
	/// </summary>
	public static BadgeManager Instance;

	public GameObject noTechsText;
	public GameObject notSelectedText;
	public GameObject tableContent;
	/// <summary>
	/// Cell shown in the detail panel; null means nothing is selected, and updateSelectedPanel,
	/// clickedSelectedUpgradeButton and clickedSellBadgeButton must only run while it is set.
	/// </summary>
	public BadgeCell selectedTech;
	public GameObject selectedCellBg;
	public List<GameObject> listTechCells;
	public Text numTechText;
	public GameObject newTechButton;
	public Text newTechButtonTitle;
	public Text newTechButtonCost;
	/// <summary>
	/// Cost of the next unlock, recomputed by every updateTable as 2 plus 2 per opened badge;
	/// clickedPurchaseButton charges and records it.
	/// </summary>
	private int newTechCost;
	/// <summary>
	/// Med total seen at the last updateTable, compared each frame in Update to spot spending or
	/// income made elsewhere.
	/// </summary>
	private int savedMeds;

	public Image selIcon;
	public Text selTitle;
	public Text selLevel;
	public Text selDesc;
	public Text selStat;
	public Text selUpgStat;
	public GameObject selUpgButton;
	public Text selUpgButtonTitle;
	public Text selUpgButtonCost;
	public Text selSellButtonCost;

	public GameObject newTechPanel;
	public Text newTechPanelTitle;
	public Image newTechPanelIcon;
	public Text newTechPanelDesc;


	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		updateTable();
	}

	/// <summary>
	/// OnEnable runs before Start on the first activation, so the table is built twice then; after
	/// that, each reopening of the screen rebuilds it.
	/// </summary>
	void OnEnable()
	{
		updateTable();
	}

	/// <summary>
	/// Rebuilds the whole screen: refreshes every cell, prices the next unlock, stacks opened
	/// badges in a scrolling column and fills or hides the detail panel.
	/// </summary>
	public void updateTable()
	{
		// Each cell is refreshed before the passes below read its currLevel.
		for (int i = 0; i < listTechCells.Count; i++)
		{
			GameObject thisCellGO = listTechCells[i];
			BadgeCell thisCell = thisCellGO.GetComponent<BadgeCell>();

			thisCell.updateCell();
		}


		int numOpened = 0;
		// Example: with 3 badges opened the loop raises the cost from 2 to 8.
		newTechCost = 2;
		for (int i = 0; i < listTechCells.Count; i++)
		{
			GameObject thisCellGO = listTechCells[i];
			BadgeCell thisCell = thisCellGO.GetComponent<BadgeCell>();

			if (thisCell.currLevel > 0)
			{
				numOpened++;
				newTechCost += 2;
			}
		}

		numTechText.text = numOpened + " / " + listTechCells.Count;

		if (numOpened == 0)
		{
			noTechsText.SetActive(true);
		}
		else
		{
			noTechsText.SetActive(false);
		}

		// While any badge is still locked, the unlock button is green and clickable only if meds
		// cover the cost; once all are opened it is greyed out as Max Badges.
		if (numOpened < listTechCells.Count)
		{
			if (GameManager.Instance.medAmt >= newTechCost)
			{
				UIManager.Instance.changeButtonColorV2(newTechButton, "green", false);
				newTechButton.GetComponent<Button>().enabled = true;
			}
			else
			{
				UIManager.Instance.changeButtonColorV2(newTechButton, "grey", false);
				newTechButton.GetComponent<Button>().enabled = false;
			}
			newTechButtonTitle.text = "Unlock";
			newTechButtonCost.text = UIManager.Instance.convertNumberFormat(newTechCost.ToString("0"));
		}
		else
		{
			newTechButtonTitle.text = "Max Badges";
			newTechButtonCost.text = "N/A";
			UIManager.Instance.changeButtonColorV2(newTechButton, "grey", false);
			newTechButton.GetComponent<Button>().enabled = false;
		}

		// Stored so Update will not call this again until the med total changes.
		savedMeds = GameManager.Instance.medAmt;
		// Rows start at -105 and each shown row moves the next one 100 lower; the first pass
		// places opened badges below max level and the second pass places maxed ones, so maxed
		// badges sink to the bottom. Example: two unmaxed and one maxed badge land at -105, -205
		// and -305, leaving yVal at -405.
		float yVal = -140f + 35f;

		for (int i = 0; i < listTechCells.Count; i++)
		{
			GameObject thisCellGO = listTechCells[i];
			BadgeCell thisCell = thisCellGO.GetComponent<BadgeCell>();

			if (thisCell.currLevel > 0)
			{
				if (thisCell.currLevel < thisCell.maxLevel)
				{
					RectTransform thisCellRect = thisCellGO.GetComponent<RectTransform>();
					thisCellRect.anchoredPosition = new Vector2(thisCellRect.anchoredPosition.x, yVal);

					thisCellGO.SetActive(true);

					yVal -= 100;

					if (thisCell == selectedTech)
					{
						RectTransform cellBgRect = selectedCellBg.GetComponent<RectTransform>();
						// The highlight sits 2 units above the selected row, so it follows that
						// row wherever the passes place it.
						cellBgRect.anchoredPosition = new Vector2(cellBgRect.anchoredPosition.x, thisCellRect.anchoredPosition.y + 2f);
						selectedCellBg.SetActive(true);
					}
				}
			}
			else
			{
				// Locked badges are hidden and take no row.
				thisCellGO.SetActive(false);
			}
		}

		for (int i = 0; i < listTechCells.Count; i++)
		{
			GameObject thisCellGO = listTechCells[i];
			BadgeCell thisCell = thisCellGO.GetComponent<BadgeCell>();

			if (thisCell.currLevel > 0)
			{
				if (thisCell.currLevel >= thisCell.maxLevel)
				{
					RectTransform thisCellRect = thisCellGO.GetComponent<RectTransform>();
					thisCellRect.anchoredPosition = new Vector2(thisCellRect.anchoredPosition.x, yVal);

					thisCellGO.SetActive(true);

					yVal -= 100;

					if (thisCell == selectedTech)
					{
						RectTransform cellBgRect = selectedCellBg.GetComponent<RectTransform>();
						cellBgRect.anchoredPosition = new Vector2(cellBgRect.anchoredPosition.x, thisCellRect.anchoredPosition.y + 2f);
						selectedCellBg.SetActive(true);
					}
				}
			}
			else
			{
				thisCellGO.SetActive(false);
			}
		}

		RectTransform tableContRect = tableContent.GetComponent<RectTransform>();
		// The content height becomes -yVal, 405 in the example above, so the scroll area covers
		// every placed row plus the top offset.
		tableContRect.sizeDelta = new Vector2(tableContRect.sizeDelta.x, yVal * -1f);


		// With no selection the highlight is hidden even if a row placed it earlier; otherwise the
		// detail panel is refilled.
		if (selectedTech == null)
		{
			selectedCellBg.SetActive(false);
			notSelectedText.SetActive(true);
		}
		else
		{
			selectedCellBg.SetActive(true);
			notSelectedText.SetActive(false);

			updateSelectedPanel();
		}

	}


	public void clickedSelectedUpgradeButton()
	{
		clickedUpgradeButton(selectedTech);
	}

	/// <summary>
	/// Charges lvlUpCost without checking funds, so it relies on the upgrade button being enabled
	/// only when meds cover the cost and the badge is below max level.
	/// </summary>
	public void clickedUpgradeButton(BadgeCell thisCell)
	{
		GameManager.Instance.medAmt -= thisCell.lvlUpCost;

		// badgeId picks the matching GameManager level field; ids outside 1 to 23 leave every
		// level unchanged.
		switch (thisCell.badgeId)
		{
		case 1:
			GameManager.Instance.badge1Lvl++;
			break;
		case 2:
			GameManager.Instance.badge2Lvl++;
			break;
		case 3:
			GameManager.Instance.badge3Lvl++;
			break;
		case 4:
			GameManager.Instance.badge4Lvl++;
			break;
		case 5:
			GameManager.Instance.badge5Lvl++;
			break;
		case 6:
			GameManager.Instance.badge6Lvl++;
			break;
		case 7:
			GameManager.Instance.badge7Lvl++;
			break;
		case 8:
			GameManager.Instance.badge8Lvl++;
			break;
		case 9:
			GameManager.Instance.badge9Lvl++;
			break;
		case 10:
			GameManager.Instance.badge10Lvl++;
			break;
		case 11:
			GameManager.Instance.badge11Lvl++;
			break;
		case 12:
			GameManager.Instance.badge12Lvl++;
			break;
		case 13:
			GameManager.Instance.badge13Lvl++;
			break;
		case 14:
			GameManager.Instance.badge14Lvl++;
			break;
		case 15:
			GameManager.Instance.badge15Lvl++;
			break;
		case 16:
			GameManager.Instance.badge16Lvl++;
			break;
		case 17:
			GameManager.Instance.badge17Lvl++;
			break;
		case 18:
			GameManager.Instance.badge18Lvl++;
			break;
		case 19:
			GameManager.Instance.badge19Lvl++;
			break;
		case 20:
			GameManager.Instance.badge20Lvl++;
			break;
		case 21:
			GameManager.Instance.badge21Lvl++;
			break;
		case 22:
			GameManager.Instance.badge22Lvl++;
			break;
		case 23:
			GameManager.Instance.badge23Lvl++;
			break;
		default:
			break;
		}

		// The table itself is not rebuilt here; when lvlUpCost is nonzero, the lower med total
		// makes Update call updateTable on the next frame.
		thisCell.updateCell();

		if (selectedTech != null)
		{
			updateSelectedPanel();
		}
	}

	/// <summary>
	/// Mirrors the selected cell's icon and texts and adds a fixed upgrade-effect label chosen by
	/// badgeId; ids outside 1 to 23 leave the previous label in place. It reads selectedTech
	/// without a null check.
	/// </summary>
	public void updateSelectedPanel()
	{
		selIcon.sprite = selectedTech.icon.sprite;
		selTitle.text = selectedTech.titleText.text;
		selLevel.text = "Lvl " + selectedTech.currLevel;
		selDesc.text = selectedTech.descText.text;
		selStat.text = selectedTech.statText.text;

		switch (selectedTech.badgeId)
		{
		case 1:
			selUpgStat.text = "+250% DPS/HP";
			break;
		case 2:
			selUpgStat.text = "+2% scraps";
			break;
		case 3:
			selUpgStat.text = "+50% blueprints";
			break;
		case 4:
			selUpgStat.text = "+25% skillpoints";
			break;
		case 5:
			selUpgStat.text = "+1 commander exp";
			break;
		case 6:
			selUpgStat.text = "+25% commander bonus";
			break;
		case 7:
			selUpgStat.text = "+250% gold drop";
			break;
		case 8:
			selUpgStat.text = "+2% rarer equip chance";
			break;
		case 9:
			selUpgStat.text = "-3% damage taken";
			break;
		case 10:
			selUpgStat.text = "+2% block chance";
			break;
		case 11:
			selUpgStat.text = "+2 equip power";
			break;
		case 12:
			selUpgStat.text = "-3% tech upgrade cost";
			break;
		case 13:
			selUpgStat.text = "+3% skill duration";
			break;
		case 14:
			selUpgStat.text = "+1 kill exp";
			break;
		case 15:
			selUpgStat.text = "+2% stack of pages chance";
			break;
		case 16:
			selUpgStat.text = "+2% attack speed";
			break;
		case 17:
			selUpgStat.text = "+2% movement speed";
			break;
		case 18:
			selUpgStat.text = "+1 daily mission gems";
			break;
		case 19:
			selUpgStat.text = "+1 max equip tier";
			break;
		case 20:
			selUpgStat.text = "+10% weapon/shield boost";
			break;
		case 21:
			selUpgStat.text = "-3% minigame required wave";
			break;
		case 22:
			selUpgStat.text = "+10% minigame rewards";
			break;
		case 23:
			selUpgStat.text = "+1 pages in stack of pages";
			break;
		default:
			break;
		}

		// Same gating as the unlock button: green and clickable only below max level and with
		// enough meds.
		if (selectedTech.currLevel < selectedTech.maxLevel)
		{
			if (GameManager.Instance.medAmt >= selectedTech.lvlUpCost)
			{
				UIManager.Instance.changeButtonColorV2(selUpgButton, "green", false);
				selUpgButton.GetComponent<Button>().enabled = true;
			}
			else
			{
				UIManager.Instance.changeButtonColorV2(selUpgButton, "grey", false);
				selUpgButton.GetComponent<Button>().enabled = false;
			}
			selUpgButtonTitle.text = "Lvl +1";
			selUpgButtonCost.text = UIManager.Instance.convertNumberFormat(selectedTech.lvlUpCost.ToString("n0"));
		}
		else
		{
			UIManager.Instance.changeButtonColorV2(selUpgButton, "grey", false);
			selUpgButton.GetComponent<Button>().enabled = false;
			selUpgButtonTitle.text = "Max Level";
			selUpgButtonCost.text = "N/A";
		}


		// Shows the same paidForAmt / 2 that clickedSellBadgeButton credits, so the label matches
		// the refund; because that result is added to the integer med total, the division is
		// integer division, so 7 paid shows +3.
		double refundVal = selectedTech.paidForAmt / 2;
		selSellButtonCost.text = "+" + UIManager.Instance.convertNumberFormat(refundVal.ToString("0"));
	}

	/// <summary>
	/// Needs a selected badge; it lowers achievement 23's counter that clickedPurchaseButton
	/// raises, then resets that badge to level 0 with nothing paid.
	/// </summary>
	public void clickedSellBadgeButton()
	{
		// The refund is read before the switch below zeroes the badge's paid amount.
		GameManager.Instance.medAmt += (selectedTech.paidForAmt / 2);

		AchievementManager.Instance.listAch[23].currAmt--;
		AchievementManager.Instance.checkIfAchComplete(23);

		switch (selectedTech.badgeId)
		{
		case 1:
			GameManager.Instance.badge1Lvl = 0;
			GameManager.Instance.badge1PaidFor = 0;
			break;
		case 2:
			GameManager.Instance.badge2Lvl = 0;
			GameManager.Instance.badge2PaidFor = 0;
			break;
		case 3:
			GameManager.Instance.badge3Lvl = 0;
			GameManager.Instance.badge3PaidFor = 0;
			break;
		case 4:
			GameManager.Instance.badge4Lvl = 0;
			GameManager.Instance.badge4PaidFor = 0;
			break;
		case 5:
			GameManager.Instance.badge5Lvl = 0;
			GameManager.Instance.badge5PaidFor = 0;
			break;
		case 6:
			GameManager.Instance.badge6Lvl = 0;
			GameManager.Instance.badge6PaidFor = 0;
			break;
		case 7:
			GameManager.Instance.badge7Lvl = 0;
			GameManager.Instance.badge7PaidFor = 0;
			break;
		case 8:
			GameManager.Instance.badge8Lvl = 0;
			GameManager.Instance.badge8PaidFor = 0;
			break;
		case 9:
			GameManager.Instance.badge9Lvl = 0;
			GameManager.Instance.badge9PaidFor = 0;
			break;
		case 10:
			GameManager.Instance.badge10Lvl = 0;
			GameManager.Instance.badge10PaidFor = 0;
			break;
		case 11:
			GameManager.Instance.badge11Lvl = 0;
			GameManager.Instance.badge11PaidFor = 0;
			break;
		case 12:
			GameManager.Instance.badge12Lvl = 0;
			GameManager.Instance.badge12PaidFor = 0;
			break;
		case 13:
			GameManager.Instance.badge13Lvl = 0;
			GameManager.Instance.badge13PaidFor = 0;
			break;
		case 14:
			GameManager.Instance.badge14Lvl = 0;
			GameManager.Instance.badge14PaidFor = 0;
			break;
		case 15:
			GameManager.Instance.badge15Lvl = 0;
			GameManager.Instance.badge15PaidFor = 0;
			break;
		case 16:
			GameManager.Instance.badge16Lvl = 0;
			GameManager.Instance.badge16PaidFor = 0;
			break;
		case 17:
			GameManager.Instance.badge17Lvl = 0;
			GameManager.Instance.badge17PaidFor = 0;
			break;
		case 18:
			GameManager.Instance.badge18Lvl = 0;
			GameManager.Instance.badge18PaidFor = 0;
			break;
		case 19:
			GameManager.Instance.badge19Lvl = 0;
			GameManager.Instance.badge19PaidFor = 0;
			break;
		case 20:
			GameManager.Instance.badge20Lvl = 0;
			GameManager.Instance.badge20PaidFor = 0;
			break;
		case 21:
			GameManager.Instance.badge21Lvl = 0;
			GameManager.Instance.badge21PaidFor = 0;
			break;
		case 22:
			GameManager.Instance.badge22Lvl = 0;
			GameManager.Instance.badge22PaidFor = 0;
			break;
		case 23:
			GameManager.Instance.badge23Lvl = 0;
			GameManager.Instance.badge23PaidFor = 0;
			break;
		default:
			break;
		}

		// Clearing the selection before updateTable hides the highlight and the detail panel, and
		// the now-locked badge loses its row.
		selectedTech = null;

		updateTable();
	}




	/// <summary>
	/// Unlocks one locked badge at random for the current newTechCost, shows it in a popup over a
	/// dark backdrop, charges the cost, redraws and saves.
	/// </summary>
	public void clickedPurchaseButton()
	{
		SoundManager.Instance.playReward();

		AchievementManager.Instance.listAch[23].currAmt++;
		AchievementManager.Instance.checkIfAchComplete(23);


		List<BadgeCell> listLockedCells = new List<BadgeCell>();
		for (int i = 0; i < listTechCells.Count; i++)
		{
			GameObject thisCellGO = listTechCells[i];
			BadgeCell thisCell = thisCellGO.GetComponent<BadgeCell>();

			if (thisCell.currLevel == 0)
			{
				listLockedCells.Add(thisCell);
			}
		}

		// Random.Range with int bounds excludes the upper one, so every locked badge is equally
		// likely; an empty list would leave no badge to pick, so this relies on the unlock button
		// being disabled once all badges are opened.
		int randIndex = UnityEngine.Random.Range(0, listLockedCells.Count);
		BadgeCell newOpenCell = listLockedCells[randIndex];

		switch (newOpenCell.badgeId)
		{
		case 1:
			GameManager.Instance.badge1Lvl = 1;
			// Records the price paid so a later sale refunds half of it.
			GameManager.Instance.badge1PaidFor = newTechCost;
			break;
		case 2:
			GameManager.Instance.badge2Lvl = 1;
			GameManager.Instance.badge2PaidFor = newTechCost;
			break;
		case 3:
			GameManager.Instance.badge3Lvl = 1;
			GameManager.Instance.badge3PaidFor = newTechCost;
			break;
		case 4:
			GameManager.Instance.badge4Lvl = 1;
			GameManager.Instance.badge4PaidFor = newTechCost;
			break;
		case 5:
			GameManager.Instance.badge5Lvl = 1;
			GameManager.Instance.badge5PaidFor = newTechCost;
			break;
		case 6:
			GameManager.Instance.badge6Lvl = 1;
			GameManager.Instance.badge6PaidFor = newTechCost;
			break;
		case 7:
			GameManager.Instance.badge7Lvl = 1;
			GameManager.Instance.badge7PaidFor = newTechCost;
			break;
		case 8:
			GameManager.Instance.badge8Lvl = 1;
			GameManager.Instance.badge8PaidFor = newTechCost;
			break;
		case 9:
			GameManager.Instance.badge9Lvl = 1;
			GameManager.Instance.badge9PaidFor = newTechCost;
			break;
		case 10:
			GameManager.Instance.badge10Lvl = 1;
			GameManager.Instance.badge10PaidFor = newTechCost;
			break;
		case 11:
			GameManager.Instance.badge11Lvl = 1;
			GameManager.Instance.badge11PaidFor = newTechCost;
			break;
		case 12:
			GameManager.Instance.badge12Lvl = 1;
			GameManager.Instance.badge12PaidFor = newTechCost;
			break;
		case 13:
			GameManager.Instance.badge13Lvl = 1;
			GameManager.Instance.badge13PaidFor = newTechCost;
			break;
		case 14:
			GameManager.Instance.badge14Lvl = 1;
			GameManager.Instance.badge14PaidFor = newTechCost;
			break;
		case 15:
			GameManager.Instance.badge15Lvl = 1;
			GameManager.Instance.badge15PaidFor = newTechCost;
			break;
		case 16:
			GameManager.Instance.badge16Lvl = 1;
			GameManager.Instance.badge16PaidFor = newTechCost;
			break;
		case 17:
			GameManager.Instance.badge17Lvl = 1;
			GameManager.Instance.badge17PaidFor = newTechCost;
			break;
		case 18:
			GameManager.Instance.badge18Lvl = 1;
			GameManager.Instance.badge18PaidFor = newTechCost;
			break;
		case 19:
			GameManager.Instance.badge19Lvl = 1;
			GameManager.Instance.badge19PaidFor = newTechCost;
			break;
		case 20:
			GameManager.Instance.badge20Lvl = 1;
			GameManager.Instance.badge20PaidFor = newTechCost;
			break;
		case 21:
			GameManager.Instance.badge21Lvl = 1;
			GameManager.Instance.badge21PaidFor = newTechCost;
			break;
		case 22:
			GameManager.Instance.badge22Lvl = 1;
			GameManager.Instance.badge22PaidFor = newTechCost;
			break;
		case 23:
			GameManager.Instance.badge23Lvl = 1;
			GameManager.Instance.badge23PaidFor = newTechCost;
			break;
		default:
			break;
		}

		newOpenCell.updateCell();

		UIManager.Instance.blackbg.SetActive(true);
		newTechPanelTitle.text = newOpenCell.titleText.text;
		newTechPanelIcon.sprite = newOpenCell.icon.sprite;
		newTechPanelDesc.text = newOpenCell.descText.text;
		newTechPanel.SetActive(true);


		// Charging and recording newTechCost must happen before updateTable, which recomputes it 2
		// higher for the badge just opened.
		GameManager.Instance.medAmt -= newTechCost;

		updateTable();
		DataManager.Instance.saveData(false);
	}

	/// <summary>
	/// Polls the med total each frame so income or spending from other scripts redraws the screen;
	/// updateTable resets savedMeds, so each change triggers one redraw.
	/// </summary>
	void Update()
	{
		if (savedMeds != GameManager.Instance.medAmt)
		{
			updateTable();
		}
	}
}
