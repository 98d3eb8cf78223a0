// The fight (issue 5): waves, bosses, drops, the hero panels and the two mini-games, played through
// the typed commands from the start.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts a new game through Play, sets GameManager fields directly to reach a state
/// quickly, then moves time on with Until or wait and checks objects and shown text.
/// </summary>
public class FightTests
{
    /// <summary>
    /// Both read the singleton at each use instead of storing it, so a use after play.Restart sees
    /// whatever instance is current then.
    /// </summary>
    static Hero hero1 { get { return HeroManager.Instance.hero1; } }
    static EnemyManager em { get { return EnemyManager.Instance; } }

    [Fact]
    public void WavesAdvanceAndEveryTenthIsABoss()
    {
        using (Play play = new Play())
        {
            // The next wave is 10, a boss wave.
            Play.gm.enemyWaveNum = 9;
            // Strong enough for the wave 10 boss's 1,000 HP.
            Play.gm.iap3xDpsHpBonus = 9;
            // Waits until wave 10 has spawned its foes, so the list is not read while still empty.
            play.Until(() => Play.gm.enemyWaveNum == 10 && em.enemyList.Count > 0);
            string o = play.Do("show EnemyOverviewMenu");
            // A boss wave holds one foe only.
            Assert.Single(em.enemyList);
            Assert.True(em.enemyList[0].isBoss);
            Assert.Contains("waveNum: \"Wave 10\"", o);
            Assert.Contains("waveDesc: \"BOSS\"", o);
            // 100 times wave 10's growth of 10.
            Assert.Contains("hpText: \"1.00K\"", o);
            Assert.Contains("hpSlider: slider 1", o);
            // The boss's max HP is GameManager's boss HP value, getActEnemyHp(true).
            Assert.Equal(Play.gm.getActEnemyHp(true), em.enemyList[0].maxHp);
            // The overview's bar falls as the boss loses HP.
            Enemy boss = em.enemyList[0];
            play.Until(() => boss.currHp < boss.maxHp);
            // The short wait lets the overview refresh its bar from the boss's current HP before
            // it is read.
            play.Do("wait 0.02");
            // Compared to 3 decimal places; the bar's value is the boss's HP fraction.
            Assert.Equal(boss.currHp / boss.maxHp, EnemyOverviewMenu.Instance.hpSlider.value, 3);

            // Wave 11 is a normal wave of ten foes.
            play.Until(() => Play.gm.enemyWaveNum == 11 && em.enemyList.Count == 10);
            Assert.DoesNotContain(em.enemyList, e => e.isBoss);
            Assert.Equal(11, Play.gm.statHighestWave);
            o = play.Do("show EnemyOverviewMenu");
            Assert.Contains("waveDesc: \"10/10\"", o);
            Assert.Contains("hpSlider: slider 1", o);
        }
    }

    [Fact]
    public void CoinsPayGoldAndTheFarmToggleKeepsTheWave()
    {
        using (Play play = new Play())
        {
            // A fresh game: wave 1, 1 DPS, 10 HP a foe and the farm mark off.
            string o = play.Do("show EnemyOverviewMenu");
            Assert.Contains("waveNum: \"Wave 1\"", o);
            Assert.Contains("dpsText: \"1\"", o);
            Assert.Contains("hpText: \"10\"", o);
            Assert.Contains("farmCheck: hidden", o);

            // Only the middle coin of a kill pays.
            play.Until(() => Play.gm.goldAmt > 0);
            // Gold equals one plain drop, getActGoldDrop(false, false), after the first gold
            // arrives.
            Assert.Equal(Play.gm.getActGoldDrop(false, false), Play.gm.goldAmt);

            Assert.Contains("farmCheck: shown", play.Do("click EnemyOverviewMenu.clickedFarmButton\nshow EnemyOverviewMenu"));
            Assert.True(Play.gm.isFarmingWave);
            // The wave is held at 1 while farming, though it has been cleared.
            play.Until(() => Play.gm.commCurrExp >= 12);
            Assert.Equal(1, Play.gm.enemyWaveNum);
            // The cleared wave came again: ten more foes, two of them already down.
            Assert.Equal(20 - Play.gm.commCurrExp, em.enemyList.Count);

            // The settings' farm toggle turns it off, and the mark with it.
            Assert.Contains("farmCheck: hidden", play.Do("click ButtonHeaderMenu#6\nclick SettingsManager.clickedFarm\nshow EnemyOverviewMenu"));
            Assert.False(Play.gm.isFarmingWave);
            // With farming off the game moves on to wave 2.
            play.Until(() => Play.gm.enemyWaveNum == 2);
        }
    }

