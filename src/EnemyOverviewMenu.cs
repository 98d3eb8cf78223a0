/*
 * Drives the enemy panel each frame: a slider for the share of the wave's HP still left, a wave
 * label for whichever mode is running, and the DPS and HP figures of the current foes. updAggHp
 * stores the total the slider divides by (for example, a saved 300 with 120 left shows 0.4).
 * clickedFarmButton toggles the farming flag that farmCheck mirrors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class EnemyOverviewMenu : MonoBehaviour
{
    public static EnemyOverviewMenu Instance;

    public Text waveNum;
    public Text waveDesc;

    public Slider hpSlider;
    public Text dpsText;
    public Text hpText;
    public GameObject farmCheck;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {

    }

    private void OnEnable()
    {

    }

    private double savedMaxHp;
    // A foe came (Enemy.Awake): the live HP of the wave's foes is the bar's new total.
    public void updAggHp()
    {
        savedMaxHp = EnemyManager.Instance.enemyList.Sum(enemy => enemy.currHp);
    }

    public void clickedFarmButton()
    {
        // Flips the shared farming flag, and Update shows the new state on farmCheck.
        if(GameManager.Instance.isFarmingWave)
        {
            GameManager.Instance.isFarmingWave = false;
        }
        else
        {
            GameManager.Instance.isFarmingWave = true;
        }
    }

    void Update()
    {
        farmCheck.SetActive(GameManager.Instance.isFarmingWave);
        // The wave's foes' live HP against their total when they came.
        hpSlider.value = savedMaxHp > 0 ? (float)(EnemyManager.Instance.enemyList.Sum(enemy => enemy.currHp) / savedMaxHp) : 0;
        // The underground mode is checked before the pirate raid, so if both report playing, the
        // underground label wins.
        if (TheUnderground.Instance.playingMiniGame)
        {
            waveNum.text = "Wave " + TheUnderground.Instance.onWaveNum;
            waveDesc.text = "Evil Monsters!";
        } else if (PirateRaid.Instance.playingMiniGame)
        {
            waveNum.text = "Wave " + PirateRaid.Instance.onWaveNum;
            waveDesc.text = "Pirates!";
        } else
        {
            waveNum.text = "Wave " + GameManager.Instance.enemyWaveNum;
            // In a normal wave the first listed foe decides the label: either the number left out
            // of the ten a wave spawns, or BOSS. With no foes listed, the previous text stays.
            if(EnemyManager.Instance.enemyList.Count > 0)
            {
                Enemy tempEnemy = EnemyManager.Instance.enemyList[0];
                if (!tempEnemy.isBoss)
                {
                    waveDesc.text = EnemyManager.Instance.enemyList.Count + "/10";
                }
                else
                {
                    waveDesc.text = "BOSS";
                }
            }
        }

        if (EnemyManager.Instance.enemyList.Count > 0)
        {
            Enemy tempEnemy = EnemyManager.Instance.enemyList[0];

            // Regular foes in a normal wave show GameManager's figures. Bosses and mini-game foes
            // show the first foe's own dps and maxHp, rounded to whole numbers before formatting.
            if (!tempEnemy.isBoss && !TheUnderground.Instance.playingMiniGame && !PirateRaid.Instance.playingMiniGame)
            {
                dpsText.text = UIManager.Instance.convertNumberFormat(GameManager.Instance.getActEnemyDps(false).ToString("0"));
                hpText.text = UIManager.Instance.convertNumberFormat(GameManager.Instance.getActEnemyHp(false).ToString("0"));
            }
            else
            {
                dpsText.text = UIManager.Instance.convertNumberFormat(tempEnemy.dps.ToString("0"));
                hpText.text = UIManager.Instance.convertNumberFormat(tempEnemy.maxHp.ToString("0"));
            }
        }
    }
}
