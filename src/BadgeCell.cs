/*
 * Shows one upgradeable badge, chosen by badgeId, together with the state of its level-up button.
 * updateCell reads the badge's level and paid-for count from GameManager and sets its level cap,
 * stat text and next-level cost. It then colours and enables or disables the button by comparing
 * that cost with GameManager.medAmt. The refresh runs on Start and on every enable, so the cell is
 * current whenever it is shown. Clicking the cell toggles it as BadgeManager's selected item and
 * asks BadgeManager to redraw its table.
 */
using UnityEngine;
using UnityEngine.UI;

public class BadgeCell : MonoBehaviour
{
    [Header("Manually Set Attributes")]
    public int badgeId;  //Must be manually set in the editor

    [Header("Automatically Set Attributes")]
    public Text titleText;
    public Image icon;
    public Text levelText;
    public Text descText;
    public Text statText;
    public GameObject upgButton;
    public Text upgButtonTitle;
    public Text upgCostText;

    /// <summary>
    /// Copied by updateCell from the GameManager level field that matches badgeId. It is compared
    /// with maxLevel to decide whether another level can be bought.
    /// </summary>
    public int currLevel;
    /// <summary>
    /// Copied by updateCell from the matching GameManager PaidFor field, alongside currLevel.
    /// </summary>
    public int paidForAmt;

    /// <summary>
    /// Medal cost of the next level, checked against GameManager.medAmt. Every case makes it a
    /// multiple of currLevel (1x, 2x, 5x, 7x or 10x), so at level 0 it is 0.
    /// </summary>
    public int lvlUpCost;

    /// <summary>
    /// Level cap for the badge, ranging from 2 (badge 14) up to 9999 (badges 1, 3 and 7).
    /// </summary>
    public int maxLevel;
    // Start is called before the first frame update
    void Start()
    {
        // In Unity, OnEnable runs before Start on the first activation, so this call repeats the
        // same refresh once.
        updateCell();
    }

    void OnEnable(){
        updateCell();
    }

    /// <summary>
    /// Toggles selection: clicking a cell that is not selected makes it the selection, and clicking
    /// the selected cell clears the selection to null. updateTable runs in both cases so
    /// BadgeManager can redraw.
    /// </summary>
    public void clickedThis(){
        if(BadgeManager.Instance.selectedTech != this)
        {
            BadgeManager.Instance.selectedTech = this;
        }
        else
        {
            BadgeManager.Instance.selectedTech = null;
        }
        BadgeManager.Instance.updateTable();
    }

