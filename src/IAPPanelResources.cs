/*
 * Runs the gem-for-resources exchange, where each button spends a fixed gem price on gold,
 * blueprints, skin scraps, skill points or emeralds. updateTable computes the gold, blueprint and
 * skill point payouts from the player's current progress and caches them in fields. It also writes
 * the labels and enables only the buttons the gem balance can cover. Each click handler then
 * spends gems, adds the cached amount, refreshes the table and saves, so the amount granted is the
 * one last displayed. Update reruns the table whenever the gem total differs from the value
 * recorded at the end of the last refresh.
 */
using Stores;
using UnityEngine;
using UnityEngine.UI;

public class IAPPanelResources : MonoBehaviour {
    public Text gold5kAmt;
    public GameObject gold5kButton;
    public Text gold25kAmt;
    public GameObject gold25kButton;
    public Text blueprint3xAmt;
    public GameObject blueprint3xButton;
    public Text blueprint15xAmt;
    public GameObject blueprint15xButton;
    public GameObject scraps15kButton;
    public GameObject scraps75kButton;
    public Text skillpoint3xAmt;
    public GameObject skillpoint3xButton;
    public Text skillpoint15xAmt;
    public GameObject skillpoint15xButton;
    public Text emerald25xText;
    public GameObject emerald25xButton;
    public Text emerald125xText;
    public GameObject emerald125xButton;
    
    /// <summary>
    /// Payouts cached by updateTable, which OnEnable runs, so the click handlers grant exactly what
    /// the labels showed.
    /// </summary>
    private double get5kGoldAmt;
    private double get25kGoldAmt;
    private double get3xBpAmt;
    private double get15xBpAmt;
    private int get3xSpAmt;
    private int get15xSpAmt;
    /// <summary>
    /// Gem balance at the last refresh. Update compares it with the live total to decide when to
    /// rebuild.
    /// </summary>
    private int savedGems;
    
    private void Start () {
        
    }

    private void OnEnable () {
        updateTable();
    }

    /// <summary>
    /// The gem price here matches the threshold updateTable uses to enable this button; keep the
    /// two numbers together when changing either. The same pairing holds for every handler below.
    /// </summary>
    public void clicked5kGoldButton () {
        SoundManager.Instance.playReward();
        GameManager.Instance.gemsAmt -= 150;
        GameManager.Instance.goldAmt += get5kGoldAmt;
        // Refreshing right after the deduction greys any button the new balance can no longer
        // cover and updates savedGems, so Update does not rebuild a second time.
        updateTable();
        DataManager.Instance.saveData(false);
    }

    public void clicked25kGoldButton () {
        SoundManager.Instance.playReward();
        GameManager.Instance.gemsAmt -= 500;
        GameManager.Instance.goldAmt += get25kGoldAmt;
        updateTable();
        DataManager.Instance.saveData(false);
    }

    public void clicked3xBlueprintsButton () {
        SoundManager.Instance.playReward();
        GameManager.Instance.gemsAmt -= 225;
        GameManager.Instance.bpAmt += get3xBpAmt;
        updateTable();
        DataManager.Instance.saveData(false);
    }

    public void clicked15xBlueprintsButton () {
        SoundManager.Instance.playReward();
        GameManager.Instance.gemsAmt -= 750;
        GameManager.Instance.bpAmt += get15xBpAmt;
        updateTable();
        DataManager.Instance.saveData(false);
    }

    public void clicked15kScrapsButton () {
        SoundManager.Instance.playReward();
        GameManager.Instance.gemsAmt -= 225;
        // Scraps are flat amounts, unlike gold, blueprints and skill points, which scale with
        // progress.
        GameManager.Instance.scrapsAmt += 15000;
        updateTable();
        DataManager.Instance.saveData(false);
    }

    public void clicked75kScrapsButton () {
        SoundManager.Instance.playReward();
        GameManager.Instance.gemsAmt -= 750;
        GameManager.Instance.scrapsAmt += 75000;
        updateTable();
        DataManager.Instance.saveData(false);
    }

    public void clicked3xSkillpointsButton () {
        SoundManager.Instance.playReward();
        GameManager.Instance.gemsAmt -= 225;
        GameManager.Instance.spAmt += get3xSpAmt;
        updateTable();
        DataManager.Instance.saveData(false);
    }

    public void clicked15xSkillpointsButton () {
        SoundManager.Instance.playReward();
        GameManager.Instance.gemsAmt -= 750;
        GameManager.Instance.spAmt += get15xSpAmt;
        updateTable();
        DataManager.Instance.saveData(false);
    }