    [Fact]
    public void AnEvilChestDropsChestsThatPayGold()
    {
        using (Play play = new Play())
        {
            // With tech25Lvl at 404 the test expects every foe of wave 2 to be an evil chest.
            Play.gm.tech25Lvl = 404;
            play.Until(() => Play.gm.enemyWaveNum == 2 && em.enemyList.Count == 10);
            Assert.All(em.enemyList, e => Assert.True(e.isEvilChest));

            // The pool is copied before any drop, so the chests checked later are the same
            // objects.
            GameObject[] chests = UIManager.Instance.poolGoldChests.ToArray();
            play.Until(() => chests.Any(c => c.activeSelf));
            GameObject[] dropped = chests.Where(c => c.activeSelf).ToArray();
            // Exactly five chests drop.
            Assert.Equal(5, dropped.Length);
            double gold = Play.gm.goldAmt;
            // Once every dropped chest is inactive again, each has added one chest's gold.
            play.Until(() => !dropped.Any(c => c.activeSelf));
            // Compared to 6 decimal places, since the gold is a double summed five times.
            Assert.Equal(gold + 5 * Play.gm.getActChestGold(false, false), Play.gm.goldAmt, 6);
        }
    }

    [Fact]
    public void AllHeroesDeadRestartsTheWave()
    {
        using (Play play = new Play())
        {
            // The starting hero meets wave 101's foes.
            Play.gm.enemyWaveNum = 100;
            play.Until(() => Play.gm.enemyWaveNum == 101 && em.enemyList.Count > 0);
            // Hero 1 has taken damage once wave 101's foes exist.
            Assert.True(hero1.currHp < hero1.getActMaxHp(hero1.baseDps));
            // The hero fell to the first blow and the wave started again with the team revived.
            play.Until(() => hero1.currHp == hero1.getActMaxHp(hero1.baseDps));
            // The starting team is hero 1 alone, so one alive hero means it was revived.
            Assert.Equal(1, Play.gm.numAliveHeroes);
            // The wave did not advance.
            Assert.Equal(101, Play.gm.enemyWaveNum);
            Assert.Equal(10, em.enemyList.Count);
            // All ten foes are new ones outside the game area, so the wave spawned again from the
            // start.
            Assert.All(em.enemyList, e => Assert.False(e.isInGameArea));
        }
    }

    [Fact]
    public void TappingAHeroSelectsItAndAFloorTapMovesIt()
    {
        using (Play play = new Play())
        {
            // At the start a tap on Hero#2 selects nothing; only Hero#1 opens the panel.
            play.Do("tap Hero#2");
            Assert.Null(Play.gm.selectedHero);
            string o = play.Do("tap Hero#1\nshow SelectedHeroMenu");
            Assert.Same(hero1, Play.gm.selectedHero);
            Assert.DoesNotContain("(hidden)", o);
            Assert.Contains("nameText: \"Knight\"", o);

            // A floor tap at x 4, y 1 while hero 1 is selected orders it there.
            play.Do("tap 4 1");
            Assert.True(hero1.clickedToMove);
            play.Until(() => !hero1.clickedToMove);
            // The hero stops exactly on the tapped point, then clickedToMove clears.
            Assert.Equal(new Vector3(4, 1, 0), hero1.transform.position);

            // The exit button hides the panel and clears the selection.
            Assert.Contains("(hidden)", play.Do("click SelectedHeroMenu.clickedExitButton\nshow SelectedHeroMenu"));
            Assert.Null(Play.gm.selectedHero);
        }
    }

