/*
 * Runs a timed raid mini-game that swaps the main map and the player's active heroes for a
 * temporary battle, then restores them. checkIfCanPlay works out the wave requirement and the
 * four-hour cooldown. It feeds clickedUIButton, which shows the pregame panel with play, a paid
 * refresh or a reason the raid is unavailable. clickedPlayButton starts the cooldown, saves the
 * active hero list and starts a three-second fade; Update then calls loadGame, which moves to the
 * docks map and fields up to five random levelled heroes. endGame undoes that swap, grants exp and
 * rune levels, shows the endgame panel and saves. waveReq is shared state: checkIfCanPlay must set
 * it before getInitEnemyDps reads it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PirateRaid : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts reach whichever PirateRaid woke last.
    /// </summary>
    public static PirateRaid Instance;

    /// <summary>
    /// True during the fade between clickedPlayButton and loadGame; Update polls it to know when to
    /// start the raid.
    /// </summary>
    public bool loadingMiniGame;
    /// <summary>
    /// Set by loadGame and cleared by endGame.
    /// </summary>
    public bool playingMiniGame;

    /// <summary>
    /// Copy of the active heroes taken when play is pressed; endGame puts these back.
    /// </summary>
    public List<Hero> savedActiveHeroesList;
    /// <summary>
    /// Pool of levelled heroes that loadGame draws from.
    /// </summary>
    public List<Hero> newActiveHeroesList;

    public GameObject mapDocks;

    /// <summary>
    /// Reset to 0 by loadGame; endGame counts kills as five less than this value.
    /// </summary>
    public int onWaveNum;
    /// <summary>
    /// Starting enemy DPS for the raid, computed by getInitEnemyDps from waveReq.
    /// </summary>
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
    public Text endgameTitleRune1;
    public Text endgameTitleRune2;
    public Text endgameTitleRune3;
    public Text endgameRune1Bonus1;
    public Text endgameRune2Bonus1;
    public Text endgameRune3Bonus1;
    public Text endgameRune1Bonus2;
    public Text endgameRune2Bonus2;
    public Text endgameRune3Bonus2;

    /// <summary>
    /// Zeroed when play is pressed; endGame scales whatever these hold by the badge22 bonus and
    /// adds them to the artifact levels.
    /// </summary>
    public int rewardRune1;
    public int rewardRune2;
    public int rewardRune3;

    bool readyToPlay;
    /// <summary>
    /// Seconds since play was pressed; loadGame runs once this reaches 3.
    /// </summary>
    float loadingTimer;

    /// <summary>
    /// Wave the player must pass to raid, set by checkIfCanPlay and never below 500.
    /// </summary>
    int waveReq;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Compounds enemyDps from 1 for waveReq/2 - 1 steps, so the 500 floor gives at least 249
    /// steps. The multiplier depends on the step's tier, with a larger jump every 50th step up to
    /// 50 and every 25th step after that. Each product is rounded to a whole number and bumped by 1
    /// if unchanged. Example: step 1 gives 1.16, which rounds to 1 and is bumped to 2; step 2 gives
    /// 2.32, which rounds to 2 and is bumped to 3.
    /// </summary>
    void getInitEnemyDps()
    {
        enemyDps = 1;

        for (int i = 1; i < waveReq / 2; i++)
        {
            float incr = 1f;
            if (i > 2000)
            {
                incr = 1.155f;
                if (i % 25 == 0)
                    incr = 1.70f;
            }
            else if (i > 1000)
            {
                incr = 1.14f;
                if (i % 25 == 0)
                    incr = 1.65f;
            }
            else if (i > 500)
            {
                incr = 1.145f;
                if (i % 25 == 0)
                    incr = 1.675f;
            }
            else if (i > 200)
            {
                incr = 1.15f;
                if (i % 25 == 0)
                    incr = 1.70f;
            }
            else if (i > 50)
            {
                incr = 1.155f;
                if (i % 25 == 0)
                    incr = 1.725f;
            }
            else
            {
                incr = 1.16f;
                if (i % 50 == 0)
                    incr = 1.75f;
            }

            double lastEnemyDps = enemyDps;
            enemyDps *= incr;
            enemyDps = Math.Round(enemyDps, 0);

            // Due to rounding, we're bumping this a bit
            if (enemyDps == lastEnemyDps)
                enemyDps++;
        }
    }

    public void checkIfCanPlay()
    {
        if (LoginManager.Instance.isConnectedPlayfab)
        {
            // The requirement is half the highest wave, cut 3% per badge21 level. Example: highest
            // wave 2000 at badge level 2 gives 1000 × 0.94 = 940.
            waveReq = GameManager.Instance.statHighestWave / 2;
            if (GameManager.Instance.badge21Lvl > 0)
            {
                waveReq = (int)(waveReq * (1f - GameManager.Instance.badge21Lvl * 0.03f));
            }

            // The floor also catches the tiny or negative values that high badge21 levels produce.
            if (waveReq < 500)
                waveReq = 500;

            if (GameManager.Instance.enemyWaveNum > waveReq)
            {
                // The last raid time is stored as a string and parsed back to compare with server
                // time; 14400 seconds is four hours.
                int totalSecs = (int)(GameManager.Instance.currServerTime - Convert.ToDateTime(GameManager.Instance.lastPirateRaidTime)).TotalSeconds;

                if (totalSecs >= 14400)
                {
                    uiButtonTimer.text = "Play!";
                    readyToPlay = true;
                }
                else
                {
                    TimeSpan ts = TimeSpan.FromSeconds(14400 - totalSecs);
                    // Shows the remaining cooldown; for example, 5400 seconds left reads 1h 30m.
                    uiButtonTimer.text = string.Format("{0:D1}h {1:D1}m", ts.Hours, ts.Minutes);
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
    /// Hides all four choice controls first, so only the one matching the current state is shown
    /// again below.
    /// </summary>
    public void clickedUIButton()
    {
        playButton.SetActive(false);
        cantPlayButton.SetActive(false);
        replayTextGo.SetActive(false);
        replayButton.SetActive(false);

        UIManager.Instance.blackbg.SetActive(true);
        pregamePanel.gameObject.SetActive(true);

        // Refreshes waveReq, readyToPlay and the timer text that the branches below read.
        checkIfCanPlay();
        commIcon.sprite = UIManager.Instance.commIcons[GameManager.Instance.commIcon];
        if (readyToPlay)
        {
            playButton.SetActive(true);
        }
        else
        {
            if (LoginManager.Instance.isConnectedPlayfab)
            {
                if (GameManager.Instance.enemyWaveNum > waveReq)
                {
                    // cant play, but we can refresh it for 150 gems
                    int totalSecs = (int)(GameManager.Instance.currServerTime - Convert.ToDateTime(GameManager.Instance.lastPirateRaidTime)).TotalSeconds;

                    if (totalSecs < 14400)
                    {
                        replayTextGo.SetActive(true);
                        // Reuses the countdown text that checkIfCanPlay just wrote.
                        replayText.text = "Refreshing:\n" + uiButtonTimer.text;
                        replayButton.SetActive(true);

                        // Below 150 gems the button is greyed and its Button component disabled;
                        // clickedReplayButton does not check the balance itself.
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

    /// <summary>
    /// Spends 150 gems and backdates the last raid to five hours ago, past the four-hour cooldown,
    /// so the reopened panel offers Play.
    /// </summary>
    public void clickedReplayButton()
    {
        GameManager.Instance.gemsAmt -= 150;
        GameManager.Instance.lastPirateRaidTime = Convert.ToString(GameManager.Instance.currServerTime.AddHours(-5));

        clickedUIButton();
    }

    /// <summary>
    /// getInitEnemyDps relies on waveReq, which checkIfCanPlay set when the panel opened. Writing
    /// the current server time here starts the next cooldown.
    /// </summary>
    public void clickedPlayButton()
    {
        UIManager.Instance.closeBlackBg();

        GameManager.Instance.lastPirateRaidTime = Convert.ToString(GameManager.Instance.currServerTime);
        if (GameManager.Instance.m5Num == 5)
        {
            GameManager.Instance.m5CurrVal++;
            GameManager.Instance.checkMissionStatus();
        }

        loadingTimer = 0;
        UIManager.Instance.prestigeWhiteBg.SetActive(true);
        UIManager.Instance.prestigeWhiteBg.GetComponent<Image>().canvasRenderer.SetAlpha(0.0f);
        // This three-second fade matches the three seconds Update waits before calling loadGame.
        UIManager.Instance.prestigeWhiteBg.GetComponent<Image>().CrossFadeAlpha(1.0f, 3.0f, false);
        loadingMiniGame = true;

        // Copied, so loadGame removing heroes from activeHeroes leaves this list intact.
        savedActiveHeroesList = new List<Hero>(GameManager.Instance.activeHeroes);

        rewardRune1 = 0;
        rewardRune2 = 0;
        rewardRune3 = 0;

        getInitEnemyDps();

        // Disable hero menu
        UIManager.Instance.heroMenuButton.enabled = false;

        GameManager.Instance.restartWave();
    }

    /// <summary>
    /// Reverses loadGame: it restores the main map, removes raid enemies and heroes, and returns
    /// the saved heroes to the positions loadGame recorded with currHp at 0. Then it grants
    /// rewards, shows the endgame panel, refreshes the cooldown text and saves.
    /// </summary>
    public void endGame()
    {
        UIManager.Instance.listMaps[GameManager.Instance.onMapNum].SetActive(true);
        mapDocks.SetActive(false);

        SoundManager.Instance.playReward();

        // Kill all enemies
        for (int i = 0; i < EnemyManager.Instance.enemyList.Count; i++)
        {
            Enemy enemy = EnemyManager.Instance.enemyList[i];
            Destroy(enemy.gameObject);
        }
        EnemyManager.Instance.enemyList.Clear();

        // Walks backwards, so each removal takes the last element and leaves the indices still to
        // visit unchanged.
        for (int i = GameManager.Instance.activeHeroes.Count; i > 0; i--)
        {
            var hero = GameManager.Instance.activeHeroes[i - 1];
            GameManager.Instance.activeHeroes.Remove(hero);
            hero.isActiveHero = false;
            hero.stopHeroAttStuff();
            hero.transform.position = new Vector3(0, 30, 0);
            if (hero == GameManager.Instance.selectedHero)
                GameManager.Instance.selectedHero = null;
        }
        GameManager.Instance.numAliveHeroes = 0;
        // Restored from a copy, so savedActiveHeroesList stays separate from the live list.
        GameManager.Instance.activeHeroes = new List<Hero>(savedActiveHeroesList);

        for (int i = 0; i < GameManager.Instance.activeHeroes.Count; i++)
        {
            var hero = GameManager.Instance.activeHeroes[i];
            hero.currHp = 0;
            hero.isActiveHero = true;
            hero.transform.position = hero.preMiniGamePosition;
        }

        loadingMiniGame = false;
        playingMiniGame = false;

        // Enable hero menu
        UIManager.Instance.heroMenuButton.enabled = true;

        GameManager.Instance.restartWave();

        // Show rewards in endgame menu
        int actualKills = onWaveNum - 5;
        // Example: onWaveNum 25 gives 20 kills and, at 10 exp each, +200 comm exp.
        endgameKills.text = actualKills.ToString("0");

        endgameCommIcon.sprite = UIManager.Instance.commIcons[GameManager.Instance.commIcon];
        int newCommExp = actualKills * 10;
        GameManager.Instance.addNewCommExp(newCommExp);
        endgameCommExp.text = "+" + newCommExp.ToString("0") + " exp";

        // Update more stats..
        AchievementManager.Instance.listAch[24].currAmt += actualKills;
        AchievementManager.Instance.checkIfAchComplete(24);

        // Check for rune bonus
        float runeBonus = 1 + GameManager.Instance.badge22Lvl * 0.10f;
        // Each badge22 level adds 10%, and the product is truncated. Example: 7 runes at level 3
        // give 7 × 1.3 = 9.1, so 9.
        rewardRune1 = (int)(rewardRune1 * runeBonus);
        rewardRune2 = (int)(rewardRune2 * runeBonus);
        rewardRune3 = (int)(rewardRune3 * runeBonus);

        GameManager.Instance.artifact1Lvl += rewardRune1;
        GameManager.Instance.artifact2Lvl += rewardRune2;
        GameManager.Instance.artifact3Lvl += rewardRune3;

        endgameTitleRune1.text = "Rune of Power (x" + rewardRune1 + ")";
        endgameTitleRune2.text = "Rune of Wealth (x" + rewardRune2 + ")";
        endgameTitleRune3.text = "Rune of Knowledge (x" + rewardRune3 + ")";

        // Shown rates per rune: Power adds 5% to DPS and HP, Wealth 5% and 2%, and Knowledge 2%
        // and 0.25%, the last printed to two decimals.
        endgameRune1Bonus1.text = "+" + (rewardRune1 * 5).ToString("0") + "% DPS";
        endgameRune1Bonus2.text = "+" + (rewardRune1 * 5).ToString("0") + "% HP";
        endgameRune2Bonus1.text = "+" + (rewardRune2 * 5).ToString("0") + "% Gold Drop";
        endgameRune2Bonus2.text = "+" + (rewardRune2 * 2).ToString("0") + "% Chest Gold";
        endgameRune3Bonus1.text = "+" + (rewardRune3 * 2).ToString("0") + "% Blueprints";
        endgameRune3Bonus2.text = "+" + (rewardRune3 * 0.25f).ToString("f2") + "% Skillpoints";

        UIManager.Instance.blackbg.SetActive(true);
        endgamePanel.gameObject.SetActive(true);

        // Re-run so the main UI button shows the new four-hour countdown.
        checkIfCanPlay();

        DataManager.Instance.saveData(false);
    }

    /// <summary>
    /// Called by Update after the fade. Moves to the docks map, clears enemies and the current
    /// heroes, then fields up to five random heroes with level above 0 at full HP and mana.
    /// </summary>
    public void loadGame()
    {
        mapDocks.SetActive(true);
        UIManager.Instance.listMaps[GameManager.Instance.onMapNum].SetActive(false);

        for (int i = 0; i < EnemyManager.Instance.enemyList.Count; i++)
        {
            Enemy enemy = EnemyManager.Instance.enemyList[i];
            Destroy(enemy.gameObject);
        }
        EnemyManager.Instance.enemyList.Clear();

        for (int i = GameManager.Instance.activeHeroes.Count; i > 0; i--)
        {
            var hero = GameManager.Instance.activeHeroes[i - 1];

            // Recorded so endGame can return each hero to where it stood.
            hero.preMiniGamePosition = hero.transform.position;

            GameManager.Instance.activeHeroes.Remove(hero);
            hero.isActiveHero = false;
            hero.stopHeroAttStuff();
            hero.transform.position = new Vector3(0, 30, 0);
            if (hero == GameManager.Instance.selectedHero)
                GameManager.Instance.selectedHero = null;
        }
        GameManager.Instance.numAliveHeroes = 0;

        newActiveHeroesList.Clear();
        for (int i = 0; i < HeroManager.Instance.heroList.Count; i++)
        {
            var hero = HeroManager.Instance.heroList[i];
            if (hero.level > 0)
            {
                newActiveHeroesList.Add(hero);
            }
        }
        // Pick 5 random heroes
        for (int i = 0; i < 5; i++)
        {
            // With fewer than five levelled heroes the pool runs out early and the remaining picks
            // are skipped.
            if (newActiveHeroesList.Count > 0)
            {
                int randomIndex = UnityEngine.Random.Range(0, newActiveHeroesList.Count);
                Hero newActiveHero = newActiveHeroesList[randomIndex];

                int count = GameManager.Instance.activeHeroes.Count;
                // Slot comes from how many heroes are already placed: the first goes at the
                // centre, then two pairs at y 5 and y 2.
                if (count == 0)
                {
                    newActiveHero.gameObject.transform.position = new Vector3(0, 3.5f);
                }
                else if (count == 1)
                {
                    newActiveHero.gameObject.transform.position = new Vector3(-1.5f, 5.0f);
                }
                else if (count == 2)
                {
                    newActiveHero.gameObject.transform.position = new Vector3(1.5f, 5.0f);
                }
                else if (count == 3)
                {
                    newActiveHero.gameObject.transform.position = new Vector3(-1.5f, 2.0f);
                }
                else if (count == 4)
                {
                    newActiveHero.gameObject.transform.position = new Vector3(1.5f, 2.0f);
                }

                // Removing the pick from the pool stops the same hero being chosen twice.
                newActiveHeroesList.Remove(newActiveHero);
                GameManager.Instance.activeHeroes.Add(newActiveHero);
                GameManager.Instance.numAliveHeroes++;
                newActiveHero.isActiveHero = true;

                newActiveHero.currHp = newActiveHero.getActMaxHp(newActiveHero.baseDps);
                newActiveHero.currMana = newActiveHero.getActMaxMana();
                newActiveHero.targetPosition = newActiveHero.gameObject.transform.position;
            }
        }

        loadingMiniGame = false;
        playingMiniGame = true;

        onWaveNum = 0;
        EnemyManager.Instance.hellWaitTimer = 3.0f;

        // Disable hero menu
        UIManager.Instance.heroMenuButton.enabled = false;

        UIManager.Instance.prestigeWhiteBg.SetActive(false);
    }

    private void Update()
    {
        // loadGame clears loadingMiniGame, so it runs only once per press of play.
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
}