    public void clicked25xEmeraldsButton () {
        SoundManager.Instance.playReward();
        GameManager.Instance.gemsAmt -= 450;
        // Owning the 3x emeralds upgrade triples the pack: 25 becomes 75 here, and 125 becomes 375
        // in the larger pack, matching the labels updateTable writes.
        if (!GameManager.Instance.iap3xEmeralds) {
            GameManager.Instance.medAmt += 25;
        }else {
            GameManager.Instance.medAmt += 75;
        }
        updateTable();
        DataManager.Instance.saveData(false);
    }

    public void clicked125xEmeraldsButton () {
        SoundManager.Instance.playReward();
        GameManager.Instance.gemsAmt -= 1500;
        if (!GameManager.Instance.iap3xEmeralds) {
            GameManager.Instance.medAmt += 125;
        }else {
            GameManager.Instance.medAmt += 375;
        }
        updateTable();
        DataManager.Instance.saveData(false);
    }

    public void updateTable () {
        // 5k Gold
        get5kGoldAmt = getGoldAmt(5000);
        // ToString("0") rounds the double to a whole number before it is passed to
        // convertNumberFormat as a string.
        gold5kAmt.text = "+" + UIManager.Instance.convertNumberFormat(get5kGoldAmt.ToString("0"));

        if (GameManager.Instance.gemsAmt >= 150) {
            UIManager.Instance.changeButtonColorV2(gold5kButton, "green");
            gold5kButton.GetComponent<Button>().enabled = true;
        }else {
            UIManager.Instance.changeButtonColorV2(gold5kButton, "grey");
            gold5kButton.GetComponent<Button>().enabled = false;
        }
        
        // 25k Gold
        get25kGoldAmt = getGoldAmt(25000);
        gold25kAmt.text = "+" + UIManager.Instance.convertNumberFormat(get25kGoldAmt.ToString("0"));

        if (GameManager.Instance.gemsAmt >= 500) {
            UIManager.Instance.changeButtonColorV2(gold25kButton, "green");
            gold25kButton.GetComponent<Button>().enabled = true;
        }else {
            UIManager.Instance.changeButtonColorV2(gold25kButton, "grey");
            gold25kButton.GetComponent<Button>().enabled = false;
        }
        
        // The progress anchor is the highest wave reached, with a floor of 50: a best of 30 gives
        // 50, and a best of 80 gives 80.
        int anchorPrestige = 50;
        if (GameManager.Instance.statHighestWave > 50) {
            anchorPrestige = GameManager.Instance.statHighestWave;
        }

        // 3x Blueprints
        get3xBpAmt = GameManager.Instance.getPrestigeGems(anchorPrestige + 1) * 3;
        blueprint3xAmt.text = "+" + UIManager.Instance.convertNumberFormat(get3xBpAmt.ToString("0"));

        if (GameManager.Instance.gemsAmt >= 225) {
            UIManager.Instance.changeButtonColorV2(blueprint3xButton, "green");
            blueprint3xButton.GetComponent<Button>().enabled = true;
        }else {
            UIManager.Instance.changeButtonColorV2(blueprint3xButton, "grey");
            blueprint3xButton.GetComponent<Button>().enabled = false;
        }

        // 15x Blueprints
        get15xBpAmt = GameManager.Instance.getPrestigeGems(anchorPrestige + 1) * 15;
        blueprint15xAmt.text = "+" + UIManager.Instance.convertNumberFormat(get15xBpAmt.ToString("0"));

        if (GameManager.Instance.gemsAmt >= 750) {
            UIManager.Instance.changeButtonColorV2(blueprint15xButton, "green");
            blueprint15xButton.GetComponent<Button>().enabled = true;
        }else {
            UIManager.Instance.changeButtonColorV2(blueprint15xButton, "grey");
            blueprint15xButton.GetComponent<Button>().enabled = false;
        }

        // Skin Scraps
        if (GameManager.Instance.gemsAmt >= 225) {
            UIManager.Instance.changeButtonColorV2(scraps15kButton, "green");
            scraps15kButton.GetComponent<Button>().enabled = true;
        }else {
            UIManager.Instance.changeButtonColorV2(scraps15kButton, "grey");
            scraps15kButton.GetComponent<Button>().enabled = false;
        }

        if (GameManager.Instance.gemsAmt >= 750) {
            UIManager.Instance.changeButtonColorV2(scraps75kButton, "green");
            scraps75kButton.GetComponent<Button>().enabled = true;
        }else {
            UIManager.Instance.changeButtonColorV2(scraps75kButton, "grey");
            scraps75kButton.GetComponent<Button>().enabled = false;
        }

        // 3x Skillpoints
        get3xSpAmt = GameManager.Instance.getPrestigeSkillpointAmt(anchorPrestige) * 3;
        skillpoint3xAmt.text = "+" + UIManager.Instance.convertNumberFormat(get3xSpAmt.ToString("0"));

        if (GameManager.Instance.gemsAmt >= 225) {
            UIManager.Instance.changeButtonColorV2(skillpoint3xButton, "green");
            skillpoint3xButton.GetComponent<Button>().enabled = true;
        } else {
            UIManager.Instance.changeButtonColorV2(skillpoint3xButton, "grey");
            skillpoint3xButton.GetComponent<Button>().enabled = false;
        }

        // 15x Skillpoints
        get15xSpAmt = GameManager.Instance.getPrestigeSkillpointAmt(anchorPrestige) * 15;
        skillpoint15xAmt.text = "+" + UIManager.Instance.convertNumberFormat(get15xSpAmt.ToString("0"));
        
        if (GameManager.Instance.gemsAmt >= 750) {
            UIManager.Instance.changeButtonColorV2(skillpoint15xButton, "green");
            skillpoint15xButton.GetComponent<Button>().enabled = true;
        } else {
            UIManager.Instance.changeButtonColorV2(skillpoint15xButton, "grey");
            skillpoint15xButton.GetComponent<Button>().enabled = false;
        }

        // 25x Emeralds
        if (!GameManager.Instance.iap3xEmeralds) {
            emerald25xText.text = "+25";
        }else {
            emerald25xText.text = "+75";
        }

        if (GameManager.Instance.gemsAmt >= 450) {
            UIManager.Instance.changeButtonColorV2(emerald25xButton, "green");
            emerald25xButton.GetComponent<Button>().enabled = true;
        } else {
            UIManager.Instance.changeButtonColorV2(emerald25xButton, "grey");
            emerald25xButton.GetComponent<Button>().enabled = false;
        }

        // 125x Emeralds
        if (!GameManager.Instance.iap3xEmeralds) {
            emerald125xText.text = "+125";
        }else {
            emerald125xText.text = "+375";
        }

        if (GameManager.Instance.gemsAmt >= 1500) {
            UIManager.Instance.changeButtonColorV2(emerald125xButton, "green");
            emerald125xButton.GetComponent<Button>().enabled = true;
        } else {
            UIManager.Instance.changeButtonColorV2(emerald125xButton, "grey");
            emerald125xButton.GetComponent<Button>().enabled = false;
        }

        // Recorded last, so Update treats the table as current until the gem total changes again.
        savedGems = GameManager.Instance.gemsAmt;
    }