    [Fact]
    public void TheSelectedHeroPanelCastsAutocastsAndSetsStances()
    {
        using (Play play = new Play())
        {
            string o = play.Do("tap Hero#1\nclick SelectedHeroMenu.clickedCastButton1\nshow SelectedHeroMenu");
            // Skill 1 costs 40, so the full 100 mana falls to 60.
            Assert.Equal(60, hero1.currMana);
            Assert.Contains("cantCastDesc1: \"Active\"", o);
            // Skill 1 stays active for 10 s.
            Assert.Contains("cantCastTimer1: \"10s\"", o);
            Assert.Contains("dpsText: \"40\"", o);
            // 60 mana is short of skill 2's 80.
            Assert.Contains("(button disabled)", play.Do("click SelectedHeroMenu.clickedCastButton2"));
            // The timer is still 0, so skill 2 was not cast.
            Assert.Equal(0, hero1.activeSkill2ActiveTimer);

            // After its 10 s active, skill 1 goes on a 20 s cooldown.
            o = play.Do("wait 10\nshow SelectedHeroMenu");
            Assert.Contains("cantCastDesc1: \"Cooldown\"", o);
            Assert.Contains("cantCastTimer1: \"20s\"", o);

            o = play.Do("click SelectedHeroMenu.clickedAutocastButton2\nshow SelectedHeroMenu");
            Assert.Contains("autocastCheckImage2: shown", o);
            // With 60 mana left, the autocast of skill 2 fires only once mana reaches its 80;
            // Until waits for that.
            play.Until(() => hero1.activeSkill2ActiveTimer > 0);
            Assert.Contains("cantCastDesc2: \"Active\"", play.Do("show SelectedHeroMenu"));

            play.Do("click SelectedHeroMenu.clickedStanceButton 3");
            Assert.Equal(3, hero1.battleStyle);

            o = play.Do("click SelectedHeroMenu.clickedMinimizeButton\nshow SelectedHeroMenu");
            Assert.Contains("maximizeButton: shown", o);
            Assert.Contains("minimizeButton: hidden", o);
            o = play.Do("click SelectedHeroMenu.clickedMaximizeButton\nshow SelectedHeroMenu");
            Assert.Contains("minimizeButton: shown", o);
            // Maximizing puts the panel back at y 0.
            Assert.Equal(0, UIManager.Instance.selectedHeroMenu.transform.localPosition.y);

            // The dead cover lies over the autocasts, stances and the combat style of a fallen hero.
            hero1.currHp = 0;
            // The short wait lets the panel show the death before the three clicks, each of which
            // must be refused.
            o = play.Do("wait 0.02\nclick SelectedHeroMenu.clickedAutocastButton2\nclick SelectedHeroMenu.clickedStanceButton 0\nclick CombatStyleButton\nshow SelectedHeroMenu");
            Assert.Contains("deadCover: shown", o);
            // Split gives one piece more than there are matches: 4 pieces mean 3 hidden buttons,
            // one per click.
            Assert.Equal(3, o.Split("(button hidden)").Length - 1);
            // Autocast and stance are unchanged by the refused clicks.
            Assert.Equal(2, hero1.activeSkillAutocastNum);
            Assert.Equal(3, hero1.battleStyle);
        }
    }

    [Fact]
    public void KeysOneAndTwoCastOnTheWebBuild()
    {
        // Runs as the web build, where keys 1 and 2 cast and the cast buttons name them.
        using (Play play = new Play("WebGLPlayer"))
        {
            Play.gm.doneTutorial = true;
            string o = play.Do("tap Hero#1\nshow SelectedHeroMenu");
            Assert.Contains("castButton1Text: \"Cast (1)\"", o);
            Assert.Contains("castButton2Text: \"Cast (2)\"", o);
            // Skill 2 costs 80, leaving 20 of the 100 mana.
            play.Do("key 2");
            Assert.True(hero1.activeSkill2ActiveTimer > 0);
            Assert.Equal(20, hero1.currMana);
            // 20 mana is short of skill 1's 40.
            play.Do("key 1");
            Assert.Equal(0, hero1.activeSkill1ActiveTimer);
        }
    }

    [Fact]
    public void TheCombatStylePanelSetsTheStance()
    {
        using (Play play = new Play())
        {
            string o = play.Do("tap Hero#1\nclick CombatStyleButton\nclick CombatStylePanel.clickedButton 2\nshow CombatStylePanel");
            Assert.Equal(2, hero1.battleStyle);
            // The check numbers run one above the style: style 2 shows check3.
            Assert.Contains("check3: shown", o);
            Assert.Contains("check1: hidden", o);
        }
    }

