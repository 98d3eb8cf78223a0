/*
 * Fills a Unity UI table of bonus statistics each time its object is enabled, treating the index
 * of each cell object in listStatsCells as a row number. For every row, OnEnable calls a pair of
 * methods per column. An "Amt" method reads current levels or bonuses from the GameManager and
 * AcademiaManager singletons and returns a number, and the matching "String" method turns that
 * number into display text. Multiplier rows hold a factor such as 1.2 for +20%, while additive
 * rows hold a fraction or a plain percentage. getTotalsString then multiplies or adds the six
 * bonus-column numbers, depending on the row. Nothing is cached, so every enable rereads the
 * managers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each cell needs Text components on children 1 through 8; child 0 is never written. Cells must be
/// listed in the row order described below. Cells past index 14 get empty text in all eight
/// columns, because every row method falls through to its default there.
/// </summary>
public class StatsTable : MonoBehaviour {


	// Actual stats list.
	// GOLD mult order
	// Prestige, UFO, Forge, Amulet, Offer, Stage, Combo
	// 3x, Zetta, Inspired, Chest, Taps, Multi
	// DMG mult order
	// Prestige, Forge, Amulet, Haste, Walls, Click, Titans, Bots
	// Crit, Elements, Cannon, Buddy, Burst, BH
	// 3x, Inspired, Survivor

	// Column Order:
	// Base, Comm, Tech, Acad, Skill Tree, Auras, 3x, Totals

	// Row Order:
	// Prestige
	// UFO
	// Forge
	// Amulet
	// Shop
	// Stage
	// Combo
	// 3x
	// Zetta
	// Inspired
	// Chest
	// Taps
	// Multi
	// Crit 
	// Elements
	// Cannon
	// Buddy
	// Burst
	// Black Hole
	// Skill Tree Active
	// Offline
	// Haste
	// Save/Import
	// Share

	public List<GameObject> listStatsCells;



	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// Runs on each enable, so the table shows the managers' state at the moment the panel opens.
	/// Update is empty, so the values don't change while the panel stays open.
	/// </summary>
	void OnEnable() {
		// Set the cells.
		for (int i = 0; i < listStatsCells.Count; i++) {
			float baseAmt = getBaseAmt (i);
			listStatsCells [i].transform.GetChild (1).gameObject.GetComponent<Text> ().text = getBaseString (i);

			// The amounts are passed by value, so the percent conversion each String method does
			// to its own copy never reaches the raw number later given to getTotalsString.
			float commAmt = getCommAmt (i);
			listStatsCells [i].transform.GetChild (2).gameObject.GetComponent<Text> ().text = getCommString (i, commAmt);

			float techAmt = getTechAmt (i);
			listStatsCells [i].transform.GetChild (3).gameObject.GetComponent<Text> ().text = getTechString (i, techAmt);

			float academiaAmt = getAcademiaAmt (i);
			listStatsCells [i].transform.GetChild (4).gameObject.GetComponent<Text> ().text = getAcademiaString (i, academiaAmt);

			float skillTreeAmt = getSkillTreeAmt (i);
			listStatsCells [i].transform.GetChild (5).gameObject.GetComponent<Text> ().text = getSkillTreeString (i, skillTreeAmt);

			float aurasAmt = getAurasAmt (i);
			listStatsCells [i].transform.GetChild (6).gameObject.GetComponent<Text> ().text = getAurasString (i, aurasAmt);

			// This column is a double because the purchase bonuses are multiplied as doubles, and
			// any total that includes it is computed in double as well.
			double x3BoostAmt = get3xBoostAmt (i);
			listStatsCells [i].transform.GetChild (7).gameObject.GetComponent<Text> ().text = get3xBoostString (i, x3BoostAmt);

			// Child 8 gets the combined figure from the six bonus-column amounts computed above in
			// this iteration.
			listStatsCells [i].transform.GetChild (8).gameObject.GetComponent<Text> ().text = getTotalsString (i, baseAmt, commAmt, techAmt, academiaAmt, skillTreeAmt, aurasAmt, x3BoostAmt);
		}
	}

	// Returns the base amount for each row.
	float getBaseAmt(int rowNum) {
		// Row numbers outside 0 to 14 keep this 0. Forge's 2 and Multi's 10 correspond to the
		// "200%" and "1000%" texts in getBaseString.
		float ret = 0;
		if (rowNum == 0) {
			// Prestige
			ret = 1;
		} else if (rowNum == 1) {
			// UFO
			ret = 0;
		} else if (rowNum == 2) {
			// Forge
			ret = 2;
		} else if (rowNum == 3) {
			// Amulet
			ret = 1;
		} else if (rowNum == 4) {
			// Offer
			ret = 1;
		} else if (rowNum == 5) {
			// Stage
			ret = 0;
		} else if (rowNum == 6) {
			// Combo
			ret = 0;
		} else if (rowNum == 7) {
			// 3x
			ret = 0;
		} else if (rowNum == 8) {
			// Zetta
			ret = 0;
		} else if (rowNum == 9) {
			// Inspired
			ret = 0;
		} else if (rowNum == 10) {
			// Chest
			ret = 0;
		} else if (rowNum == 11) {
			// Taps
			ret = 1;
		} else if (rowNum == 12) {
			// Multi
			ret = 10;
		} else if (rowNum == 13) {
			// Crit
			ret = 1;
		} else if (rowNum == 14) {
			// Elements
			ret = 1;
		}


		return ret;
	}

	// Returns the base text for each row.
	string getBaseString(int rowNum) {
		// Rows outside 0 to 14 keep the empty string, so their base cell shows blank.
		string retVal = string.Empty;
		if (rowNum == 0) {
			// Prestige
			retVal = "-";
		} else if (rowNum == 1) {
			// UFO
			retVal = "-";
		} else if (rowNum == 2) {
			// Forge
			retVal = "200%";
		} else if (rowNum == 3) {
			// Amulet
			retVal = "1%";
		} else if (rowNum == 4) {
			// Offer
			retVal = "-";
		} else if (rowNum == 5) {
			// Stage
			retVal = "-";
		} else if (rowNum == 6) {
			// Combo
			retVal = "30s";
		} else if (rowNum == 7) {
			// 3x
			retVal = "60s";
		} else if (rowNum == 8) {
			// Zetta
			retVal = "-";
		} else if (rowNum == 9) {
			// Inspired
			retVal = "-";
		} else if (rowNum == 10) {
			// Chest
			retVal = "0%";
		} else if (rowNum == 11) {
			// Taps
			retVal = "-";
		} else if (rowNum == 12) {
			// Multi
			retVal = "1000%";
		} else if (rowNum == 13) {
			// Crit
			retVal = "1%";
		} else if (rowNum == 14) {
			// Elements
			retVal = "-";
		}
		return retVal;
	}

	/// <summary>
	/// Rows 0, 4 and 11 get a factor of 1 plus commBonus percent, and rows 2, 12 and 14 get a
	/// neutral 1 so they leave the product in getTotalsString unchanged. All other rows get 0.
	/// </summary>
	float getCommAmt(int rowNum) {
		float amt = 0;

		if (rowNum == 0) {
			// commBonus is read as a whole-number percent, so a value of 20 gives 1.2.
			amt = 1 + GameManager.Instance.commBonus * 0.01f;
		} else if (rowNum == 1) {
			amt = 0;
		} else if (rowNum == 2) {
			amt = 1;
		} else if (rowNum == 3) {
			amt = 0;
		} else if (rowNum == 4) {
			// Shop
			amt = 1 + GameManager.Instance.commBonus * 0.01f;
		} else if (rowNum == 5) {
			amt = 0;
		} else if (rowNum == 6) {
			amt = 0;
		} else if (rowNum == 7) {
			amt = 0;
		} else if (rowNum == 8) {
			amt = 0;
		} else if (rowNum == 9) {
			amt = 0;
		} else if (rowNum == 10) {
			amt = 0;
		} else if (rowNum == 11) {
			amt = 1 + GameManager.Instance.commBonus * 0.01f;
		} else if (rowNum == 12) {
			amt = 1;
		} else if (rowNum == 13) {
			amt = 0;
		} else if (rowNum == 14) {
			amt = 1;
		}

		// The badge multiplier is applied after the branch, to every row but the neutral 2, 12 and
		// 14. Rows left at 0 stay 0. For example, commBonus 20 and badge6Lvl 2 give 1.2 × 1.5 = 1.8.
		if (rowNum != 2 && rowNum != 12 && rowNum != 14) {
			amt *= (1 + (GameManager.Instance.badge6Lvl * 0.25f));
		}

		return amt;
	}

	/// <summary>
	/// A factor above 1 is turned into its percent above 1 before the row branch, so 1.8 becomes
	/// 80. After that, any value of 1 or less falls to "+0%", including a bonus under one percent,
	/// such as 1.005 becoming 0.5.
	/// </summary>
	string getCommString(int rowNum, float amt) {
		string retStr = string.Empty;

		// Factors of exactly 1 and the 0 of unsupported rows are left untouched and end in the
		// "+0%" or "-" branches.
		if (amt > 1) {
			amt -= 1;
			amt *= 100;
		}

		if (rowNum == 0) {
			// Prestige
			if (amt > 1) {
				// ToString("0") rounds to a whole number before convertNumberFormat receives the
				// text.
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		} else if (rowNum == 1) {
			// UFO
			retStr = "-";
		} else if (rowNum == 2) {
			// Forge
			retStr = "-";
		} else if (rowNum == 3) {
			// Amulet
			retStr = "-";
		} else if (rowNum == 4) {
			// Offer
			if (amt > 1) {
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		} else if (rowNum == 5) {
			// Stage
			retStr = "-";
		} else if (rowNum == 6) {
			// Combo
			retStr = "-";
		} else if (rowNum == 7) {
			// 3x
			retStr = "-";
		} else if (rowNum == 8) {
			// Zetta
			retStr = "-";
		} else if (rowNum == 9) {
			// Inspired
			retStr = "-";
		} else if (rowNum == 10) {
			// Chest
			retStr = "-";
		} else if (rowNum == 11) {
			// Taps
			if (amt > 1) {
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		} else if (rowNum == 12) {
			// Multi
			retStr = "-";
		} else if (rowNum == 13) {
			// Crit
			retStr = "-";
		} else if (rowNum == 14) {
			// Elements
			retStr = "-";
		}

		return retStr;
	}

	/// <summary>
	/// Rows 0 and 4 are built-up factors starting at 1. Rows 1 and 5 to 9 are fractions, and rows
	/// 3, 10 and 13 are already percent figures. Rows 2, 11, 12 and 14 are simple factors of 1 plus
	/// a per-level rate.
	/// </summary>
	float getTechAmt(int rowNum) {
		float amt = 0;

		if (rowNum == 0) {
			amt = 1;
			// Every per-level rate below is raised by one hundredth per tech27Lvl level, so
			// tech27Lvl 2 turns a 0.05 rate into 0.07.
			float mult = GameManager.Instance.tech27Lvl * 0.01f;
			// tech1Lvl counts twice, once as a flat 0.5 here and once with its rate on the next
			// line. For example, tech1Lvl 2 with all else 0 gives 1 + 1.0 + 0.1 = 2.1, which is
			// shown as +110%.
			amt += GameManager.Instance.tech1Lvl * 0.5f;
			amt += GameManager.Instance.tech1Lvl * (0.05f + mult);
			amt += GameManager.Instance.tech3Lvl * (0.05f + mult);
			amt += GameManager.Instance.tech4Lvl * (0.07f + mult);
			amt += GameManager.Instance.tech5Lvl * (0.07f + mult);
			amt += GameManager.Instance.tech6Lvl * (0.1f + mult);
			amt += GameManager.Instance.tech8Lvl * (0.07f + mult);
			amt += GameManager.Instance.tech10Lvl * (0.07f + mult);
			amt += GameManager.Instance.tech15Lvl * (0.07f + mult);
			amt += GameManager.Instance.tech19Lvl * (0.05f + mult);
			amt += GameManager.Instance.tech21Lvl * (0.1f + mult);
			amt += GameManager.Instance.tech22Lvl * (0.07f + mult);
			amt += GameManager.Instance.tech23Lvl * (0.07f + mult);
			amt += GameManager.Instance.tech25Lvl * (0.1f + mult);
			// tech27Lvl also earns a rate that includes its own mult, so it grows faster than
			// linearly: level 2 adds 2 × (0.05 + 0.02) = 0.14.
			amt += GameManager.Instance.tech27Lvl * (0.05f + mult);
			amt += GameManager.Instance.tech30Lvl * (0.1f + mult);
			// tech30Lvl counts twice, once with its rate above and once with this flat 1.05 per
			// level.
			amt += GameManager.Instance.tech30Lvl * 1.05f;
		} else if (rowNum == 1) {
			// A fraction, so tech8Lvl 4 gives 0.02, which the string and total show as 2%.
			amt = GameManager.Instance.tech8Lvl * 0.005f;
		} else if (rowNum == 2) {
			amt = 1 + (GameManager.Instance.tech3Lvl * 0.1f);
		} else if (rowNum == 3) {
			// Already a percent figure and never scaled by 100, so tech4Lvl 3 gives 1.5, shown as
			// "+1.5%".
			amt = GameManager.Instance.tech4Lvl * 0.5f;
		} else if (rowNum == 4) {
			amt = 1;
			// tech28Lvl plays the same role for row 4 that tech27Lvl plays for row 0, adding one
			// hundredth per level to each rate.
			float mult = GameManager.Instance.tech28Lvl * 0.01f;
			amt += GameManager.Instance.tech2Lvl * 0.5f;
			amt += GameManager.Instance.tech2Lvl * (0.05f + mult);
			amt += GameManager.Instance.tech7Lvl * (0.1f + mult);
			amt += GameManager.Instance.tech9Lvl * (0.15f + mult);
			amt += GameManager.Instance.tech11Lvl * (0.05f + mult);
			amt += GameManager.Instance.tech12Lvl * (0.07f + mult);
			amt += GameManager.Instance.tech13Lvl * (0.07f + mult);
			amt += GameManager.Instance.tech14Lvl * (0.07f + mult);
			amt += GameManager.Instance.tech16Lvl * (0.05f + mult);
			amt += GameManager.Instance.tech17Lvl * (0.05f + mult);
			amt += GameManager.Instance.tech18Lvl * (0.07f + mult);
			amt += GameManager.Instance.tech20Lvl * (0.07f + mult);
			amt += GameManager.Instance.tech24Lvl * (0.07f + mult);
			amt += GameManager.Instance.tech26Lvl * (0.1f + mult);
			amt += GameManager.Instance.tech28Lvl * (0.05f + mult);
			amt += GameManager.Instance.tech29Lvl * (0.1f + mult);
			amt += GameManager.Instance.tech30Lvl * 1.05f;
		} else if (rowNum == 5) {
			// Rows 5 to 9 are fractions at one percent per level, each taken from a different tech
			// level. Rows 7 and 8 are displayed with a minus sign.
			amt = GameManager.Instance.tech11Lvl * 0.01f;
		} else if (rowNum == 6) {
			amt = GameManager.Instance.tech13Lvl * 0.01f;
		} else if (rowNum == 7) {
			amt = GameManager.Instance.tech12Lvl * 0.01f;
		} else if (rowNum == 8) {
			amt = GameManager.Instance.tech14Lvl * 0.01f;
		} else if (rowNum == 9) {
			amt = GameManager.Instance.tech10Lvl * 0.01f;
		} else if (rowNum == 10) {
			// The raw level is used as a percent figure, so tech9Lvl 4 shows "+4%" with no
			// scaling.
			amt = GameManager.Instance.tech9Lvl;
		} else if (rowNum == 11) {
			// A factor with 25% per level, so tech16Lvl 2 gives 1.5, shown as +50%.
			amt = 1 + (GameManager.Instance.tech16Lvl * 0.25f);
		} else if (rowNum == 12) {
			amt = 1 + (GameManager.Instance.tech17Lvl * 0.1f);
		} else if (rowNum == 13) {
			// A percent figure at half a percent per level, shown with one decimal.
			amt = GameManager.Instance.tech18Lvl * 0.5f;
		} else if (rowNum == 14) {
			amt = 1 + (GameManager.Instance.tech15Lvl * 0.05f);
		}

		return amt;
	}

	/// <summary>
	/// Unlike the other String methods, the factor rows test amt &gt; 1 before converting, inside
	/// each branch. The fraction rows are multiplied by 100 and printed without
	/// convertNumberFormat.
	/// </summary>
	string getTechString(int rowNum, float amt) {
		string retStr = string.Empty;

		if (rowNum == 0) {
			if (amt > 1) {
				amt -= 1;
				amt *= 100;
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		} else if (rowNum == 1) {
			// UFO
			amt *= 100;
			// There is no amt > 1 test here, so a level of 0 prints "+0%" through the same path.
			retStr = "+" + amt.ToString ("0") + "%";
		} else if (rowNum == 2) {
			if (amt > 1) {
				amt -= 1;
				amt *= 100;
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		} else if (rowNum == 3) {
			// Printed with one decimal and no scaling, because getTechAmt already returns a
			// percent figure for this row.
			retStr = "+" + amt.ToString ("f1") + "%";
		} else if (rowNum == 4) {
			// Shop
			if (amt > 1) {
				amt -= 1;
				amt *= 100;
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		} else if (rowNum == 5) {
			amt *= 100;
			retStr = "+" + amt.ToString ("0") + "%";
		} else if (rowNum == 6) {
			amt *= 100;
			retStr = "+" + amt.ToString ("0") + "%";
		} else if (rowNum == 7) {
			amt *= 100;
			// Rows 7 and 8 show their percent as a reduction, with a minus sign instead of a plus.
			retStr = "-" + amt.ToString ("0") + "%";
		} else if (rowNum == 8) {
			amt *= 100;
			retStr = "-" + amt.ToString ("0") + "%";
		} else if (rowNum == 9) {
			amt *= 100;
			// Scaled by 100 and then given one decimal, so tech10Lvl 3 gives 0.03, which becomes
			// "+3.0%".
			retStr = "+" + amt.ToString ("f1") + "%";
		} else if (rowNum == 10) {
			// The raw level is printed as the percent.
			retStr = "+" + amt.ToString ("0") + "%";
		} else if (rowNum == 11) {
			if (amt > 1) {
				amt -= 1;
				amt *= 100;
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		} else if (rowNum == 12) {
			if (amt > 1) {
				amt -= 1;
				amt *= 100;
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		} else if (rowNum == 13) {

			// Crit
			retStr = "+" + amt.ToString ("f1") + "%";
		} else if (rowNum == 14) {
			// Elements
			if (amt > 1) {
				amt -= 1;
				amt *= 100;
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		}

		return retStr;
	}

	/// <summary>
	/// totalBonus is read as a percent. Rows map to listAcademia indices 0→0, 2→2, 4→1, 11→3, 12→4
	/// and 14→5, so the list needs at least six entries. For example, a totalBonus of 35 gives
	/// 1.35.
	/// </summary>
	float getAcademiaAmt(int rowNum) {
		float amt = 0;

		if (rowNum == 0) {
			amt = 1 + (AcademiaManager.Instance.listAcademia [0].totalBonus * 0.01f);
		} else if (rowNum == 1) {
			amt = 0;
		} else if (rowNum == 2) {
			amt = 1 + (AcademiaManager.Instance.listAcademia [2].totalBonus * 0.01f);
		} else if (rowNum == 3) {
			amt = 0;
		} else if (rowNum == 4) {
			amt = 1 + (AcademiaManager.Instance.listAcademia [1].totalBonus * 0.01f);
		} else if (rowNum == 5) {
			amt = 0;
		} else if (rowNum == 6) {
			amt = 0;
		} else if (rowNum == 7) {
			amt = 0;
		} else if (rowNum == 8) {
			amt = 0;
		} else if (rowNum == 9) {
			amt = 0;
		} else if (rowNum == 10) {
			amt = 0;
		} else if (rowNum == 11) {
			amt = 1 + (AcademiaManager.Instance.listAcademia [3].totalBonus * 0.01f);
		} else if (rowNum == 12) {
			amt = 1 + (AcademiaManager.Instance.listAcademia [4].totalBonus * 0.01f);
		} else if (rowNum == 13) {
			amt = 0;
		} else if (rowNum == 14) {
			amt = 1 + (AcademiaManager.Instance.listAcademia [5].totalBonus * 0.01f);
		}

		return amt;
	}

	/// <summary>
	/// Uses the same conversion as getCommString: a factor above 1 becomes its percent above 1, and
	/// anything at 1 or below shows "+0%".
	/// </summary>
	string getAcademiaString(int rowNum, float amt) {
		string retStr = string.Empty;

		if (amt > 1) {
			amt -= 1;
			amt *= 100;
		}

		if (rowNum == 0) {
			// Prestige
			if (amt > 1) {
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		} else if (rowNum == 1) {
			retStr = "-";
		} else if (rowNum == 2) {
			// Forge
			if (amt > 1) {
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		} else if (rowNum == 3) {
			retStr = "-";
		} else if (rowNum == 4) {
			if (amt > 1) {
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		} else if (rowNum == 5) {
			retStr = "-";
		} else if (rowNum == 6) {
			retStr = "-";
		} else if (rowNum == 7) {
			retStr = "-";
		} else if (rowNum == 8) {
			retStr = "-";
		} else if (rowNum == 9) {
			retStr = "-";
		} else if (rowNum == 10) {
			retStr = "-";
		} else if (rowNum == 11) {
			if (amt > 1) {
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		} else if (rowNum == 12) {
			if (amt > 1) {
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		} else if (rowNum == 13) {
			retStr = "-";
		} else if (rowNum == 14) {
			// Elements
			if (amt > 1) {
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		}

		return retStr;
	}

	/// <summary>
	/// Rows 0 and 4 combine two tree levels. Rows 2, 11, 12 and 14 use a single level at 10, 25, 10
	/// and 5 percent per level. All other rows get 0.
	/// </summary>
	float getSkillTreeAmt(int rowNum) {
		float amt = 0;

		if (rowNum == 0) {
			amt = 1 + (GameManager.Instance.treeAll1Lvl * 0.25f);
			// treeMelee1Lvl adds 0.5 per level on top, so treeAll1Lvl 2 with treeMelee1Lvl 1 gives
			// 1 + 0.5 + 0.5 = 2.0, shown as +100%.
			amt += GameManager.Instance.treeMelee1Lvl * 0.5f;
		} else if (rowNum == 1) {
			amt = 0;
		} else if (rowNum == 2) {
			amt = 1 + (GameManager.Instance.treeAll5Lvl * 0.1f);
		} else if (rowNum == 3) {
			amt = 0;
		} else if (rowNum == 4) {
			amt = 1 + (GameManager.Instance.treeAll2Lvl * 0.25f);
			// The same pattern as row 0, using the second pair of tree levels.
			amt += GameManager.Instance.treeMelee2Lvl * 0.5f;
		} else if (rowNum == 5) {
			amt = 0;
		} else if (rowNum == 6) {
			amt = 0;
		} else if (rowNum == 7) {
			amt = 0;
		} else if (rowNum == 8) {
			amt = 0;
		} else if (rowNum == 9) {
			amt = 0;
		} else if (rowNum == 10) {
			amt = 0;
		} else if (rowNum == 11) {
			amt = 1 + (GameManager.Instance.treeAll3Lvl * 0.25f);
		} else if (rowNum == 12) {
			amt = 1 + (GameManager.Instance.treeAll4Lvl * 0.1f);
		} else if (rowNum == 13) {
			amt = 0;
		} else if (rowNum == 14) {
			amt = 1 + (GameManager.Instance.treeAll6Lvl * 0.05f);
		}

		return amt;
	}

	/// <summary>
	/// Uses the same conversion and "+0%" fallback as the Comm and Academia strings, for the same
	/// six factor rows.
	/// </summary>
	string getSkillTreeString(int rowNum, float amt) {
		string retStr = string.Empty;

		if (amt > 1) {
			amt -= 1;
			amt *= 100;
		}

		if (rowNum == 0) {
			// Prestige
			if (amt > 1) {
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		} else if (rowNum == 1) {
			retStr = "-";
		} else if (rowNum == 2) {
			// Forge
			if (amt > 1) {
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		} else if (rowNum == 3) {
			retStr = "-";
		} else if (rowNum == 4) {
			if (amt > 1) {
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		} else if (rowNum == 5) {
			retStr = "-";
		} else if (rowNum == 6) {
			retStr = "-";
		} else if (rowNum == 7) {
			retStr = "-";
		} else if (rowNum == 8) {
			retStr = "-";
		} else if (rowNum == 9) {
			retStr = "-";
		} else if (rowNum == 10) {
			retStr = "-";
		} else if (rowNum == 11) {
			if (amt > 1) {
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		} else if (rowNum == 12) {
			if (amt > 1) {
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		} else if (rowNum == 13) {
			retStr = "-";
		} else if (rowNum == 14) {
			// Elements
			if (amt > 1) {
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		}

		return retStr;
	}


	/// <summary>
	/// Rows 0, 4 and 11 gain 5% per aura level. Rows 2, 12 and 14 are a neutral 1 that keeps their
	/// product totals unchanged. For example, auraDmgLvl 4 gives 1.2, shown as +20%.
	/// </summary>
	float getAurasAmt(int rowNum) {
		float amt = 0;

		if (rowNum == 0) {
			amt = 1 + (GameManager.Instance.auraDmgLvl * 0.05f);
		} else if (rowNum == 1) {
			amt = 0;
		} else if (rowNum == 2) {
			amt = 1;
		} else if (rowNum == 3) {
			amt = 0;
		} else if (rowNum == 4) {
			amt = 1 + (GameManager.Instance.auraHpLvl * 0.05f);
		} else if (rowNum == 5) {
			amt = 0;
		} else if (rowNum == 6) {
			amt = 0;
		} else if (rowNum == 7) {
			amt = 0;
		} else if (rowNum == 8) {
			amt = 0;
		} else if (rowNum == 9) {
			amt = 0;
		} else if (rowNum == 10) {
			amt = 0;
		} else if (rowNum == 11) {
			amt = 1 + (GameManager.Instance.auraGoldLvl * 0.05f);
		} else if (rowNum == 12) {
			amt = 1;
		} else if (rowNum == 13) {
			amt = 0;
		} else if (rowNum == 14) {
			amt = 1;
		}

		return amt;
	}

	/// <summary>
	/// Rows 2, 12 and 14 carry a factor of 1 but still show "-", because only rows 0, 4 and 11 have
	/// percent branches.
	/// </summary>
	string getAurasString(int rowNum, float amt) {
		string retStr = string.Empty;

		if (amt > 1) {
			amt -= 1;
			amt *= 100;
		}

		if (rowNum == 0) {
			// Prestige
			if (amt > 1) {
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		} else if (rowNum == 1) {
			retStr = "-";
		} else if (rowNum == 2) {
			retStr = "-";
		} else if (rowNum == 3) {
			retStr = "-";
		} else if (rowNum == 4) {
			if (amt > 1) {
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		} else if (rowNum == 5) {
			retStr = "-";
		} else if (rowNum == 6) {
			retStr = "-";
		} else if (rowNum == 7) {
			retStr = "-";
		} else if (rowNum == 8) {
			retStr = "-";
		} else if (rowNum == 9) {
			retStr = "-";
		} else if (rowNum == 10) {
			retStr = "-";
		} else if (rowNum == 11) {
			if (amt > 1) {
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		} else if (rowNum == 12) {
			retStr = "-";
		} else if (rowNum == 13) {
			retStr = "-";
		} else if (rowNum == 14) {
			retStr = "-";
		}

		return retStr;
	}

	/// <summary>
	/// Returns products of the purchase bonus fields. Rows 0 and 4 share the same product, row 11
	/// uses the gold bonus, and rows 2 and 12 are a neutral 1.
	/// </summary>
	double get3xBoostAmt(int rowNum) {
		double amt = 0;

		if (rowNum == 0) {
			amt = ((double)GameManager.Instance.iap3xComboBonus * (double)GameManager.Instance.iap3xDpsHpBonus);
		} else if (rowNum == 1) {
			amt = 0;
		} else if (rowNum == 2) {
			amt = 1;
		} else if (rowNum == 3) {
			amt = 0;
		} else if (rowNum == 4) {
			amt = ((double)GameManager.Instance.iap3xComboBonus * (double)GameManager.Instance.iap3xDpsHpBonus);
		} else if (rowNum == 5) {
			amt = 0;
		} else if (rowNum == 6) {
			amt = 0;
		} else if (rowNum == 7) {
			amt = 0;
		} else if (rowNum == 8) {
			amt = 0;
		} else if (rowNum == 9) {
			amt = 0;
		} else if (rowNum == 10) {
			amt = 0;
		} else if (rowNum == 11) {
			amt = ((double)GameManager.Instance.iap3xComboBonus * (double)GameManager.Instance.iap3xGoldBonus);
		} else if (rowNum == 12) {
			amt = 1;
		} else if (rowNum == 13) {
			amt = 0;
		} else if (rowNum == 14) {
			// Unlike the other rows, this product has no explicit casts to double.
			amt = (GameManager.Instance.iap3xComboBonus * GameManager.Instance.iap3xBlueprintBonusDouble);
		}

		return amt;
	}

	/// <summary>
	/// Factors at 1 or below print "+0%". Rows 2 and 12 print "-" even though their factor is 1.
	/// </summary>
	string get3xBoostString(int rowNum, double amt) {
		string retStr = string.Empty;

		// Only multiplied by 100, with 1 not subtracted first, so a product of 3 displays as
		// "+300%".
		if (amt > 1) {
			amt *= 100;
		}

		if (rowNum == 0) {
			// Prestige
			if (amt > 1) {
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		} else if (rowNum == 1) {
			retStr = "-";
		} else if (rowNum == 2) {
			retStr = "-";
		} else if (rowNum == 3) {
			retStr = "-";
		} else if (rowNum == 4) {
			if (amt > 1) {
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		} else if (rowNum == 5) {
			retStr = "-";
		} else if (rowNum == 6) {
			retStr = "-";
		} else if (rowNum == 7) {
			retStr = "-";
		} else if (rowNum == 8) {
			retStr = "-";
		} else if (rowNum == 9) {
			retStr = "-";
		} else if (rowNum == 10) {
			retStr = "-";
		} else if (rowNum == 11) {
			if (amt > 1) {
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		} else if (rowNum == 12) {
			retStr = "-";
		} else if (rowNum == 13) {
			retStr = "-";
		} else if (rowNum == 14) {
			if (amt > 1) {
				retStr = "+" + UIManager.Instance.convertNumberFormat (amt.ToString ("0")) + "%";
			} else {
				retStr = "+0%";
			}
		}

		return retStr;
	}

	/// <summary>
	/// Rows 0, 2, 4, 11, 12 and 14 multiply the six factors and subtract 100 percent. The remaining
	/// rows add the values. On those additive rows, every column except Tech is 0, so the total
	/// equals the Tech value.
	/// </summary>
	string getTotalsString(int rowNum, float baseAmt, float commAmt, float techAmt, float academiaAmt, float skillTreeAmt, float aurasAmt, double x3BoostAmt) {
		string retStr = string.Empty;

		if (rowNum == 0) {
			// Prestige
			double totAmt = (commAmt * techAmt * academiaAmt * skillTreeAmt * aurasAmt * x3BoostAmt) * 100 - 100;
			retStr = "+" + UIManager.Instance.convertNumberFormat (totAmt.ToString ("0")) + "%";
		} else if (rowNum == 1) {
			// UFO
			double totAmt = (commAmt + techAmt + academiaAmt + skillTreeAmt + aurasAmt + x3BoostAmt) * 100;
			retStr = "+" + UIManager.Instance.convertNumberFormat (totAmt.ToString ("0")) + "%";
		} else if (rowNum == 2) {
			// Forge
			double totAmt = (commAmt * techAmt * academiaAmt * skillTreeAmt * aurasAmt * x3BoostAmt) * 100 - 100;
			retStr = "+" + UIManager.Instance.convertNumberFormat (totAmt.ToString ("0")) + "%";
		} else if (rowNum == 3) {
			// Amulet
			double totAmt = (commAmt + techAmt + academiaAmt + skillTreeAmt + aurasAmt + x3BoostAmt);
			retStr = "+" + UIManager.Instance.convertNumberFormat (totAmt.ToString ("0")) + "%";
		} else if (rowNum == 4) {
			// Shop
			double totAmt = (commAmt * techAmt * academiaAmt * skillTreeAmt * aurasAmt * x3BoostAmt) * 100 - 100;
			retStr = "+" + UIManager.Instance.convertNumberFormat (totAmt.ToString ("0")) + "%";
		} else if (rowNum == 5) {
			// Stage
			double totAmt = (commAmt + techAmt + academiaAmt + skillTreeAmt + aurasAmt + x3BoostAmt) * 100;
			retStr = "+" + UIManager.Instance.convertNumberFormat (totAmt.ToString ("0")) + "%";
		} else if (rowNum == 6) {
			// Combo
			double totAmt = (commAmt + techAmt + academiaAmt + skillTreeAmt + aurasAmt + x3BoostAmt) * 100;
			retStr = "+" + UIManager.Instance.convertNumberFormat (totAmt.ToString ("0")) + "%";
		} else if (rowNum == 7) {
			// 3x
			double totAmt = (commAmt + techAmt + academiaAmt + skillTreeAmt + aurasAmt + x3BoostAmt) * 100;
			// Rows 7 and 8 keep the minus sign used in their Tech column.
			retStr = "-" + UIManager.Instance.convertNumberFormat (totAmt.ToString ("0")) + "%";
		} else if (rowNum == 8) {
			// Zetta
			double totAmt = (commAmt + techAmt + academiaAmt + skillTreeAmt + aurasAmt + x3BoostAmt) * 100;
			retStr = "-" + UIManager.Instance.convertNumberFormat (totAmt.ToString ("0")) + "%";
		} else if (rowNum == 9) {
			// Inspired
			double totAmt = (commAmt + techAmt + academiaAmt + skillTreeAmt + aurasAmt + x3BoostAmt) * 100;
			retStr = "+" + UIManager.Instance.convertNumberFormat (totAmt.ToString ("0")) + "%";
		} else if (rowNum == 10) {
			// Chest
			double totAmt = (commAmt + techAmt + academiaAmt + skillTreeAmt + aurasAmt + x3BoostAmt);
			retStr = "+" + UIManager.Instance.convertNumberFormat (totAmt.ToString ("0")) + "%";
		} else if (rowNum == 11) {
			// Taps
			double totAmt = (commAmt * techAmt * academiaAmt * skillTreeAmt * aurasAmt * x3BoostAmt) * 100 - 100;
			retStr = "+" + UIManager.Instance.convertNumberFormat (totAmt.ToString ("0")) + "%";
		} else if (rowNum == 12) {
			// Multi
			double totAmt = (commAmt * techAmt * academiaAmt * skillTreeAmt * aurasAmt * x3BoostAmt) * 100 - 100;
			retStr = "+" + UIManager.Instance.convertNumberFormat (totAmt.ToString ("0")) + "%";
		} else if (rowNum == 13) {
			// Crit
			double totAmt = (commAmt + techAmt + academiaAmt + skillTreeAmt + aurasAmt + x3BoostAmt);
			retStr = "+" + UIManager.Instance.convertNumberFormat (totAmt.ToString ("0")) + "%";
		} else if (rowNum == 14) {
			// Elements
			double totAmt = (commAmt * techAmt * academiaAmt * skillTreeAmt * aurasAmt * x3BoostAmt) * 100 - 100;
			retStr = "+" + UIManager.Instance.convertNumberFormat (totAmt.ToString ("0")) + "%";
		}

		// Rows outside 0 to 14 return the empty string, so their totals cell is blank.
		return retStr;
	}

	// Update is called once per frame
	void Update () {
		
	}

}
