/*
 * Drives the panel for the hero held in GameManager.Instance.selectedHero. updatePanel copies the
 * hero's name, level, dps, hp, mana, both skill slots, battle stance and minimized state into the
 * UI, and Update calls it every frame so the panel tracks the live hero. Button handlers write
 * back to the hero (useSkill, activeSkillAutocastNum, battleStyle) or move the panel, and the next
 * frame's updatePanel shows the result. The handlers act on thisHero, which only updatePanel sets,
 * so they use the hero from the most recent refresh. On WebGL, Update also lets keys 1 and 2 cast
 * the two skills.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectedHeroMenu : MonoBehaviour
{
    public Text nameText, levelText, dpsText, hpText, manaText;
    public Slider hpSlider, manaSlider;

    public GameObject minimizeButton, maximizeButton, exitButton;
    public GameObject castButton1;
    public Text castButton1Text, castButtonCost1, cantCastDesc1, cantCastTimer1;
    public GameObject cantCastButton1;
    public Text skillTitle1, skillDesc1;
    public GameObject autocastCheckImage1;

    public GameObject castButton2;
    public Text castButton2Text, castButtonCost2, cantCastDesc2, cantCastTimer2;
    public GameObject cantCastButton2;
    public Text skillTitle2, skillDesc2;
    public GameObject autocastCheckImage2;

    public GameObject stanceButton1;
    public GameObject stanceButton2;
    public GameObject stanceButton3;
    public GameObject stanceButton4;

    public GameObject deadCover;

    /// <summary>
    /// Cached from GameManager on each updatePanel call and read by every click handler, so it
    /// stays null until updatePanel has run once.
    /// </summary>
    private Hero thisHero;
    /// <summary>
    /// Records whether minimize or maximize was pressed last; updatePanel uses it to show just one
    /// of the two buttons.
    /// </summary>
    private bool isMinimized = false;

    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        // Refreshes as soon as the panel is shown, so the first visible frame has this hero's data
        // and thisHero is set.
        updatePanel();
    }

    public void updatePanel()
    {
        thisHero = GameManager.Instance.selectedHero;
        nameText.text = thisHero.heroName;
        levelText.text = "Level " + thisHero.level;
        // The dps value is first formatted with no decimals, then passed as a string to
        // UIManager's number formatter.
        dpsText.text = UIManager.Instance.convertNumberFormat(thisHero.getActDps(thisHero.baseDps, true).ToString("0"));

        // Zero or negative hp counts as dead: the text reads DEAD and deadCover is shown over the
        // panel.
        if (thisHero.currHp > 0)
        {
            hpText.text = UIManager.Instance.convertNumberFormat(thisHero.currHp.ToString("0"));
            deadCover.SetActive(false);
        }
        else
        {
            hpText.text = "DEAD";
            deadCover.SetActive(true);
        }
        manaText.text = thisHero.currMana.ToString();

        // Health fraction for the slider, e.g. 250 current of 1000 max gives 0.25. A negative
        // current hp would give a negative fraction, so it is clamped to 0; nothing caps it above.
        double percent = thisHero.currHp / thisHero.getActMaxHp(thisHero.baseDps);
        if (percent <= 0)
        {
            percent = 0;
        }
        hpSlider.value = (float)percent;

        // The same calculation for mana, done in float: 30 of 120 mana gives 0.25.
        float manaPercent = (float)thisHero.currMana / (float)thisHero.getActMaxMana();
        if (manaPercent <= 0)
        {
            manaPercent = 0;
        }
        manaSlider.value = manaPercent;

        skillTitle1.text = thisHero.getSkillTexts(1, 1);
        skillDesc1.text = thisHero.getSkillTexts(1, 2);
        // activeSkillAutocastNum names the one autocast skill (1 or 2, 0 for none), so at most one
        // check image is lit.
        if (thisHero.activeSkillAutocastNum == 1)
        {
            autocastCheckImage1.SetActive(true);
        }
        else
        {
            autocastCheckImage1.SetActive(false);
        }

        // Each skill slot shows one of three states, tested in this order: active, cooldown,
        // ready. Only the ready state shows the cast button. The other two show cantCastButton
        // with the remaining seconds, e.g. 12.7 formatted with n0 reads 13s.
        if (thisHero.activeSkill1ActiveTimer > 0)
        {
            castButton1.SetActive(false);
            cantCastButton1.SetActive(true);
            cantCastDesc1.text = "Active";
            cantCastTimer1.text = thisHero.activeSkill1ActiveTimer.ToString("n0") + "s";
        }
        else if (thisHero.activeSkill1CooldownTimer > 0)
        {
            castButton1.SetActive(false);
            cantCastButton1.SetActive(true);
            cantCastDesc1.text = "Cooldown";
            cantCastTimer1.text = thisHero.activeSkill1CooldownTimer.ToString("n0") + "s";
        }
        else
        {
            castButton1.SetActive(true);
            cantCastButton1.SetActive(false);

            castButtonCost1.text = thisHero.getActSkillCost(1).ToString("n0");
            // The button is enabled only when there is enough mana for the current cost and the
            // hero is alive. Update's key shortcuts test this same Button.enabled flag, so the
            // rule gates the keys too.
            if (thisHero.currMana >= thisHero.getActSkillCost(1) && thisHero.currHp > 0)
            {
                castButton1.GetComponent<Button>().enabled = true;
                UIManager.Instance.changeButtonColorV2(castButton1, "green");
            }
            else
            {
                castButton1.GetComponent<Button>().enabled = false;
                UIManager.Instance.changeButtonColorV2(castButton1, "grey");
            }

            // On WebGL the label shows the hotkey that Update listens for.
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                castButton1Text.text = "Cast (1)";
            }
            else
            {
                castButton1Text.text = "Cast";
            }
        }

        skillTitle2.text = thisHero.getSkillTexts(2, 1);
        skillDesc2.text = thisHero.getSkillTexts(2, 2);
        if (thisHero.activeSkillAutocastNum == 2)
        {
            autocastCheckImage2.SetActive(true);
        }
        else
        {
            autocastCheckImage2.SetActive(false);
        }

        // Skill 2 repeats skill 1's logic with its own timers, cost and widgets.
        if (thisHero.activeSkill2ActiveTimer > 0)
        {
            castButton2.SetActive(false);
            cantCastButton2.SetActive(true);
            cantCastDesc2.text = "Active";
            cantCastTimer2.text = thisHero.activeSkill2ActiveTimer.ToString("n0") + "s";
        }
        else if (thisHero.activeSkill2CooldownTimer > 0)
        {
            castButton2.SetActive(false);
            cantCastButton2.SetActive(true);
            cantCastDesc2.text = "Cooldown";
            cantCastTimer2.text = thisHero.activeSkill2CooldownTimer.ToString("n0") + "s";
        }
        else
        {
            castButton2.SetActive(true);
            cantCastButton2.SetActive(false);

            castButtonCost2.text = thisHero.getActSkillCost(2).ToString("n0");
            if (thisHero.currMana >= thisHero.getActSkillCost(2) && thisHero.currHp > 0)
            {
                castButton2.GetComponent<Button>().enabled = true;
                UIManager.Instance.changeButtonColorV2(castButton2, "green");
            }
            else
            {
                castButton2.GetComponent<Button>().enabled = false;
                UIManager.Instance.changeButtonColorV2(castButton2, "grey");
            }

            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                castButton2Text.text = "Cast (2)";
            }
            else
            {
                castButton2Text.text = "Cast";
            }
        }

        // BATTLE STANCES
        if (thisHero.battleStyle == 0)
            UIManager.Instance.changeButtonColorV2(stanceButton1, "yellow", true);
        else
            UIManager.Instance.changeButtonColorV2(stanceButton1, "green", true);

        // battleStyle 0 to 3 maps to stance buttons 1 to 4. The current one is yellow and the rest
        // green, so a value outside 0 to 3 leaves all four green.
        if (thisHero.battleStyle == 1)
            UIManager.Instance.changeButtonColorV2(stanceButton2, "yellow", true);
        else
            UIManager.Instance.changeButtonColorV2(stanceButton2, "green", true);

        if (thisHero.battleStyle == 2)
            UIManager.Instance.changeButtonColorV2(stanceButton3, "yellow", true);
        else
            UIManager.Instance.changeButtonColorV2(stanceButton3, "green", true);

        if (thisHero.battleStyle == 3)
            UIManager.Instance.changeButtonColorV2(stanceButton4, "yellow", true);
        else
            UIManager.Instance.changeButtonColorV2(stanceButton4, "green", true);

        // MIN / MAX
        if (isMinimized)
        {
            // When minimized, only maximize is shown, so the visible button undoes the current
            // state.
            minimizeButton.SetActive(false);
            maximizeButton.SetActive(true);
        }
        else
        {
            minimizeButton.SetActive(true);
            maximizeButton.SetActive(false);
        }
    }

    public void clickedMinimizeButton()
    {
        isMinimized = true;
        // Minimizing moves the panel 150 local units down and the exit button 15 down.
        // clickedMaximizeButton adds back the same amounts, so the two pairs of offsets must stay
        // matched.
        gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y - 150, gameObject.transform.localPosition.z);
        exitButton.transform.localPosition = new Vector3(exitButton.transform.localPosition.x, exitButton.transform.localPosition.y - 15, exitButton.transform.localPosition.z);
    }

    public void clickedMaximizeButton()
    {
        isMinimized = false;
        gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y + 150, gameObject.transform.localPosition.z);
        exitButton.transform.localPosition = new Vector3(exitButton.transform.localPosition.x, exitButton.transform.localPosition.y + 15, exitButton.transform.localPosition.z);
    }

    public void clickedCastButton1()
    {
        // There is no mana or timer check here; within this class, the key path in Update checks
        // Button.enabled before calling this.
        thisHero.useSkill(1);
    }

    public void clickedCastButton2()
    {
        thisHero.useSkill(2);
    }

    public void clickedAutocastButton1()
    {
        // IF OFF, TURN IT ON
        if (thisHero.activeSkillAutocastNum != 1)
        {
            // Turning skill 1 on replaces any autocast on skill 2, and skill 2's check image is
            // hidden to match.
            thisHero.activeSkillAutocastNum = 1;
            autocastCheckImage1.SetActive(true);
            autocastCheckImage2.SetActive(false);

            // SO THE GAME DOESNT BUG OUT ON FIRST AUTOCAST CLICK
            if (GameManager.Instance.doneTutorial == false)
            {
                // Before the tutorial is done, enabling autocast also casts skill 1 at once; this
                // handler checks neither mana nor timers before the call.
                thisHero.useSkill(1);
            }
        }
        // IF ON, TURN IT OFF
        else
        {
            // Pressing the lit box sets the value to 0, leaving neither skill on autocast.
            thisHero.activeSkillAutocastNum = 0;
            autocastCheckImage1.SetActive(false);
        }
    }

    public void clickedAutocastButton2()
    {
        // IF OFF, TURN IT ON
        if (thisHero.activeSkillAutocastNum != 2)
        {
            // Mirrors clickedAutocastButton1, without the tutorial cast.
            thisHero.activeSkillAutocastNum = 2;
            autocastCheckImage2.SetActive(true);
            autocastCheckImage1.SetActive(false);
        }
        // IF ON, TURN IT OFF
        else
        {
            thisHero.activeSkillAutocastNum = 0;
            autocastCheckImage2.SetActive(false);
        }
    }

    public void clickedStanceButton(int stanceNum)
    {
        // The number is stored as given; updatePanel highlights a button only for 0 to 3.
        thisHero.battleStyle = stanceNum;
    }   

    public void clickedExitButton()
    {
        // Clearing the selection stops the key shortcuts in Update; this handler does not
        // deactivate the panel.
        GameManager.Instance.selectedHero = null;
    }

    // Update is called once per frame
    void Update()
    {
        // The panel is redrawn every frame, so changes made elsewhere to timers, mana or hp appear
        // without explicit refresh calls.
        updatePanel();

        // CHECK IF SKILLS CAN BE USED WITH NUMBERS
        if (Application.platform == RuntimePlatform.WebGLPlayer && GameManager.Instance.doneTutorial == true && GameManager.Instance.selectedHero != null)
        {
            // GetKeyUp fires on the frame the key is released. Because of the else-if, when both
            // keys are released in the same frame only skill 1 is tried.
            if (Input.GetKeyUp(KeyCode.Alpha1))
            {
                if (castButton1.GetComponent<Button>().enabled == true)
                {
                    clickedCastButton1();
                }
            }
            else if (Input.GetKeyUp(KeyCode.Alpha2))
            {
                if (castButton2.GetComponent<Button>().enabled == true)
                {
                    clickedCastButton2();
                }
            }
        }
    }
}