    [Fact]
    public void TheMiniGameButtonsShowTheirStateFromTheStartAndCountDown()
    {
        using (Play play = new Play())
        {
            // The mini-games need waves 150 and 500.
            Assert.Equal("Wave 150\nReq", TheUnderground.Instance.uiButtonTimer.text);
            Assert.Equal("Wave 500\nReq", PirateRaid.Instance.uiButtonTimer.text);
            // Wave 501 passes both needs.
            Play.gm.enemyWaveNum = Play.gm.statHighestWave = 501;
            // The time is stored as text; setting it 10800 - 30 s in the past leaves 30 s of the
            // 10800 s wait this test expects.
            Play.gm.lastUndergroundTime = System.Convert.ToString(Play.gm.currServerTime.AddSeconds(30 - 10800));
            // One second on, 29 s remain; seconds are not shown, so it reads 0h 0m.
            Assert.Contains("uiButtonTimer: \"0h 0m\"", play.Do("wait 1\nshow TheUnderground"));
            Assert.Contains("uiButtonTimer: \"Play!\"", play.Do("show PirateRaid"));
            // 30 s more passes the end of the wait.
            Assert.Contains("uiButtonTimer: \"Play!\"", play.Do("wait 30\nshow TheUnderground"));
        }
    }

    [Fact]
    public void TheUndergroundFromTheButtonThroughPlayToTheEndPanel()
    {
        using (Play play = new Play())
        {
            TheUnderground u = TheUnderground.Instance;
            // Wave 151 passes the 150 needed.
            Play.gm.enemyWaveNum = Play.gm.statHighestWave = 151;
            // Raised bonuses make the hero strong enough to clear several rounds.
            Play.gm.iap3xDpsHpBonus = 81;
            Play.gm.iap3xComboBonus = 6561;
            string o = play.Do("click TheUnderground.clickedUIButton\nshow TheUnderground");
            Assert.Contains("uiButtonTimer: \"Play!\"", o);
            Assert.Contains("playButton: shown", o);

            // 2.5 s after play the game is still loading behind the white fade.
            play.Do("click TheUnderground.clickedPlayButton\nwait 2.5");
            Assert.True(u.loadingMiniGame);
            Assert.True(UIManager.Instance.prestigeWhiteBg.activeSelf);
            play.Until(() => u.playingMiniGame);
            Assert.True(u.mapHell.activeSelf);
            // Only hero 1 is on the mini-game's team.
            Assert.Equal(new[] { hero1 }, Play.gm.activeHeroes);

            // Foes come one at a time.
            play.Until(() => em.enemyList.Count == 1);
            Assert.Equal(1, u.onWaveNum);
            // The first foe is as strong as main wave 75 (74 steps for waveReq 150).
            Assert.Equal(229400, em.enemyList[0].dps);
            Assert.Contains("waveDesc: \"Evil Monsters!\"", play.Do("show EnemyOverviewMenu"));
            // A second press on play while playing finds the button hidden.
            Assert.Contains("(button hidden)", play.Do("click TheUnderground.clickedPlayButton"));
            play.Until(() => u.onWaveNum >= 3);
            // Each cleared round gives one aura reward, so rewards total the rounds cleared,
            // onWaveNum - 1.
            Assert.Equal(u.rewardDmgAura + u.rewardHpAura + u.rewardGoldAura, u.onWaveNum - 1);

            // The second argument gives Until a far larger limit than elsewhere, since the whole
            // run must end.
            play.Until(() => u.endgamePanel.activeSelf, 600);
            o = play.Do("show TheUnderground");
            int kills = u.onWaveNum - 1;
            Assert.Contains("endgameKills: \"" + kills + "\"", o);
            // 30 commander exp a kill: 10 kills show +300 exp.
            Assert.Contains("endgameCommExp: \"+" + kills * 30 + " exp\"", o);
            Assert.Contains("endgameTitleDmg: \"Aura of Damage (x" + Play.gm.auraDmgLvl + ")\"", o);
            // 5% gold per gold aura level: level 3 shows +15% Gold.
            Assert.Contains("endgameAuraGold: \"+" + Play.gm.auraGoldLvl * 5 + "% Gold\"", o);
            Assert.True(Play.gm.auraDmgLvl + Play.gm.auraHpLvl + Play.gm.auraGoldLvl > 0);
            // The button shows the next wait, counted in hours from 2h.
            Assert.Contains("uiButtonTimer: \"2h ", o);
            Assert.False(u.playingMiniGame);
            Assert.False(u.mapHell.activeSelf);
            // The hero comes back alive after the run.
            Assert.True(hero1.currHp > 0);
        }
    }

