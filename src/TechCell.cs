/*
 * Shows one entry of a tech upgrade table: its level, the two stat bonuses earned so far, and the
 * cost and state of its upgrade button. updateCell rebuilds all of this from GameManager each time
 * it runs, which is on Start, on each enable and whenever another class calls it. It first uses
 * initStats to copy this tech's level and paid amount, chosen by techId. Clicking the cell toggles
 * it as TechManager's selection and then asks TechManager to redraw the table.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TechCell : MonoBehaviour
{
	[Header("Manually Set Attributes")]
	public int techId;
	public int maxLevel;
	public double initialCost;
	public float costMult;
	public string stat1PlusMinus;
	public float stat1Amt;
	public string stat1Desc;
	public int stat2Amt;
	public string stat2Desc;


	[Header("Automatically Set Attributes")]
	public Text titleText;
	public Image icon;
	public Text levelText;

	public Text stat1Text;
	public Text stat2Text;

	public GameObject upgButton;
	public Text upgButtonTitle, upgCostText;

	/// <summary>
	/// actualCost is recomputed only below maxLevel; at max level it keeps the last value set.
	/// </summary>
	public double actualCost = 0;
	public int currLevel = 0;
	public double paidForAmt = 0;

	void Start()
	{
		updateCell();
	}

	void OnEnable()
	{
		updateCell();
	}

	public void clickedThis()
	{
		// Clicking the already selected cell clears the selection instead of selecting it again.
		if (TechManager.Instance.selectedTech != this)
        {
        	TechManager.Instance.selectedTech = this;
        }
        else
        {
        	TechManager.Instance.selectedTech = null;
        }

        TechManager.Instance.updateTable();
	}

	public void updateCell()
	{
		initStats();

		levelText.text = "Level " + currLevel;
		icon.sprite = TechManager.Instance.listTechSprites[techId-1];

		{
			// When stat1Amt has no fractional part, the total shows with no decimals and with
			// group separators; otherwise it shows two decimals. At level 3, an amount of 0.5
			// shows 1.50 and an amount of 5 shows 15.
			float stat1Total = stat1Amt * currLevel;
			string displayStr = stat1Total.ToString("f2");
			if (stat1Amt % 1 == 0) {
				displayStr = stat1Total.ToString("n0");
			}
			if (techId != 30) {
				stat1Text.text = stat1PlusMinus + displayStr + "% " + stat1Desc;
			} else {
				// Tech 30 replaces the configured text with fixed per-level figures: at level 2 it
				// reads t1 +198% and t30 +18%.
				int t1PctBonus = 99 * currLevel;
				int t30PctBonus = 9 * currLevel;
				string t1String = "(t1: +" + t1PctBonus + "%";
				string t30String = "t30: +" + t30PctBonus + "%)";
				stat1Text.text = "+DPS/HP scaled by hero tier\n"+t1String+"  /  "+t30String;
			}
		}

		{
			int stat2Total = 0;
			// The description text decides which tech level adds to the per-level amount: "all
			// heroes DPS" uses tech27Lvl, and any other text uses tech28Lvl. With stat2Amt 2,
			// tech27Lvl 3 and level 4, the total is (2+3)*4 = 20.
			if (stat2Desc == "all heroes DPS") {
				stat2Total = (stat2Amt + GameManager.Instance.tech27Lvl) * currLevel;
			} else {
				stat2Total = (stat2Amt + GameManager.Instance.tech28Lvl) * currLevel;
			}
			stat2Text.text = "+" + stat2Total + "% " + stat2Desc;
		}

		if (currLevel < maxLevel) {
			actualCost = initialCost;
			// The multiplier applies currLevel-1 times, so levels 0 and 1 both cost initialCost.
			// With initialCost 100 and costMult 1.5, level 3 costs 100*1.5*1.5 = 225.
			for (int costCalc = 1; costCalc < currLevel; costCalc++ )
				actualCost *= costMult;

			//subtract cost reduction provided by badge 12
			actualCost *= (1-GameManager.Instance.badge12Lvl*0.03f);

			// Each badge12 level takes 3% off before rounding to a whole number: 225 with
			// badge12Lvl 1 becomes 218.25, then 218.
			actualCost = System.Math.Round(actualCost, 0);

			// The button is enabled exactly when bpAmt covers the rounded cost, so display and
			// affordability use the same figure.
			if (GameManager.Instance.bpAmt >= actualCost) {
				UIManager.Instance.changeButtonColorV2(upgButton, "green", false);
				upgButton.GetComponent<Button>().interactable = true;
			} else {
				UIManager.Instance.changeButtonColorV2(upgButton, "grey", false);
				upgButton.GetComponent<Button>().interactable = false;
			}

			upgButtonTitle.text = "Lvl +1";
			upgCostText.text = UIManager.Instance.convertNumberFormat(actualCost.ToString("0"));
		}
		else {
			// At or above maxLevel the button is greyed and disabled whatever bpAmt is.
			UIManager.Instance.changeButtonColorV2(upgButton, "grey", false);
			upgButton.GetComponent<Button>().interactable = false;

			upgButtonTitle.text = "Max Level";
			upgCostText.text = "N/A";
		}
	}

	public void initStats() {
		// An unmatched techId falls to default and leaves currLevel and paidForAmt at their
		// previous values.
		switch (techId) {
			case 1:
				currLevel = GameManager.Instance.tech1Lvl;
				paidForAmt = GameManager.Instance.tech1PaidFor;
				break;
			case 2:
				currLevel = GameManager.Instance.tech2Lvl;
				paidForAmt = GameManager.Instance.tech2PaidFor;
				break;
			case 3:
				currLevel = GameManager.Instance.tech3Lvl;
				paidForAmt = GameManager.Instance.tech3PaidFor;
				break;
			case 4:
				currLevel = GameManager.Instance.tech4Lvl;
				paidForAmt = GameManager.Instance.tech4PaidFor;
				break;
			case 5:
				currLevel = GameManager.Instance.tech5Lvl;
				paidForAmt = GameManager.Instance.tech5PaidFor;
				break;
			case 6:
				currLevel = GameManager.Instance.tech6Lvl;
				paidForAmt = GameManager.Instance.tech6PaidFor;
				break;
			case 7:
				currLevel = GameManager.Instance.tech7Lvl;
				paidForAmt = GameManager.Instance.tech7PaidFor;
				break;
			case 8:
				currLevel = GameManager.Instance.tech8Lvl;
				paidForAmt = GameManager.Instance.tech8PaidFor;
				break;
			case 9:
				currLevel = GameManager.Instance.tech9Lvl;
				paidForAmt = GameManager.Instance.tech9PaidFor;
				break;
			case 10:
				currLevel = GameManager.Instance.tech10Lvl;
				paidForAmt = GameManager.Instance.tech10PaidFor;
				break;
			case 11:
				currLevel = GameManager.Instance.tech11Lvl;
				paidForAmt = GameManager.Instance.tech11PaidFor;
				break;
			case 12:
				currLevel = GameManager.Instance.tech12Lvl;
				paidForAmt = GameManager.Instance.tech12PaidFor;
				break;
			case 13:
				currLevel = GameManager.Instance.tech13Lvl;
				paidForAmt = GameManager.Instance.tech13PaidFor;
				break;
			case 14:
				currLevel = GameManager.Instance.tech14Lvl;
				paidForAmt = GameManager.Instance.tech14PaidFor;
				break;
			case 15:
				currLevel = GameManager.Instance.tech15Lvl;
				paidForAmt = GameManager.Instance.tech15PaidFor;
				break;
			case 16:
				currLevel = GameManager.Instance.tech16Lvl;
				paidForAmt = GameManager.Instance.tech16PaidFor;
				break;
			case 17:
				currLevel = GameManager.Instance.tech17Lvl;
				paidForAmt = GameManager.Instance.tech17PaidFor;
				break;
			case 18:
				currLevel = GameManager.Instance.tech18Lvl;
				paidForAmt = GameManager.Instance.tech18PaidFor;
				break;
			case 19:
				currLevel = GameManager.Instance.tech19Lvl;
				paidForAmt = GameManager.Instance.tech19PaidFor;
				break;
			case 20:
				currLevel = GameManager.Instance.tech20Lvl;
				paidForAmt = GameManager.Instance.tech20PaidFor;
				break;
			case 21:
				currLevel = GameManager.Instance.tech21Lvl;
				paidForAmt = GameManager.Instance.tech21PaidFor;
				break;
			case 22:
				currLevel = GameManager.Instance.tech22Lvl;
				paidForAmt = GameManager.Instance.tech22PaidFor;
				break;
			case 23:
				currLevel = GameManager.Instance.tech23Lvl;
				paidForAmt = GameManager.Instance.tech23PaidFor;
				break;
			case 24:
				currLevel = GameManager.Instance.tech24Lvl;
				paidForAmt = GameManager.Instance.tech24PaidFor;
				break;
			case 25:
				currLevel = GameManager.Instance.tech25Lvl;
				paidForAmt = GameManager.Instance.tech25PaidFor;
				break;
			case 26:
				currLevel = GameManager.Instance.tech26Lvl;
				paidForAmt = GameManager.Instance.tech26PaidFor;
				break;
			case 27:
				currLevel = GameManager.Instance.tech27Lvl;
				paidForAmt = GameManager.Instance.tech27PaidFor;
				break;
			case 28:
				currLevel = GameManager.Instance.tech28Lvl;
				paidForAmt = GameManager.Instance.tech28PaidFor;
				break;
			case 29:
				currLevel = GameManager.Instance.tech29Lvl;
				paidForAmt = GameManager.Instance.tech29PaidFor;
				break;
			case 30:
				currLevel = GameManager.Instance.tech30Lvl;
				paidForAmt = GameManager.Instance.tech30PaidFor;
				break;
			default:
				break;
		}
	}

	void Update()
	{
	}
}
