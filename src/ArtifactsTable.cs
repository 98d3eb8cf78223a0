/*
 * Fills a table of tournament artifact counts and their percentage bonuses from GameManager each
 * time the object is enabled. If all nine artifact levels are zero, OnEnable shows nonePanel and
 * stops. Otherwise it hides nonePanel and writes an amount text and a bonus text for row 0
 * (collections) and for rows 1-9 (levels). Row 0's bonus grows by powers of ten, while rows 1-9
 * grow linearly, each at its own fixed rate. Every bonus number passes through
 * UIManager.convertNumberFormat before it is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArtifactsTable : MonoBehaviour
{
    public GameObject nonePanel;
    public Text artAmt0;
    public Text artAmt1;
    public Text artAmt2;
    public Text artAmt3;
    public Text artAmt4;
    public Text artAmt5;
    public Text artAmt6;
    public Text artAmt7;
    public Text artAmt8;
    public Text artAmt9;
    public Text artBonus0;
    public Text artBonus1;
    public Text artBonus2;
    public Text artBonus3;
    public Text artBonus4;
    public Text artBonus5;
    public Text artBonus6;
    public Text artBonus7;
    public Text artBonus8;
    public Text artBonus9;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Runs on each enable, so the texts show GameManager's values at the moment the table opens
    /// and are not refreshed while it stays open.
    /// </summary>
    void OnEnable(){
       
        // The test covers only levels 1-9; tournArtCollections takes no part in choosing the empty
        // panel.
        if(GameManager.Instance.tournArtLvl1 == 0 
            && GameManager.Instance.tournArtLvl2 == 0 
            && GameManager.Instance.tournArtLvl3 == 0 
            && GameManager.Instance.tournArtLvl4 == 0 
            && GameManager.Instance.tournArtLvl5 == 0 
            && GameManager.Instance.tournArtLvl6 == 0 
            && GameManager.Instance.tournArtLvl7 == 0 
            && GameManager.Instance.tournArtLvl8 == 0 
            && GameManager.Instance.tournArtLvl9 == 0)
        {
            nonePanel.SetActive(true);
            return;
        }

        nonePanel.SetActive(false);

        artAmt0.text = "x"+GameManager.Instance.tournArtCollections;

        // Stays 0 when there are no collections, so row 0 then reads +0% followed by its
        // DPS/HP/Gold label.
        double tempBonus = 0;

        if(GameManager.Instance.tournArtCollections > 0)
        {
            tempBonus = 1;
            // Raises 10 to the collection count by repeated multiplication. For example, 2
            // collections give 1*10*10 = 100, which the *100 below turns into 10000. A double is
            // used because this grows far faster than the linear rows.
            for(int k = 0; k < GameManager.Instance.tournArtCollections; k++)
            {
                tempBonus *= 10;
            }
        }

        tempBonus *= 100;

        // ToString("0") drops any fractional part before the number goes to the formatter.
        artBonus0.text = "+"+UIManager.Instance.convertNumberFormat(tempBonus.ToString("0")) +"% DPS/HP/Gold";

        // Each row multiplies its level by a fixed percent per level (750, 750, 300, 1000, 500,
        // 300, 1250, 1250, 1250 for rows 1-9). For example, level 3 here shows x3 and +2250%.
        int tempTotal1 = 750 * GameManager.Instance.tournArtLvl1;
        artAmt1.text = "x"+GameManager.Instance.tournArtLvl1; 
        artBonus1.text = "+"+UIManager.Instance.convertNumberFormat(tempTotal1.ToString("0")) +"%";

        int tempTotal2 = 750 * GameManager.Instance.tournArtLvl2;
        artAmt2.text = "x"+GameManager.Instance.tournArtLvl2; 
        artBonus2.text = "+"+UIManager.Instance.convertNumberFormat(tempTotal2.ToString("0")) +"%";

        int tempTotal3 = 300 * GameManager.Instance.tournArtLvl3;
        artAmt3.text = "x"+GameManager.Instance.tournArtLvl3; 
        artBonus3.text = "+"+UIManager.Instance.convertNumberFormat(tempTotal3.ToString("0")) +"%";

        int tempTotal4 = 1000 * GameManager.Instance.tournArtLvl4;
        artAmt4.text = "x"+GameManager.Instance.tournArtLvl4; 
        artBonus4.text = "+"+UIManager.Instance.convertNumberFormat(tempTotal4.ToString("0")) +"%";

        int tempTotal5 = 500 * GameManager.Instance.tournArtLvl5;
        artAmt5.text = "x"+GameManager.Instance.tournArtLvl5; 
        artBonus5.text = "+"+UIManager.Instance.convertNumberFormat(tempTotal5.ToString("0")) +"%";

        int tempTotal6 = 300 * GameManager.Instance.tournArtLvl6;
        artAmt6.text = "x"+GameManager.Instance.tournArtLvl6; 
        artBonus6.text = "+"+UIManager.Instance.convertNumberFormat(tempTotal6.ToString("0")) +"%";

        int tempTotal7 = 1250 * GameManager.Instance.tournArtLvl7;
        artAmt7.text = "x"+GameManager.Instance.tournArtLvl7; 
        artBonus7.text = "+"+UIManager.Instance.convertNumberFormat(tempTotal7.ToString("0")) +"%";

        int tempTotal8 = 1250 * GameManager.Instance.tournArtLvl8;
        artAmt8.text = "x"+GameManager.Instance.tournArtLvl8; 
        artBonus8.text = "+"+UIManager.Instance.convertNumberFormat(tempTotal8.ToString("0")) +"%";

        int tempTotal9 = 1250 * GameManager.Instance.tournArtLvl9;
        artAmt9.text = "x"+GameManager.Instance.tournArtLvl9; 
        artBonus9.text = "+"+UIManager.Instance.convertNumberFormat(tempTotal9.ToString("0")) +"%";
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
