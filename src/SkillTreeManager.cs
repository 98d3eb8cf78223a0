/*
 * Drives a skill-tree screen. On Start it fills each SkillTreeSkill in skillTreeList, chosen by
 * its position in the list, with a title, a per-level percentage, text, a level cap and a level
 * read from GameManager. A click on a skill goes to clickedSkillButton, which toggles the
 * selection and moves a highlight. updateSelectedSkillPanel then redraws the detail panel and sets
 * the upgrade button to locked, affordable, unaffordable or maxed. clickedUpgradeButton spends
 * skill points, raises the level on the skill and in the matching GameManager field, and advances
 * an achievement and a quest. Update redraws whenever GameManager's point count differs from the
 * one recorded at the last full redraw.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillTreeManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake so other scripts can reach the manager without a reference; if several exist,
    /// the last one to wake is kept.
    /// </summary>
    public static SkillTreeManager Instance;
    /// <summary>
    /// Positions 0 to 21 get fixed data in Start and map to GameManager level fields in
    /// clickedUpgradeButton, so the inspector order must follow that same mapping.
    /// </summary>
    public List<SkillTreeSkill> skillTreeList;
    /// <summary>
    /// Shown when nothing is selected, hidden as soon as a skill is.
    /// </summary>
    public GameObject noneSelPanel;
    
    public SkillTreeSkill selectedSkill;   // which skill are we currently gonna work on (click on the button to update)
    public GameObject selectedBg;     // skill background when selected (moves with each button click)

    public Text selTitle;           // current selected skill's title
    public Image selIcon;           // current selected skill's icon
    public Text selLevel;           // current selected skill's level
    public Text selDesc;            // current selected skill's description
    public Text selTypeDesc;        // current selected skill's type description

    public Text upgDesc;            // skill to upgrade's to-be-upgraded value
    public GameObject upgButton;    // skill to upgrade's button (turns grey/green)
    public Text buttonTitle;        // skill to upgrade button's title ("Locked", "Lvl +1", "Max Lvl")
    public Text buttonCost;         // skill to upgrade button's skill point cost

    /// <summary>
    /// Point count as of the last full redraw; Update compares GameManager's count against it to
    /// decide when to redraw.
    /// </summary>
    private int savedSPs;

    void Awake () {
        Instance = this;
    }

    // Use this for initialization
    void Start () {
        // Starting with no selection makes the first redraw show only noneSelPanel.
        selectedSkill = null;

        // Indices 0 to 6 apply to all heroes, 7 to 11 to melee, 12 to 16 to range and 17 to 21 to
        // mage; each level is read from GameManager so saved progress carries over, and amount is
        // the percentage gained per level.
        for(int i = 0; i < skillTreeList.Count; i++) {
            SkillTreeSkill s = skillTreeList[i];

            if(i == 0) {
                s.level = GameManager.Instance.treeAll1Lvl;
                s.title = "Dark Assault";
                s.amount = 25;
                s.description = "DPS";
                s.typeDesc = "This skill applies to ALL heroes.";
                s.maxLevel = 99999;
            } else if(i == 1) {
                s.level = GameManager.Instance.treeAll2Lvl;
                s.title = "Holy Health";
                s.amount = 25;
                s.description = "max HP";
                s.typeDesc = "This skill applies to ALL heroes.";
                s.maxLevel = 99999;
            } else if(i == 2) {
                s.level = GameManager.Instance.treeAll3Lvl;
                s.title = "Alchemist";
                s.amount = 25;
                s.description = "enemy gold drop";
                s.typeDesc = "This skill applies to ALL heroes.";
                s.maxLevel = 99999;
            } else if(i == 3) {
                s.level = GameManager.Instance.treeAll4Lvl;
                s.title = "Gold Rush";
                s.amount = 10;
                s.description = "chest gold";
                s.typeDesc = "This skill applies to ALL heroes.";
                s.maxLevel = 99999;
            } else if(i == 4) {
                s.level = GameManager.Instance.treeAll5Lvl;
                s.title = "Demon Fury";
                s.amount = 10;
                s.description = "critical hit damage";
                s.typeDesc = "This skill applies to ALL heroes.";
                s.maxLevel = 99999;
            } else if(i == 5) {
                s.level = GameManager.Instance.treeAll6Lvl;
                s.title = "Rune of Wisdom";
                s.amount = 5;
                s.description = "blueprints from Prestige";
                s.typeDesc = "This skill applies to ALL heroes.";
                s.maxLevel = 99999;
            } else if(i == 6) {
                s.level = GameManager.Instance.treeAll7Lvl;
                s.title = "Dishonored";
                s.amount = 2;
                s.description = "bonus damage to bosses";
                s.typeDesc = "This skill applies to ALL heroes.";
                // Capped at 25 levels, so at 2 per level the shown bonus tops out at +50%.
                s.maxLevel = 25;
            } else if( i == 7) {
                s.level = GameManager.Instance.treeMelee1Lvl;
                s.title = "Melee Surge";
                s.amount = 50f;
                s.description = "DPS";
                s.typeDesc = "This skill only applies to MELEE heroes.";
                s.maxLevel = 99999;
            } else if(i == 8) {
                s.level = GameManager.Instance.treeMelee2Lvl;
                s.title = "Melee Rally";
                s.amount = 75f;
                s.description = "max HP";
                s.typeDesc = "This skill only applies to MELEE heroes.";
                s.maxLevel = 99999;
            } else if(i == 9) { 
                s.level = GameManager.Instance.treeMelee3Lvl;
                s.title = "Foresight";
                s.amount = 0.5f;
                s.description = "evasion chance";
                s.typeDesc = "This skill only applies to MELEE heroes.";
                // At 0.5 per level and a cap of 25, this bonus tops out at +12.50%.
                s.maxLevel = 25;
            } else if(i == 10) {
                s.level = GameManager.Instance.treeMelee4Lvl;
                s.title = "Heavy Blast";
                s.amount = 0.5f;
                s.description = "splash chance";
                s.typeDesc = "This skill only applies to MELEE heroes.";
                s.maxLevel = 25;
            } else if(i == 11) {
                s.level = GameManager.Instance.treeMelee5Lvl;
                s.title = "Paralysis";
                s.amount = 0.2f;
                s.description = "stun chance";
                s.typeDesc = "This skill only applies to MELEE heroes.";
                // At 0.2 per level and a cap of 25, this tops out at +5.00%.
                s.maxLevel = 25;
            } else if(i == 12) {
                s.level = GameManager.Instance.treeRange1Lvl;
                s.title = "Range Surge";
                s.amount = 75f;
                s.description = "DPS";
                s.typeDesc = "This skill only applies to RANGE heroes.";
                s.maxLevel = 99999;
            } else if(i == 13) {
                s.level = GameManager.Instance.treeRange2Lvl;
                s.title = "Range Rally";
                s.amount = 50f;
                s.description = "max HP";
                s.typeDesc = "This skill only applies to RANGE heroes.";
                s.maxLevel = 99999;
            } else if(i == 14) {
                s.level = GameManager.Instance.treeRange3Lvl;
                s.title = "Mystic Aim";
                s.amount = 0.5f;
                s.description = "critical hit chance";
                s.typeDesc = "This skill only applies to RANGE heroes.";
                s.maxLevel = 25;
            } else if(i == 15) {
                s.level = GameManager.Instance.treeRange4Lvl;
                s.title = "Gilded";
                s.amount = 0.5f;
                s.description = "chest drop chance";
                s.typeDesc = "This skill only applies to RANGE heroes.";
                s.maxLevel = 25;
            } else if(i == 16) {
                s.level = GameManager.Instance.treeRange5Lvl;
                s.title = "Explosive Arrow";
                s.amount = 0.2f;
                s.description = "chance to damage all nearby enemies";
                s.typeDesc = "This skill only applies to RANGE heroes.";
                s.maxLevel = 25;
            } else if(i == 17) {
                s.level = GameManager.Instance.treeMage1Lvl;
                s.title = "Mage Surge";
                s.amount = 50f;
                s.description = "DPS";
                s.typeDesc = "This skill only applies to MAGE heroes.";
                s.maxLevel = 99999;
            } else if(i == 18) {
                s.level = GameManager.Instance.treeMage2Lvl;
                s.title = "Mage Rally";
                s.amount = 50f;
                s.description = "max HP";
                s.typeDesc = "This skill only applies to MAGE heroes.";
                s.maxLevel = 99999;
            } else if(i == 19) {
                s.level = GameManager.Instance.treeMage3Lvl;
                s.title = "Clarity";
                s.amount = 0.5f;
                s.description = "mana regen";
                s.typeDesc = "This skill only applies to MAGE heroes.";
                s.maxLevel = 25;
            } else if(i == 20) {
                s.level = GameManager.Instance.treeMage4Lvl;
                s.title = "Holy Magics";
                s.amount = 0.5f;
                s.description = "spell cooldown";
                s.typeDesc = "This skill only applies to MAGE heroes.";
                s.maxLevel = 25;
            } else if(i == 21) {
                s.level = GameManager.Instance.treeMage5Lvl;
                s.title = "Fatal Touch";
                s.amount = 0.2f;
                s.description = "chance to damage all nearby enemies";
                s.typeDesc = "This skill only applies to MAGE heroes.";
                s.maxLevel = 25;
            }

        }

        updateSelectedSkillPanel();
    }

    /// <summary>
    /// Fills the detail panel from selectedSkill, then puts the upgrade button into one of three
    /// states: locked behind a prerequisite, purchasable (green only if the player has enough
    /// points), or at max level. It also records the current point count for Update.
    /// </summary>
    public void updateSelectedSkillPanel() {

        if(selectedSkill == null) {
            noneSelPanel.SetActive(true);
            // This early return skips the savedSPs update at the end, so while nothing is selected
            // Update keeps calling this every frame whenever the point count differs from the last
            // recorded value.
            return;
        } else {
            noneSelPanel.SetActive(false);
        }

        selTitle.text = selectedSkill.title;
        selIcon.sprite = selectedSkill.iconSprite;
        selLevel.text = "Level " + selectedSkill.level;
        // Level 0 and level 1 both display one level's worth: an amount of 25 shows +25% for
        // either, while level 4 shows +100%.
        int tLevel = 1;
        if(selectedSkill.level > 1) {
            tLevel = selectedSkill.level;
        }
        float trueAmount = selectedSkill.amount * tLevel;
        // Whole amounts use "n0", with group separators and no decimals (25 at level 120 gives
        // "3,000"). Fractional ones use "f2" (0.5 at level 3 gives "1.50"). Testing amount rather
        // than trueAmount works because a whole amount times an int level stays whole.
        if(selectedSkill.amount % 1 == 0f) {
            selDesc.text = "+" + trueAmount.ToString("n0") + "% " + selectedSkill.description;
        } else {
            selDesc.text = "+" + trueAmount.ToString("f2") + "% " + selectedSkill.description;
        }
        selTypeDesc.text = selectedSkill.typeDesc;

        // Same format choice for the per-level gain shown beside the upgrade button.
        if(selectedSkill.amount % 1 == 0f) {
            upgDesc.text = "+" + selectedSkill.amount.ToString("n0") + "% " + selectedSkill.description;
        } else {
            upgDesc.text = "+" + selectedSkill.amount.ToString("f2") + "% " + selectedSkill.description;
        }

        // A skill whose previousSkill is itself is a root and never locked; any other skill stays
        // locked while its prerequisite is at level 0, whatever its own level is.
        if(selectedSkill.previousSkill != selectedSkill && selectedSkill.previousSkill.level == 0) {
            UIManager.Instance.changeButtonColorV2(upgButton, "grey", false);
            // Disabling the Button component keeps it visible but not clickable.
            // clickedUpgradeButton checks nothing itself, so these button states are what hold
            // back upgrades that are locked, unaffordable or past the cap.
            upgButton.GetComponent<Button>().enabled = false;

            buttonTitle.text = "Locked";
            buttonCost.text = "N/A";
        } else if(selectedSkill.level < selectedSkill.maxLevel) {
            // Cost is the next level's number: level 0 costs 1 and level 9 costs 10, so reaching
            // level 10 from 0 costs 55 points in total; clickedUpgradeButton deducts the same
            // amount.
            int cost = selectedSkill.level + 1;
            if(GameManager.Instance.spAmt >= cost) {
                UIManager.Instance.changeButtonColorV2(upgButton, "green", false);
                upgButton.GetComponent<Button>().enabled = true;
            } else {
                UIManager.Instance.changeButtonColorV2(upgButton, "grey", false);
                upgButton.GetComponent<Button>().enabled = false;
            }

            buttonTitle.text = "Lvl +1";
            buttonCost.text = cost.ToString("n0");
        } else {
            UIManager.Instance.changeButtonColorV2(upgButton, "grey", false);
            upgButton.GetComponent<Button>().enabled = false;

            buttonTitle.text = "Max Lvl";
            buttonCost.text = "N/A";
        }

        // Recording the count here lets Update skip redraws until points change again.
        savedSPs = GameManager.Instance.spAmt;
    }

    /// <summary>
    /// Called with the pressed skill. Pressing a different skill selects it and moves the highlight
    /// onto it, while pressing the selected skill again clears the selection; either way the panel
    /// is redrawn.
    /// </summary>
    public void clickedSkillButton(SkillTreeSkill thisSkill) {
        if(selectedSkill != thisSkill) {
            // new skill selected
            selectedSkill = thisSkill;

            RectTransform move = thisSkill.gameObject.GetComponent<RectTransform>();
            RectTransform moveBg = selectedBg.GetComponent<RectTransform>();

            // anchoredPosition is relative to each object's own parent and anchors, so copying it
            // lines the highlight up only when it shares them with the buttons; the extra 3 raises
            // it slightly above the button.
            moveBg.anchoredPosition = new Vector2(move.anchoredPosition.x,move.anchoredPosition.y + 3f);

            selectedBg.SetActive(true);
            
        } else {
            // already selected skill re-selected skill (deselect it)
            selectedSkill = null;
            // Hiding the highlight keeps it from marking a skill that is no longer selected.
            selectedBg.SetActive(false);
        }
        updateSelectedSkillPanel();
    }

    /// <summary>
    /// Charges using the level before the increment, so the price matches the cost the button
    /// showed: a skill at level 4 takes 5 points and becomes level 5.
    /// </summary>
    public void clickedUpgradeButton() {
        GameManager.Instance.spAmt -= (selectedSkill.level + 1);
        selectedSkill.level++;

        // Adds one to achievement entry 13 per upgrade and has AchievementManager check it
        // straight away.
        AchievementManager.Instance.listAch[13].currAmt += 1;
        AchievementManager.Instance.checkIfAchComplete(13);

        // Quest progress is counted only while q6Num equals 1.
        if(GameManager.Instance.q6Num == 1) {
            GameManager.Instance.q6CurrVal ++;
            GameManager.Instance.checkQuestStatus();
        }

        // Finds the selected skill's list index by identity; if it is not in the list, listEntry
        // stays 0.
        int listEntry = 0;
        for(int i = 0; i < skillTreeList.Count; i++) {
            SkillTreeSkill cur = skillTreeList[i];

            if(cur == selectedSkill) {
                listEntry = i;
            }
        }

        // Mirrors the index mapping in Start so the saved level stays equal to the skill's own
        // level; indices above 21 match no case and save nothing.
        switch(listEntry) {
            case 0:
                GameManager.Instance.treeAll1Lvl++;
                break;
            case 1:
                GameManager.Instance.treeAll2Lvl++;
                break;
            case 2:
                GameManager.Instance.treeAll3Lvl++;
                break;
            case 3:
                GameManager.Instance.treeAll4Lvl++;
                break;
            case 4:
                GameManager.Instance.treeAll5Lvl++;
                break;
            case 5:
                GameManager.Instance.treeAll6Lvl++;
                break;
            case 6:
                GameManager.Instance.treeAll7Lvl++;
                break;
            case 7:
                GameManager.Instance.treeMelee1Lvl++;
                break;
            case 8:
                GameManager.Instance.treeMelee2Lvl++;
                break;
            case 9:
                GameManager.Instance.treeMelee3Lvl++;
                break;
            case 10:
                GameManager.Instance.treeMelee4Lvl++;
                break;
            case 11:
                GameManager.Instance.treeMelee5Lvl++;
                break;
            case 12:
                GameManager.Instance.treeRange1Lvl++;
                break;
            case 13:
                GameManager.Instance.treeRange2Lvl++;
                break;
            case 14:
                GameManager.Instance.treeRange3Lvl++;
                break;
            case 15:
                GameManager.Instance.treeRange4Lvl++;
                break;
            case 16:
                GameManager.Instance.treeRange5Lvl++;
                break;
            case 17:
                GameManager.Instance.treeMage1Lvl++;
                break;
            case 18:
                GameManager.Instance.treeMage2Lvl++;
                break;
            case 19:
                GameManager.Instance.treeMage3Lvl++;
                break;
            case 20:
                GameManager.Instance.treeMage4Lvl++;
                break;
            case 21:
                GameManager.Instance.treeMage5Lvl++;
                break;
        }

        // Redraws at once so the new level, bonus and next cost show without waiting for Update.
        updateSelectedSkillPanel();
    }
    // Update is called once per frame
    void Update () {
        // update the numbers based on player actions (ie. getting SPs and upgrading skills)
        if(savedSPs != GameManager.Instance.spAmt) {
            // Only a change in points triggers this, so a level change made elsewhere with no
            // point change waits for the next redraw from another path.
            updateSelectedSkillPanel();
        }
        
    }
}
