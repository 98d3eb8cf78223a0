/*
 * Runs a timed side mode in which a random squad of up to five levelled heroes fights on a
 * separate map, then restores the normal game and pays out aura levels. checkIfCanPlay gates entry
 * on a wave requirement and a three-hour cooldown measured against server time. clickedUIButton
 * opens the pre-game panel. clickedPlayButton starts a three-second fade that Update counts down
 * before calling loadGame. loadGame swaps the map and heroes. endGame reverses that swap, relying
 * on savedActiveHeroesList and each hero's preMiniGamePosition recorded during the start-up. It
 * then converts the reward counters and saves.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TheUnderground : MonoBehaviour
{
    public static TheUnderground Instance;

    /// <summary>
    /// True only during the three-second fade between clickedPlayButton and loadGame; Update polls
    /// it to know when to load.
    /// </summary>
    public bool loadingMiniGame;
    public bool playingMiniGame;
    /// <summary>
    /// Snapshot of the normal squad taken at start so endGame can put the same heroes back after
    /// the temporary squad is removed.
    /// </summary>
    public List<Hero> savedActiveHeroesList;
    public List<Hero> newActiveHeroesList;
    public GameObject mapHell;
    /// <summary>
    /// Counter the enemy side is expected to advance. endGame treats onWaveNum - 1 as the kill
    /// count, so it is reset to 0 in loadGame.
    /// </summary>
    public int onWaveNum;
    public double enemyDps;

    public GameObject uiButton;
    public Text uiButtonTimer;
    public GameObject pregamePanel;
    public Image commIcon;
    public GameObject playButton;
    public GameObject cantPlayButton;
    public Text cantPlayText;
    public GameObject replayTextGo;
    public Text replayText;
    public GameObject replayButton;
    public GameObject endgamePanel;
    public Text endgameKills;
    public Image endgameCommIcon;
    public Text endgameCommExp;
    public Text endgameTitleDmg;
    public Text endgameTitleHp;
    public Text endgameTitleGold;
    public Text endgameAuraDmg;
    public Text endgameAuraHp;
    public Text endgameAuraGold;
    public int rewardDmgAura;
    public int rewardHpAura;
    public int rewardGoldAura;
    bool readyToPlay;
    float loadingTimer;
    /// <summary>
    /// Minimum enemyWaveNum needed to enter, computed in checkIfCanPlay and also used by
    /// getInitEnemyDps to size the starting difficulty.
    /// </summary>
    int waveReq;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Builds the starting enemy damage by compounding a per-step multiplier for every i from 1 up
    /// to waveReq / 2 - 1. The bands are 1.16 up to step 50 (1.75 on multiples of 50), and smaller
    /// rates with multiples-of-25 spikes beyond that. Must run after checkIfCanPlay has set
    /// waveReq.
    /// </summary>
    void getInitEnemyDps()
    {
        enemyDps = 1;

        for (int i = 1; i < waveReq / 2; i++)
        {
            float enemyDpsMultiplier = 1;

            if (i > 2000)
            {
                enemyDpsMultiplier = 1.155f;
                if (i % 25 == 0)
                {
                    enemyDpsMultiplier = 1.7f;
                }
            }

            else if (i > 1000)
            {
                enemyDpsMultiplier = 1.14f;
                if (i % 25 == 0)
                {
                    enemyDpsMultiplier = 1.65f;
                }
            }

            else if (i > 500)
            {
                enemyDpsMultiplier = 1.145f;
                if (i % 25 == 0)
                {
                    enemyDpsMultiplier = 1.675f;
                }
            }

            else if (i > 200)
            {
                enemyDpsMultiplier = 1.15f;
                if (i % 25 == 0)
                {
                    enemyDpsMultiplier = 1.7f;
                }
            }

            else if (i > 50)
            {
                enemyDpsMultiplier = 1.155f;
                if (i % 25 == 0)
                {
                    enemyDpsMultiplier = 1.725f;
                }
            }

            else
            {
                enemyDpsMultiplier = 1.16f;
                if (i % 50 == 0)
                {
                    enemyDpsMultiplier = 1.75f;
                }
            }

            double oldEnemyDps = enemyDps;
            enemyDps *= enemyDpsMultiplier;

            // Rounding keeps the value whole. At small values it would stall, e.g. 1 * 1.16 = 1.16
            // rounds back to 1. The check below then forces +1, so the first steps go 1→2→3→4→5 (4
            // * 1.16 = 4.64 rounds to 5) and the value always rises.
            enemyDps = Math.Round(enemyDps);

            if (enemyDps == oldEnemyDps)
            {
                enemyDps += 1;
            }
        }
    }

    public void checkIfCanPlay()
    {
        if (LoginManager.Instance.isConnectedPlayfab)
        {
            // The requirement starts at half the best wave ever reached, e.g. a best wave of 400
            // gives 200.
            waveReq = GameManager.Instance.statHighestWave / 2;

            if (GameManager.Instance.badge21Lvl > 0)
            {
                // Each badge21 level removes 3% of the requirement before truncation. One level
                // turns 200 into roughly 194, and the cast drops any fraction.
                float newWaveReq = waveReq;
                newWaveReq *= (1 - (GameManager.Instance.badge21Lvl * 0.03f));
                waveReq = (int)newWaveReq;
            }

            // Floor applied after the badge discount, so the requirement can never fall below wave
            // 150 however low the best wave or high the badge.
            if (waveReq < 150)
            {
                waveReq = 150;
            }

            if (GameManager.Instance.enemyWaveNum > waveReq)
            {
                // Elapsed time since the last entry, from the stored string parsed back with
                // Convert.ToDateTime. 10800 seconds is three hours, so with 7200 seconds elapsed
                // the label shows "1h 0m".
                int secondsSince = (int)(GameManager.Instance.currServerTime - Convert.ToDateTime(GameManager.Instance.lastUndergroundTime)).TotalSeconds;
                if (secondsSince >= 10800)
                {
                    uiButtonTimer.text = "Play!";
                    readyToPlay = true;
                }

                else
                {
                    TimeSpan t = TimeSpan.FromSeconds(10800 - secondsSince);
                    uiButtonTimer.text = string.Format("{0:D1}h {1:D1}m", t.Hours, t.Minutes);
                    readyToPlay = false;
                }
            }

            else
            {
                uiButtonTimer.text = "Wave " + waveReq + "\nReq";
                readyToPlay = false;
            }
        }

        else
        {
            uiButtonTimer.text = "N/A";
            readyToPlay = false;
        }
    }

    /// <summary>
    /// Opens the pre-game panel. It first hides all four outcome widgets, then re-runs
    /// checkIfCanPlay so readyToPlay and the timer text are current before deciding which widget to
    /// reveal.
    /// </summary>
    public void clickedUIButton()
    {
        playButton.SetActive(false);
        cantPlayButton.SetActive(false);
        replayTextGo.SetActive(false);
        replayButton.SetActive(false);

        UIManager.Instance.blackbg.SetActive(true);

        pregamePanel.gameObject.SetActive(true);
        checkIfCanPlay();
        commIcon.sprite = UIManager.Instance.commIcons[GameManager.Instance.commIcon];

        if (readyToPlay == true)
        {
            playButton.SetActive(true);
        }

        else
        {
            // These branches repeat the checks in checkIfCanPlay to tell the reasons apart:
            // cooldown still running (offer a gem refresh), wave too low, or no server connection.
            if (LoginManager.Instance.isConnectedPlayfab)
            {
                if (GameManager.Instance.enemyWaveNum > waveReq)
                {
                    int secondsSince = (int)(GameManager.Instance.currServerTime - Convert.ToDateTime(GameManager.Instance.lastUndergroundTime)).TotalSeconds;
                    if (secondsSince < 10800)
                    {
                        replayTextGo.SetActive(true);
                        // Reuses the countdown text that checkIfCanPlay just wrote into
                        // uiButtonTimer.
                        replayText.text = "Refreshing:\n" + uiButtonTimer.text;
                        replayButton.SetActive(true);

                        // The refresh costs 150 gems. Below that the button is greyed and its
                        // Button component disabled, which is the only guard before
                        // clickedReplayButton deducts the gems.
                        if (GameManager.Instance.gemsAmt >= 150)
                        {
                            UIManager.Instance.changeButtonColorV2(replayButton, "green", false);
                            replayButton.GetComponent<Button>().enabled = true;
                        }

                        else
                        {
                            UIManager.Instance.changeButtonColorV2(replayButton, "grey", false);
                            replayButton.GetComponent<Button>().enabled = false;
                        }
                    }
                }

                else
                {
                    cantPlayButton.SetActive(true);
                    cantPlayText.text = "Wave " + waveReq + " Required";
                }
            }

            else
            {
                cantPlayButton.SetActive(true);
                cantPlayText.text = "Not Connected to Server";
            }         
        }
    }

    public void clickedReplayButton()
    {
        GameManager.Instance.gemsAmt -= 150;
        // Backdating the last entry by five hours puts secondsSince above 10800, so the
        // clickedUIButton call below finds readyToPlay true and shows the play button.
        GameManager.Instance.lastUndergroundTime = Convert.ToString(GameManager.Instance.currServerTime.AddHours(-5));

        clickedUIButton();
    }

    public void clickedPlayButton()
    {
        UIManager.Instance.closeBlackBg();

        // Starting the mode stamps the cooldown immediately, before any loading, so leaving
        // mid-run still consumes the three hours.
        GameManager.Instance.lastUndergroundTime = Convert.ToString(GameManager.Instance.currServerTime);

        // The same increment is applied when the m5Num mission slot is 2 or 5. The two checks
        // cannot both pass, so at most one step is counted per start.
        if (GameManager.Instance.m5Num == 2)
        {
            GameManager.Instance.m5CurrVal += 1;
            GameManager.Instance.checkMissionStatus();
        }

        if (GameManager.Instance.m5Num == 5)
        {
            GameManager.Instance.m5CurrVal += 1;
            GameManager.Instance.checkMissionStatus();
        }


        loadingTimer = 0;

        //do transition stuff
        UIManager.Instance.prestigeWhiteBg.SetActive(true);
        UIManager.Instance.prestigeWhiteBg.GetComponent<Image>().canvasRenderer.SetAlpha(0);
        // The white overlay fades in over 3 seconds, matching the 3-second threshold in Update
        // that triggers loadGame once the screen is covered.
        UIManager.Instance.prestigeWhiteBg.GetComponent<Image>().CrossFadeAlpha(1, 3, false);

        loadingMiniGame = true;

        // Copied into a new list because loadGame empties GameManager.activeHeroes. Keeping a
        // reference would lose the normal squad.
        savedActiveHeroesList = new List<Hero>(GameManager.Instance.activeHeroes);
        rewardDmgAura = 0;
        rewardHpAura = 0;
        rewardGoldAura = 0;

        getInitEnemyDps();


        UIManager.Instance.heroMenuButton.enabled = false;
        GameManager.Instance.restartWave();

    }

    /// <summary>
    /// Tears down the run and restores the saved squad. It then turns the counters into rewards and
    /// shows the results panel. It depends on loadGame having stored each hero's
    /// preMiniGamePosition.
    /// </summary>
    public void endGame()
    {
        UIManager.Instance.listMaps[GameManager.Instance.onMapNum].SetActive(true);
        mapHell.SetActive(false);
        SoundManager.Instance.playReward();

        //destroy enemies
        for (int i = 0; i < EnemyManager.Instance.enemyList.Count; i++)
        {
            Enemy enem = EnemyManager.Instance.enemyList[i];
            // Destroy only takes effect at the end of the frame, so the list itself is cleared
            // separately afterwards to stop other code iterating dead enemies.
            Destroy(enem.gameObject);
        }

        EnemyManager.Instance.enemyList.Clear();

        //destroy, deactivate heroes
        for (int i = GameManager.Instance.activeHeroes.Count; i > 0; i--)
        {
            Hero hero = GameManager.Instance.activeHeroes[i - 1];
            GameManager.Instance.activeHeroes.Remove(hero);
            hero.isActiveHero = false;
            hero.stopHeroAttStuff();
            hero.transform.position = new Vector3(0, 30, 0);

            if (hero == GameManager.Instance.selectedHero)
            {
                GameManager.Instance.selectedHero = null;
            }
        }

        GameManager.Instance.numAliveHeroes = 0;

        GameManager.Instance.activeHeroes = new List<Hero>(savedActiveHeroesList);

        for (int i = 0; i < GameManager.Instance.activeHeroes.Count; i++)
        {
            Hero hero = GameManager.Instance.activeHeroes[i];
            // Restored heroes come back with zero hit points rather than their pre-run health,
            // before restartWave runs below.
            hero.currHp = 0;
            hero.isActiveHero = true;
            hero.transform.position = hero.preMiniGamePosition;
        }

        loadingMiniGame = false;

        playingMiniGame = false;

        UIManager.Instance.heroMenuButton.enabled = true;
        GameManager.Instance.restartWave();

        int kills = onWaveNum - 1;

        endgameKills.text = kills.ToString("0");
        endgameCommIcon.sprite = UIManager.Instance.commIcons[GameManager.Instance.commIcon];

        // Each kill is worth 30 commander experience; a final onWaveNum of 21 means 20 kills and
        // 600 exp.
        int commExpEarned = kills * 30;
        GameManager.Instance.addNewCommExp(commExpEarned);
        endgameCommExp.text = "+" + commExpEarned.ToString("0") + " exp";

        AchievementManager.Instance.listAch[20].currAmt += onWaveNum - 1;
        AchievementManager.Instance.checkIfAchComplete(20);

        // Each badge22 level adds 10% to aura rewards, applied after the counters are quartered.
        // With 10 damage counts and badge level 2: 10 * 0.25 = 2.5, times 1.2 = 3 aura levels.
        float auraMultiplier = 1 + (GameManager.Instance.badge22Lvl * 0.1f);

        float rewardDmgAuraF = rewardDmgAura;
        rewardDmgAuraF *= 0.25f;
        rewardDmgAuraF *= auraMultiplier;
        // The cast truncates, so fewer than 4 counts at multiplier 1 yield no aura level for that
        // type.
        rewardDmgAura = (int)rewardDmgAuraF;

        float rewardHpAuraF = rewardHpAura;
        rewardHpAuraF *= 0.25f;
        rewardHpAuraF *= auraMultiplier;
        rewardHpAura = (int)rewardHpAuraF;

        float rewardGoldAuraF = rewardGoldAura;
        rewardGoldAuraF *= 0.25f;
        rewardGoldAuraF *= auraMultiplier;
        rewardGoldAura = (int)rewardGoldAuraF;

        GameManager.Instance.auraDmgLvl += rewardDmgAura;
        GameManager.Instance.auraHpLvl += rewardHpAura;
        GameManager.Instance.auraGoldLvl += rewardGoldAura;

        AchievementManager.Instance.listAch[21].currAmt += rewardDmgAura + rewardHpAura + rewardGoldAura;
        AchievementManager.Instance.checkIfAchComplete(21);

        endgameTitleDmg.text = "Aura of Damage (x" + rewardDmgAura + ")";
        endgameTitleHp.text = "Aura of Health (x" + rewardHpAura + ")";
        endgameTitleGold.text = "Aura of Gold (x" + rewardGoldAura + ")";

        // Each aura level is displayed as 5%, so 3 damage levels read "+15% DPS".
        endgameAuraDmg.text = "+" + (rewardDmgAura * 5).ToString("0") + "% DPS";
        endgameAuraHp.text = "+" + (rewardHpAura * 5).ToString("0") + "% HP";
        endgameAuraGold.text = "+" + (rewardGoldAura * 5).ToString("0") + "% Gold";

        UIManager.Instance.blackbg.SetActive(true);

        endgamePanel.gameObject.SetActive(true);
        // Refreshes the button label so it shows the new three-hour countdown set when the run
        // started.
        checkIfCanPlay();

        DataManager.Instance.saveData(false);
    }

    void Update()
    {
        if (loadingMiniGame)
        {
            loadingTimer += Time.deltaTime;
            if (loadingTimer >= 3)
            {
                loadingTimer = 0;
                loadGame();
            }
        }
    }

    /// <summary>
    /// Swaps in the separate map and replaces the squad. It records each current hero's position
    /// for endGame, removes every active hero, and then draws up to five distinct heroes with level
    /// above zero. If fewer than five qualify, all of them are used.
    /// </summary>
    public void loadGame()
    {
        mapHell.SetActive(true);
        UIManager.Instance.listMaps[GameManager.Instance.onMapNum].SetActive(false);

        for (int i = 0; i < EnemyManager.Instance.enemyList.Count; i++)
        {
            Enemy enem = EnemyManager.Instance.enemyList[i];
            Destroy(enem.gameObject);
        }

        EnemyManager.Instance.enemyList.Clear();

        //destroy, deactivate heroes
        for (int i = GameManager.Instance.activeHeroes.Count; i > 0; i--)
        {
            Hero hero = GameManager.Instance.activeHeroes[i - 1];
            // Must be saved before the hero is moved off-screen below, or endGame would return it
            // to the parking spot.
            hero.preMiniGamePosition = hero.transform.position;
            GameManager.Instance.activeHeroes.Remove(hero);
            hero.isActiveHero = false;
            hero.stopHeroAttStuff();
            hero.transform.position = new Vector3(0, 30, 0);

            if (hero == GameManager.Instance.selectedHero)
            {
                GameManager.Instance.selectedHero = null;
            }
        }

        GameManager.Instance.numAliveHeroes = 0;

        // Reused as a pool of candidates. Drawn heroes are removed from it, so no hero is picked
        // twice.
        newActiveHeroesList.Clear();

        for (int i = 0; i < HeroManager.Instance.heroList.Count; i++)
        {
            Hero hero = HeroManager.Instance.heroList[i];
            if (hero.level > 0)
            {
                newActiveHeroesList.Add(hero);
            }
        }

        for (int i = 0; i < 5; i++)
        {
            if (newActiveHeroesList.Count > 0)
            {
                int randomIndex = UnityEngine.Random.Range(0, newActiveHeroesList.Count);
                Hero hero = newActiveHeroesList[randomIndex];

                // The number of heroes already placed picks the slot. The first goes to the
                // centre, then the upper left, upper right, lower left and lower right.
                int count = GameManager.Instance.activeHeroes.Count;
                if (count == 0)
                {
                    hero.gameObject.transform.position = new Vector3(0, 3.5f);
                }

                if (count == 1)
                {
                    hero.gameObject.transform.position = new Vector3(-1.5f, 5);
                }

                if (count == 2)
                {
                    hero.gameObject.transform.position = new Vector3(1.5f, 5);
                }

                if (count == 3)
                {
                    hero.gameObject.transform.position = new Vector3(-1.5f, 2);
                }

                if (count == 4)
                {
                    hero.gameObject.transform.position = new Vector3(1.5f, 2);
                }

                newActiveHeroesList.Remove(hero);
                GameManager.Instance.activeHeroes.Add(hero);
                GameManager.Instance.numAliveHeroes += 1;
                hero.isActiveHero = true;
                // Drawn heroes start at full health and mana, unlike the restored squad in
                // endGame.
                hero.currHp = hero.getActMaxHp(hero.baseDps);
                hero.currMana = hero.getActMaxMana();
                hero.targetPosition = hero.gameObject.transform.position;
            }
        }

        loadingMiniGame = false;
        playingMiniGame = true;

        onWaveNum = 0;
        // Sets a three-second wait on the enemy side and asks for a boss, and onWaveNum starts
        // from zero for this run's count.
        EnemyManager.Instance.hellWaitTimer = 3;
        EnemyManager.Instance.needNewBoss = true;

        UIManager.Instance.heroMenuButton.enabled = false;
        UIManager.Instance.prestigeWhiteBg.SetActive(false);
    }
}