    /// <summary>
    /// Estimates the gold earned from numKills kills as regular drops plus chest gold, using
    /// GameManager's current drop and chest values. Example with numKills 5000, chest chance 2 and
    /// tech25Lvl 4: drops give 100 chests, and the well gives 5000 * (4 * 0.25 * 0.01) = 50, times
    /// 5 = 250 chests. The total is 5000 drops plus 350 chests' worth of gold.
    /// </summary>
    private double getGoldAmt (int numKills) {
        double goldDrop = GameManager.Instance.getActGoldDrop(false, true) * numKills;
        // getChestChance is treated as a percent. The float count is truncated on the next line,
        // so 99.9 chests count as 99.
        float numChests = (float)numKills * (GameManager.Instance.getChestChance(true) * 0.01f);
        int newNumChests = (int)numChests;
        double chestGold = GameManager.Instance.getActChestGold(false, true) * (double)newNumChests;

        float well = (float)numKills * ((float)GameManager.Instance.tech25Lvl * 0.25f * 0.01f);
        // The cast applies before the multiply, so the well count is truncated first and each
        // counts as 5 chests: 50.6 becomes 50, then 250.
        int wellChests = (int)well * 5;
        double wellChestGold = GameManager.Instance.getActChestGold(false, true) * (double)wellChests;

        double totalGold = goldDrop + chestGold + wellChestGold;

        return totalGold;
    }

    private void Update () {
        // Only gem changes trigger a rebuild. Progress changes that alter payouts while gems stay
        // the same show up on the next enable or gem change.
        if (savedGems != GameManager.Instance.gemsAmt) {
            updateTable();
        }
    }
}
