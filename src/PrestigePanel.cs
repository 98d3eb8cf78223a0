/*
 * Shows what a prestige would grant (blueprints and skillpoints) and which wave a partial reset
 * returns to, all computed from the current enemy wave. The panel refreshes when it is enabled,
 * and again whenever the wave number differs from the value cached at the last refresh. The two
 * button handlers close the black background and start a partial or a full prestige. The early
 * prestige button is hidden once the highest wave reached is 100 or more.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrestigePanel : MonoBehaviour
{

    public Text bpAmtText;
    public Text spAmtText;
    public GameObject earlyPrestigeButton;
    public Text partialResetWaveText;
    /// <summary>
    /// Wave number at the last refresh; Update compares against it to decide when to refresh again.
    /// </summary>
    private int saveWave;

    void Start()
    {
    }

    private void OnEnable()
    {
        updatePanel();
    }

    public void clickedPartialButton()
    {
        UIManager.Instance.closeBlackBg();
        GameManager.Instance.doPrestige(false);
    }

    public void clickedFullButton()
    {
        UIManager.Instance.closeBlackBg();
        GameManager.Instance.doPrestige(true);
    }

    void updatePanel()
    {
        if (GameManager.Instance.statHighestWave >= 100)
        {
            earlyPrestigeButton.SetActive(false);
        }
        else
        {
            earlyPrestigeButton.SetActive(true);
        }

        double bpAmt = GameManager.Instance.getPrestigeGems(GameManager.Instance.enemyWaveNum);
        bpAmtText.text = "+" + UIManager.Instance.convertNumberFormat(bpAmt.ToString("0")) + " blueprints";

        //Skillpoint count
        int spamt = GameManager.Instance.getPrestigeSkillpointAmt(GameManager.Instance.enemyWaveNum - 1);
        spAmtText.text = "+" + UIManager.Instance.convertNumberFormat(spamt.ToString("0")) + " skillpoints";

        // A partial reset keeps (10 + tech22Lvl) percent of the completed waves; e.g. at wave 51
        // with level 5, 50 * 0.15 = 7.5, which is truncated to wave 7.
        int tmpTech22Amt = 10 + GameManager.Instance.tech22Lvl;
        float tmptech22Percent = tmpTech22Amt * 0.01f;
        float tmpPartialReset = (GameManager.Instance.enemyWaveNum - 1) * tmptech22Percent;

        int truncatedPartialReset = (int)tmpPartialReset;

        partialResetWaveText.text = "Back to wave " + truncatedPartialReset;

        saveWave = GameManager.Instance.enemyWaveNum;
    }

    private void Update()
    {
        //to account for timeSkip        
        if (saveWave != GameManager.Instance.enemyWaveNum)
        {
            updatePanel();
        }
        
    }
}