    [Fact]
    public void ThePirateRaidFromTheButtonThroughPlayAndARefreshForGems()
    {
        using (Play play = new Play())
        {
            PirateRaid p = PirateRaid.Instance;
            Play.gm.enemyWaveNum = Play.gm.statHighestWave = 501;
            // Very large bonuses and tech levels let the hero clear pirates at this strength.
            Play.gm.iap3xDpsHpBonus = Play.gm.iap3xComboBonus = 14348907;
            Play.gm.tech1Lvl = Play.gm.tech2Lvl = 2000;
            play.Do("click PirateRaid.clickedUIButton\nclick PirateRaid.clickedPlayButton");
            play.Until(() => p.playingMiniGame);
            Assert.True(p.mapDocks.activeSelf);
            // Pirates come five at a time.
            play.Until(() => em.enemyList.Count == 5);
            // The first pirate is as strong as main wave 250 (249 steps for waveReq 500).
            Assert.Equal(2.723393671333984E+17, em.enemyList[0].dps);
            Assert.Contains("waveDesc: \"Pirates!\"", play.Do("show EnemyOverviewMenu"));

            play.Until(() => p.endgamePanel.activeSelf, 600);
            string o = play.Do("show PirateRaid");
            // Kills are onWaveNum less the first five: 12 gives 7.
            int kills = p.onWaveNum - 5;
            Assert.True(kills > 0);
            // Each kill gives one rune, so the three counts add up to the kills.
            Assert.Equal(kills, p.rewardRune1 + p.rewardRune2 + p.rewardRune3);
            // Rune 1's reward was added to artifact1Lvl, which started at 0.
            Assert.Equal(p.rewardRune1, Play.gm.artifact1Lvl);
            Assert.Contains("endgameKills: \"" + kills + "\"", o);
            Assert.Contains("endgameTitleRune2: \"Rune of Wealth (x" + Play.gm.artifact2Lvl + ")\"", o);
            Assert.Contains("uiButtonTimer: \"3h ", o);

            // 149 gems is one short of the 150 refresh price.
            Play.gm.gemsAmt = 149;
            o = play.Do("click UIManager.closeBlackBg\nclick PirateRaid.clickedUIButton\nshow PirateRaid");
            // The refresh page counts down the 3 h wait.
            Assert.Contains("replayText: \"Refreshing:\\n3h ", o);
            Assert.Contains("(button disabled)", play.Do("click PirateRaid.clickedReplayButton"));
            Play.gm.gemsAmt = 150;
            o = play.Do("click UIManager.closeBlackBg\nclick PirateRaid.clickedUIButton\nclick PirateRaid.clickedReplayButton\nshow PirateRaid");
            // The refresh spends all 150 gems and readies the raid at once.
            Assert.Equal(0, Play.gm.gemsAmt);
            Assert.Contains("uiButtonTimer: \"Play!\"", o);
            Assert.Contains("playButton: shown", o);
            // After a refresh the replay button is hidden, so a second click spends nothing.
            Assert.Contains("(button hidden)", play.Do("click PirateRaid.clickedReplayButton"));
            Assert.Equal(0, Play.gm.gemsAmt);
        }
    }

    [Theory]
    [InlineData("TheUnderground", 151)]
    [InlineData("PirateRaid", 501)]
    public void QuittingDuringAMiniGameSavesThePlayersTeam(string game, int wave)
    {
        using (Play play = new Play())
        {
            // With six heroes at level 1 the mini-game can field a team of five.
            foreach (Hero h in HeroManager.Instance.heroList.Take(6)) h.level = 1;
            Play.gm.enemyWaveNum = Play.gm.statHighestWave = wave;
            play.Do("click " + game + ".clickedUIButton\nclick " + game + ".clickedPlayButton");
            play.Until(() => Play.gm.activeHeroes.Count == 5);
            // Restarting in the middle of a run: the next start has the player's own team, hero 1
            // alone, not the run's five.
            play.Restart();
            Assert.Equal(new[] { hero1 }, Play.gm.activeHeroes);
        }
    }
}
