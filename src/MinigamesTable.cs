/*
 * Fills the aura and rune readouts from levels held on the GameManager singleton each time this
 * object is enabled. For each group, a placeholder panel replaces the rows when all three levels
 * are zero. Otherwise each row shows "x" plus the level and a percentage bonus derived from that
 * level, passed through UIManager's number formatter.
 */
using UnityEngine;
using UI = UnityEngine.UI;

public class MinigamesTable : MonoBehaviour {
	public GameObject noAurasPanel;
	public UI.Text aura1Lvl;
	public UI.Text aura1Amt;
	public UI.Text aura2Lvl;
	public UI.Text aura2Amt;
	public UI.Text aura3Lvl;
	public UI.Text aura3Amt;

	public GameObject noRunesPanel;
	public UI.Text rune1Lvl;
	public UI.Text rune1Amt;
	public UI.Text rune1Amt2;
	public UI.Text rune2Lvl;
	public UI.Text rune2Amt;
	public UI.Text rune2Amt2;
	public UI.Text rune3Lvl;
	public UI.Text rune3Amt;
	public UI.Text rune3Amt2;

	// Use this for initialization
	void Start () {
			
	}

	/// <summary>
	/// This refreshes on every enable, so levels changed while the panel was hidden appear when it
	/// reopens, but nothing updates while it stays open.
	/// </summary>
	void OnEnable(){
		updateAuras ();
		updateRunes ();
	}

	void updateAuras(){
		// One nonzero level is enough to show all three rows, so the others then display "x0" and
		// "+0%".
		if (GameManager.Instance.auraDmgLvl == 0 &&
		    GameManager.Instance.auraHpLvl == 0 &&
		    GameManager.Instance.auraGoldLvl == 0) {
			noAurasPanel.SetActive (true);
		} else {
			noAurasPanel.SetActive (false);

			aura1Lvl.text = "x" + GameManager.Instance.auraDmgLvl.ToString ("n0");
			// Each aura level adds 5 percent; level 3 shows "+15%".
			int dmgPct = GameManager.Instance.auraDmgLvl * 5;
			aura1Amt.text = "+" + UIManager.Instance.convertNumberFormat (dmgPct.ToString ("0")) + "%";

			aura2Lvl.text = "x" + GameManager.Instance.auraHpLvl.ToString ("n0");
			int hpPct = GameManager.Instance.auraHpLvl * 5;
			aura2Amt.text = "+" + UIManager.Instance.convertNumberFormat (hpPct.ToString ("0")) + "%";

			aura3Lvl.text = "x" + GameManager.Instance.auraGoldLvl.ToString ("n0");
			int goldPct = GameManager.Instance.auraGoldLvl * 5;
			aura3Amt.text = "+" + UIManager.Instance.convertNumberFormat (goldPct.ToString ("0")) + "%";

		}
	}

	void updateRunes(){
		if (GameManager.Instance.artifact1Lvl == 0 &&
		    GameManager.Instance.artifact2Lvl == 0 &&
		    GameManager.Instance.artifact3Lvl == 0) {
			noRunesPanel.SetActive (true);
		} else {
			noRunesPanel.SetActive (false);

			rune1Lvl.text = "x" + GameManager.Instance.artifact1Lvl.ToString ("n0");
			// Both rune 1 values grow by 5 per level.
			int rune1Pct = GameManager.Instance.artifact1Lvl * 5;
			int rune1Pct2 = GameManager.Instance.artifact1Lvl * 5;
			rune1Amt.text = "+" + UIManager.Instance.convertNumberFormat (rune1Pct.ToString ("0")) + "%";
			rune1Amt2.text = "+" + UIManager.Instance.convertNumberFormat (rune1Pct2.ToString ("0")) + "%";

			rune2Lvl.text = "x" + GameManager.Instance.artifact2Lvl.ToString ("n0");
			int rune2Pct = GameManager.Instance.artifact2Lvl * 5;
			// For rune 2, level 4 shows "+20%" and "+8%".
			int rune2Pct2 = GameManager.Instance.artifact2Lvl * 2;
			rune2Amt.text = "+" + UIManager.Instance.convertNumberFormat (rune2Pct.ToString ("0")) + "%";
			rune2Amt2.text = "+" + UIManager.Instance.convertNumberFormat (rune2Pct2.ToString ("0")) + "%";

			rune3Lvl.text = "x" + GameManager.Instance.artifact3Lvl.ToString ("n0");
			int rune3Pct = GameManager.Instance.artifact3Lvl * 2;
			// This bonus is 0.25 per level, so it can be fractional.
			float rune3Pct2 = GameManager.Instance.artifact3Lvl * 0.25f;
			rune3Amt.text = "+" + UIManager.Instance.convertNumberFormat (rune3Pct.ToString ("0")) + "%";
			// Below 1000 it keeps two decimals, so level 3 shows "+0.75%". At 1000 or more it is
			// rounded to a whole number before formatting.
			if (rune3Pct2 < 1000) {
				rune3Amt2.text = "+" + rune3Pct2.ToString ("f2") + "%";
			} else {
				rune3Amt2.text = "+" + UIManager.Instance.convertNumberFormat(rune3Pct2.ToString("0")) + "%";
			}
		}
	}

	// Update is called once per frame
	void Update () {
			
	}
}