    public void updateCell(){
        // Each case reads one pair of GameManager fields and sets the level, cap, stat text and
        // cost. The stat text is a per-level rate times currLevel with a + or - sign, and some
        // cases leave off the % sign. An id outside 1-23 falls to default and changes nothing, so
        // on a fresh cell both currLevel and maxLevel stay 0 and the button shows Max Lvl.
        switch (badgeId)
        {
            case 1:  //  Crit Power
                currLevel = GameManager.Instance.badge1Lvl;
                paidForAmt = GameManager.Instance.badge1PaidFor;
                maxLevel = 9999;
                statText.text = "+"+(250*currLevel)+"%";
                lvlUpCost = currLevel;
                break;
            case 2:  //  Crit Chance
                currLevel = GameManager.Instance.badge2Lvl;
                paidForAmt = GameManager.Instance.badge2PaidFor;
                maxLevel = 15;
                statText.text = "+"+(2*currLevel)+"%";
                lvlUpCost = currLevel;
                break;
            case 3:  //  Health First
                currLevel = GameManager.Instance.badge3Lvl;
                paidForAmt = GameManager.Instance.badge3PaidFor;
                maxLevel = 9999;
                statText.text = "+"+(50*currLevel)+"%";
                lvlUpCost = currLevel;
                break;
            case 4:  //  Health Targeted
                currLevel = GameManager.Instance.badge4Lvl;
                paidForAmt = GameManager.Instance.badge4PaidFor;
                maxLevel = 25;
                statText.text = "+"+(25*currLevel)+"%";
                // Example: at level 3 badge 4 shows +75%, and the next level costs 2*3 = 6 medals.
                lvlUpCost = 2*currLevel;
                break;
            case 5:  //  Range Up
                currLevel = GameManager.Instance.badge5Lvl;
                paidForAmt = GameManager.Instance.badge5PaidFor;
                maxLevel = 10;
                statText.text = "+"+(currLevel);
                lvlUpCost = 2*currLevel;
                break;
            case 6:  //  Attack Speed (no slow)
                currLevel = GameManager.Instance.badge6Lvl;
                paidForAmt = GameManager.Instance.badge6PaidFor;
                maxLevel = 25;
                statText.text = "+"+(25*currLevel)+"%";
                lvlUpCost = 2*currLevel;
                break;
            case 7:  //  Freeze
                currLevel = GameManager.Instance.badge7Lvl;
                paidForAmt = GameManager.Instance.badge7PaidFor;
                maxLevel = 9999;
                statText.text = "+"+(250*currLevel)+"%";
                lvlUpCost = currLevel;
                break;
            case 8:  //  Range Up
                currLevel = GameManager.Instance.badge8Lvl;
                paidForAmt = GameManager.Instance.badge8PaidFor;
                maxLevel = 10;
                statText.text = "+"+(2*currLevel)+"%";
                lvlUpCost = 2*currLevel;
                break;
            case 9:  //  Archer
                currLevel = GameManager.Instance.badge9Lvl;
                paidForAmt = GameManager.Instance.badge9PaidFor;
                maxLevel = 15;
                statText.text = "-"+(3*currLevel)+"%";
                lvlUpCost = currLevel;
                break;
            case 10:  //  Mage
                currLevel = GameManager.Instance.badge10Lvl;
                paidForAmt = GameManager.Instance.badge10PaidFor;
                maxLevel = 15;
                statText.text = "+"+(2*currLevel)+"%";
                lvlUpCost = currLevel;
                break;
            case 11:  //  Rt1
                currLevel = GameManager.Instance.badge11Lvl;
                paidForAmt = GameManager.Instance.badge11PaidFor;
                maxLevel = 15;
                statText.text = "+"+(2*currLevel);
                lvlUpCost = currLevel;
                break;
            case 12:  //  Rt2
                currLevel = GameManager.Instance.badge12Lvl;
                paidForAmt = GameManager.Instance.badge12PaidFor;
                maxLevel = 15;
                statText.text = "-"+(3*currLevel)+"%";
                lvlUpCost = currLevel;
                break;
            case 13:  //  Rt3
                currLevel = GameManager.Instance.badge13Lvl;
                paidForAmt = GameManager.Instance.badge13PaidFor;
                maxLevel = 10;
                statText.text = "+"+(3*currLevel)+"%";
                lvlUpCost = 2*currLevel;
                break;
            case 14:  //  Rt4
                currLevel = GameManager.Instance.badge14Lvl;
                paidForAmt = GameManager.Instance.badge14PaidFor;
                // The lowest cap of all badges; with a cost of 10 per level, going from level 1 to
                // level 2 costs 10 medals.
                maxLevel = 2;
                statText.text = "+"+(currLevel);
                lvlUpCost = 10*currLevel;
                break;
            case 15:  //  Rt5
                currLevel = GameManager.Instance.badge15Lvl;
                paidForAmt = GameManager.Instance.badge15PaidFor;
                maxLevel = 15;
                statText.text = "+"+(2*currLevel)+"%";
                lvlUpCost = currLevel;
                break;
            case 16:  //  Rt6
                currLevel = GameManager.Instance.badge16Lvl;
                paidForAmt = GameManager.Instance.badge16PaidFor;
                maxLevel = 5;
                statText.text = "+"+(2*currLevel)+"%";
                lvlUpCost = 2*currLevel;
                break;
            case 17:  //  Rt7
                currLevel = GameManager.Instance.badge17Lvl;
                paidForAmt = GameManager.Instance.badge17PaidFor;
                maxLevel = 5;
                statText.text = "+"+(2*currLevel)+"%";
                lvlUpCost = currLevel;
                break;
            case 18:  //  Rt8
                currLevel = GameManager.Instance.badge18Lvl;
                paidForAmt = GameManager.Instance.badge18PaidFor;
                maxLevel = 5;
                statText.text = "+"+(currLevel);
                lvlUpCost = 5*currLevel;
                break;
            case 19:  //  Rt9
                currLevel = GameManager.Instance.badge19Lvl;
                paidForAmt = GameManager.Instance.badge19PaidFor;
                maxLevel = 5;
                statText.text = "+"+(currLevel);
                lvlUpCost = 7*currLevel;
                break;
            case 20:    //Chain shot
                currLevel = GameManager.Instance.badge20Lvl;
                paidForAmt = GameManager.Instance.badge20PaidFor;
                maxLevel = 25;
                statText.text = "+"+(10*currLevel)+"%";
                lvlUpCost = 2*currLevel;
                break;
            case 21:    //Armor Shred
                currLevel = GameManager.Instance.badge21Lvl;
                paidForAmt = GameManager.Instance.badge21PaidFor;
                maxLevel = 15;
                statText.text = "-"+(3*currLevel)+"%";
                lvlUpCost = 2*currLevel;
                break;
            case 22:    //Health Drain
                currLevel = GameManager.Instance.badge22Lvl;
                paidForAmt = GameManager.Instance.badge22PaidFor;
                maxLevel = 20;
                statText.text = "+"+(10*currLevel)+"%";
                lvlUpCost = 2*currLevel;
                break;
            case 23:   //Hero Damage
                currLevel = GameManager.Instance.badge23Lvl;
                paidForAmt = GameManager.Instance.badge23PaidFor;
                maxLevel = 5;
                statText.text = "+"+(currLevel);
                lvlUpCost = 5*currLevel;
                break;
            default:
                break;
        }

        // Set after the switch so it uses whatever currLevel the matching case read.
        levelText.text = "Lvl "+currLevel;

        // Below the cap, the button state depends only on whether the player can afford the next
        // level. At or above the cap, the button is grey and disabled whatever the medal count.
        if(currLevel < maxLevel)
        {
            // Equality counts as affordable: 5 medals buy a level costing 5. With a cost of 0 at
            // level 0, the button turns green whenever medAmt is at least 0.
            if(GameManager.Instance.medAmt >= lvlUpCost)
            {
                // Colour and interactable are set together, so in this branch a green button can
                // be pressed and a grey one cannot.
                UIManager.Instance.changeButtonColorV2(upgButton,"green",false); 
                upgButton.GetComponent<Button>().interactable = true;
            }
            else
            {
                UIManager.Instance.changeButtonColorV2(upgButton,"grey",false); 
                upgButton.GetComponent<Button>().interactable = false;
            }
            upgButtonTitle.text = "Lvl +1";
            // The "n0" format adds group separators and no decimals; for example, 1234 becomes
            // 1,234 under an English culture.
            upgCostText.text = lvlUpCost.ToString("n0");
        }
        else
        {
            // A capped badge shows Max Lvl and N/A in place of a cost, and its button can no
            // longer be pressed.
            UIManager.Instance.changeButtonColorV2(upgButton,"grey",false); 
            upgButton.GetComponent<Button>().interactable = false;
            upgButtonTitle.text = "Max Lvl";
            upgCostText.text = "N/A";
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
