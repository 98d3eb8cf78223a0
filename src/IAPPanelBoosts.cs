/*
 * A gem-priced boost shop that reads and writes multipliers on GameManager. Each click handler
 * spends gems, multiplies one bonus by three (or adds one celestial step), refreshes the panel and
 * saves. updateTable works out each boost count and the next price by counting how many powers of
 * three fit in the stored multiplier, then sets the labels and enables or greys each button. The
 * cost fields are shared: updateTable writes them and the handlers read them, so a refresh must
 * run before any click. Update compares a gem snapshot every frame, so gem changes made anywhere
 * redraw the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPPanelBoosts : MonoBehaviour {

    public Text x3ComboSaveAmt;
    public GameObject x3ComboButton;
    public Text x3ComboButtonCost;
    public Text x3DpsHpTotals;
    public GameObject x3DpsHpButton;
    public Text x3DpsHpButtonCost;
    public Text x3GoldTotals;
    public GameObject x3GoldButton;
    public Text x3GoldButtonCost;
    public Text x3BlueprintTotals;
    public GameObject x3BlueprintButton;
    public Text x3BlueprintButtonCost;

    public Text celestEquipTotals;
    public GameObject celestEquipButton;
    public Text celestEquipButtonCost;

    /// <summary>
    /// The next purchase prices, written only by updateTable. They stay zero until the first
    /// refresh, so a handler that ran before one would charge nothing.
    /// </summary>
    private int comboCost = 0;
    private int dpsHpCost = 0;
    private int goldCost = 0;
    private int blueprintCost = 0;
    private int celestEquipCost = 0;

    /// <summary>
    /// The gem total seen at the end of the last updateTable. Update compares against it to spot
    /// changes.
    /// </summary>
    private double savedGems = 0;

    // ********** // ********** // ********** //
    // * private * // * private * // * private * //
    // ********** // ********** // ********** //

    private void OnEnable() {
        // Refreshing on each enable keeps the prices and button states current before the player
        // can click.
        updateTable();
    }

    // ********** // ********** // ********** //
    // * public  * // * public  * // * public  * //
    // ********** // ********** // ********** //

    public void clicked3xComboButton() {
        // No gem check is made here. updateTable disabled the button when gemsAmt was below
        // comboCost, and the price charged is the one from that refresh. The refresh below then
        // raises the next price by 125.
        SoundManager.Instance.playReward();

        GameManager.Instance.gemsAmt -= comboCost;
        GameManager.Instance.iap3xComboBonus *= 3;
        updateTable();

        // Persist only after the multiplier and the gems have both changed.
        DataManager.Instance.saveData(false);
    }

    public void clicked3xDpsHpButton() {
        SoundManager.Instance.playReward();

        GameManager.Instance.gemsAmt -= dpsHpCost;
        GameManager.Instance.iap3xDpsHpBonus *= 3;
        updateTable();

        DataManager.Instance.saveData(false);
    }

    public void clicked3xGoldButton() {
        SoundManager.Instance.playReward();

        GameManager.Instance.gemsAmt -= goldCost;
        GameManager.Instance.iap3xGoldBonus *= 3;
        updateTable();

        DataManager.Instance.saveData(false);
    }

    public void clicked3xBlueprintButton() {
        SoundManager.Instance.playReward();

        GameManager.Instance.gemsAmt -= blueprintCost;
        GameManager.Instance.iap3xBlueprintBonusDouble *= 3;
        updateTable();

        DataManager.Instance.saveData(false);
    }

    public void clickedCelestEquipButton() {
        SoundManager.Instance.playReward();

        GameManager.Instance.gemsAmt -= celestEquipCost;
        // One step raises the shown chance by 0.5% and the next price by 75.
        ++GameManager.Instance.iapCelestEquipChance;
        updateTable();

        DataManager.Instance.saveData(false);
    }

    public void updateTable() {
        int numOfComboBoosts = 0;
        comboCost = 1250;
        // Counts the powers of three up to the stored multiplier. A bonus of 27 visits i = 3, 9
        // and 27, which gives 3 boosts and a price of 1250 + 3 × 125 = 1625. A bonus of 1 never
        // enters the loop, so the count is 0 and the price stays 1250.
        for (int i = 3; i <= GameManager.Instance.iap3xComboBonus; i *= 3) {
            ++numOfComboBoosts;
            comboCost += 125;
        }

        int numOfDpsHpBoosts = 0;
        dpsHpCost = 500;
        for (int i = 3; i <= GameManager.Instance.iap3xDpsHpBonus; i *= 3) {
            ++numOfDpsHpBoosts;
            dpsHpCost += 50;
        }

        int numOfGoldBoosts = 0;
        goldCost = 500;
        for (int i = 3; i <= GameManager.Instance.iap3xGoldBonus; i *= 3) {
            ++numOfGoldBoosts;
            goldCost += 50;
        }

        int numOfBlueprintBoosts = 0;
        blueprintCost = 500;
        // This loop uses a double to match the double multiplier, whose cap of 82 boosts (3^82) is
        // far beyond int range.
        for (double i = 3; i <= GameManager.Instance.iap3xBlueprintBonusDouble; i *= 3) {
            ++numOfBlueprintBoosts;
            blueprintCost += 50;
        }

        int numOfCelestEquip = GameManager.Instance.iapCelestEquipChance;
        // For example, 4 steps cost 500 + 75 × 4 = 800.
        celestEquipCost = 500 + (75 * numOfCelestEquip);

        // Compares the combo price with buying the three single boosts separately. At zero boosts
        // that is 1250 / 1500 = 0.833, which shows "Save 17%!".
        int oldCost = dpsHpCost + goldCost + blueprintCost;
        float newSavedEstimate = (1f - (((float)comboCost / (float)oldCost))) * 100f;
        
        x3ComboSaveAmt.text = "Save " + newSavedEstimate.ToString("f0") + "%!";

        // let user buy another combo bonus?
        if (numOfComboBoosts < 18) {
            if (GameManager.Instance.gemsAmt >= comboCost) {
                UIManager.Instance.changeButtonColorV2(x3ComboButton, "green", true);
                x3ComboButton.GetComponent<Button>().enabled = true;
            }
            else {
                UIManager.Instance.changeButtonColorV2(x3ComboButton, "grey", true);
                x3ComboButton.GetComponent<Button>().enabled = false;
            }

            x3ComboButtonCost.text = comboCost.ToString();
        }
        else {
            UIManager.Instance.changeButtonColorV2(x3ComboButton, "grey", true);
            x3ComboButton.GetComponent<Button>().enabled = false;
            x3ComboButtonCost.text = "Maxed";
        }        

        // Each factor defaults to 1 so that a stored bonus of 1 or less cannot shrink or zero the
        // products below.
        double tmpComboMod = 1;
        if (GameManager.Instance.iap3xComboBonus > 1) {
            tmpComboMod = GameManager.Instance.iap3xComboBonus;
        }

        double tmpDpsHpMod = 1;
        if (GameManager.Instance.iap3xDpsHpBonus > 1) {
            tmpDpsHpMod = GameManager.Instance.iap3xDpsHpBonus;
        }

        double tmpGoldMod = 1;
        if (GameManager.Instance.iap3xGoldBonus > 1) {
            tmpGoldMod = GameManager.Instance.iap3xGoldBonus;
        }

        double tmpBlueprintMod = 1;
        if (GameManager.Instance.iap3xBlueprintBonusDouble > 1) {
            tmpBlueprintMod = GameManager.Instance.iap3xBlueprintBonusDouble;
        }

        // // DPS/HP // //
        int totalDpsHpBoosts = numOfDpsHpBoosts + numOfComboBoosts;
        double tDpsHpBonus = tmpDpsHpMod * tmpComboMod;
        // if the total bonus (temp mod * combo mod) == 1...
        if (tDpsHpBonus == 1) {
            // ...then set to zero, since there isn't anything to show it's equal to 1.
            tDpsHpBonus = 0;
        }
        // "0" rounds the bonus to a whole-number string before UIManager formats it for display.
        x3DpsHpTotals.text = "Boosts: " + totalDpsHpBoosts + " / Bonus: x" + UIManager.Instance.convertNumberFormat(tDpsHpBonus.ToString("0"));
        // let the player buy another DPS/HP boost?
        if (numOfDpsHpBoosts < 17) {
            if (GameManager.Instance.gemsAmt >= dpsHpCost) {
                UIManager.Instance.changeButtonColorV2(x3DpsHpButton, "green", true);
                x3DpsHpButton.GetComponent<Button>().enabled = true;
            }
            else {
                UIManager.Instance.changeButtonColorV2(x3DpsHpButton, "grey", true);
                x3DpsHpButton.GetComponent<Button>().enabled = false;
            }

            x3DpsHpButtonCost.text = dpsHpCost.ToString();
        }
        else {
            UIManager.Instance.changeButtonColorV2(x3DpsHpButton, "grey", true);
            x3DpsHpButton.GetComponent<Button>().enabled = false;
            x3DpsHpButtonCost.text = "Maxed";
        }

        // // GOLD // //
        int totalGoldBoosts = numOfGoldBoosts + numOfComboBoosts;
        double tGoldBonus = tmpGoldMod * tmpComboMod;
        if (tGoldBonus == 1) {
            tGoldBonus = 0;
        }
        x3GoldTotals.text = "Boosts: " + totalGoldBoosts + " / Bonus: x" + UIManager.Instance.convertNumberFormat(tGoldBonus.ToString("0"));
        // let the player buy another Gold boost?
        if (numOfGoldBoosts < 17) {
            if (GameManager.Instance.gemsAmt >= goldCost) {
                UIManager.Instance.changeButtonColorV2(x3GoldButton, "green", true);
                x3GoldButton.GetComponent<Button>().enabled = true;
            }
            else {
                UIManager.Instance.changeButtonColorV2(x3GoldButton, "grey", true);
                x3GoldButton.GetComponent<Button>().enabled = false;
            }

            x3GoldButtonCost.text = goldCost.ToString();
        }
        else {
            UIManager.Instance.changeButtonColorV2(x3GoldButton, "grey", true);
            x3GoldButton.GetComponent<Button>().enabled = false;
            x3GoldButtonCost.text = "Maxed";
        }

        // // BLUEPRINT // //
        int totalBlueprintBoosts = numOfBlueprintBoosts + numOfComboBoosts;
        double tBlueprintBonus = tmpBlueprintMod * tmpComboMod;
        if (tBlueprintBonus == 1) {
            tBlueprintBonus = 0;
        }
        x3BlueprintTotals.text = "Boosts: " + totalBlueprintBoosts + " / Bonus: x" + UIManager.Instance.convertNumberFormat(tBlueprintBonus.ToString("0"));
        // let the player buy another Blueprint boost?
        if (numOfBlueprintBoosts < 82) {
            if (GameManager.Instance.gemsAmt >= blueprintCost) {
                UIManager.Instance.changeButtonColorV2(x3BlueprintButton, "green", true);
                x3BlueprintButton.GetComponent<Button>().enabled = true;
            }
            else {
                UIManager.Instance.changeButtonColorV2(x3BlueprintButton, "grey", true);
                x3BlueprintButton.GetComponent<Button>().enabled = false;
            }

            x3BlueprintButtonCost.text = blueprintCost.ToString();
        }
        else {
            UIManager.Instance.changeButtonColorV2(x3BlueprintButton, "grey", true);
            x3BlueprintButton.GetComponent<Button>().enabled = false;
            x3BlueprintButtonCost.text = "Maxed";
        }

        // // Celestial Equipment // //
        float chance = numOfCelestEquip * 0.5f;
        celestEquipTotals.text = "Boosts: " + numOfCelestEquip + " / Chance: " + chance.ToString("f1") + "%";
        // let the player buy another Celestial Equipment boost?
        if (numOfCelestEquip < 100) {
            if (GameManager.Instance.gemsAmt >= celestEquipCost) {
                UIManager.Instance.changeButtonColorV2(celestEquipButton, "green", true);
                celestEquipButton.GetComponent<Button>().enabled = true;
            }
            else {
                UIManager.Instance.changeButtonColorV2(celestEquipButton, "grey", true);
                celestEquipButton.GetComponent<Button>().enabled = false;
            }

            celestEquipButtonCost.text = celestEquipCost.ToString();
        }
        else {
            UIManager.Instance.changeButtonColorV2(celestEquipButton, "grey", true);
            celestEquipButton.GetComponent<Button>().enabled = false;
            celestEquipButtonCost.text = "Maxed";
        }

        // Taken last, so Update sees no change until gemsAmt moves again, for example after a
        // purchase or a gain made elsewhere.
        savedGems = GameManager.Instance.gemsAmt;
    }

    private void Update() {
        // Any difference, up or down, triggers a full refresh. Buttons then turn green or grey as
        // affordability changes while the panel is open.
        if (savedGems != GameManager.Instance.gemsAmt) { updateTable(); }
    }
}
