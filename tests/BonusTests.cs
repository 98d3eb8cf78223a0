// Techs, badges and skill-tree skills act in the fight by the amounts their screens show (issue 12),
// and the main waves grow as the mini-games' starting strength.
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class BonusTests
{
    static GameManager gm { get { return Play.gm; } }
    static Hero hero1 { get { return HeroManager.Instance.hero1; } }
    static EnemyManager em { get { return EnemyManager.Instance; } }

    // From full mana at wave 1 hero n casts skill 2, waits 8 s and casts skill 1: skill 2's
    // cooldown and duration as cast, then the mana after the wait and skill 1's cooldown.
    static float[] Casts(Play play, int n)
    {
        Hero h = HeroManager.Instance.heroList[n - 1];
        gm.enemyWaveNum = 1;
        gm.restartWave();
        play.Do("tap Hero#" + n + "\nclick SelectedHeroMenu.clickedCastButton2");
        float[] r = { h.activeSkill2CooldownTimer, h.activeSkill2ActiveTimer };
        play.Do("wait 8");
        int mana = h.currMana;
        play.Do("click SelectedHeroMenu.clickedCastButton1");
        return new[] { r[0], r[1], mana, h.activeSkill1CooldownTimer };
    }

    // Hero h alone fights wave 5: how many enemies its first blow hurt.
    static int FirstBlow(Play play, Hero h)
    {
        gm.activeHeroes.ForEach(x => x.isActiveHero = false);
        gm.activeHeroes = new List<Hero> { h };
        h.isActiveHero = true;
        gm.enemyWaveNum = 5;
        gm.restartWave();
        play.Until(() => em.enemyList.Count == 10);
        Enemy[] wave = em.enemyList.ToArray();
        play.Until(() => wave.Any(e => e.currHp < e.maxHp));
        return wave.Count(e => e.currHp < e.maxHp);
    }

    [Fact]
    public void TechsActInTheFight()
    {
        using (Play play = new Play())
        {
            // +100% crit damage, 100% double gold; +25% mana and move speed, -25% cooldowns and damage taken.
            gm.tech3Lvl = 10;
            gm.tech8Lvl = 200;
            gm.tech10Lvl = gm.tech11Lvl = gm.tech12Lvl = gm.tech13Lvl = gm.tech14Lvl = 25;
            play.Do("tap Hero#1\ntap 0 -3");
            float y = hero1.transform.position.y;
            play.Do("wait 1");
            Assert.Equal(2.5 * 1.25, y - hero1.transform.position.y, 3);
            play.Until(() => gm.goldAmt > 0);
            Assert.Equal(2 * gm.getActGoldDrop(false, false), gm.goldAmt);

            gm.enemyWaveNum = 10;
            gm.restartWave();
            play.Until(() => em.enemyList.Count == 1);
            double max = hero1.getActMaxHp(hero1.baseDps);
            play.Until(() => hero1.currHp < max);
            Assert.Equal(max - 0.75 * em.enemyList[0].dps, hero1.currHp, 6);

            // Mana +1 each 0.4 s, cooldowns 45 s and 22.5 s.
            float[] c = Casts(play, 1);
            Assert.Equal(45, c[0], 1);
            Assert.InRange(c[2], 40, 41);
            Assert.Equal(22.5, c[3], 1);

            // 100% crit (tech 18) at 400%, 100% block: wave 100 cannot hurt the hero.
            gm.tech18Lvl = gm.tech4Lvl = 198;
            gm.enemyWaveNum = 100;
            gm.restartWave();
            play.Until(() => em.enemyList.Any(e => e.currHp < e.maxHp));
            Enemy hit = em.enemyList.First(e => e.currHp < e.maxHp);
            Assert.Equal(4 * hero1.getActDps(hero1.baseDps, true), hit.maxHp - hit.currHp, 6);
            Assert.DoesNotContain("death", play.Do("wait 6"));
            Assert.Equal(hero1.getActMaxHp(hero1.baseDps), hero1.currHp);
        }
    }

    [Fact]
    public void BadgesActInTheFight()
    {
        using (Play play = new Play())
        {
            // +250% DPS/HP; -45% damage taken, +30% attack speed; +30% skill duration, +20% move speed.
            gm.badge1Lvl = 1;
            gm.badge9Lvl = gm.badge16Lvl = 15;
            gm.badge13Lvl = gm.badge17Lvl = 10;
            Assert.Contains("dpsText: \"70\"", play.Do("tap Hero#1\nshow SelectedHeroMenu\ntap 0 -3"));
            float y = hero1.transform.position.y;
            play.Do("wait 1");
            Assert.Equal(2.5 * 1.2, y - hero1.transform.position.y, 3);

            gm.enemyWaveNum = 10;
            gm.restartWave();
            play.Until(() => em.enemyList.Count == 1);
            Enemy boss = em.enemyList[0];
            double max = hero1.getActMaxHp(hero1.baseDps);
            play.Until(() => hero1.currHp < max);
            Assert.Equal(max - 0.55 * boss.dps, hero1.currHp, 6);

            // Block chance 101%; a hit (normalHit or critHit sound) each 1/1.3 s.
            gm.badge10Lvl = 50;
            double hp = hero1.currHp;
            play.Until(() => boss.currHp < boss.maxHp);
            Assert.Equal(7, play.Do("wait 6").Split("Hit").Length - 1);
            Assert.Equal(hp, hero1.currHp);

            Assert.Equal(13, Casts(play, 1)[1], 1);
        }
    }

    [Fact]
    public void SkillTreeSkillsActForTheirHeroType()
    {
        using (Play play = new Play())
        {
            // Melee: every blow splashes and every enemy blow is evaded.
            gm.treeMelee3Lvl = gm.treeMelee4Lvl = 200;
            Assert.True(FirstBlow(play, hero1) > 1);
            play.Do("wait 3");
            Assert.Equal(hero1.getActMaxHp(hero1.baseDps), hero1.currHp);

            // Every blow stuns the boss for 2 s: once hit it hits no more.
            gm.treeMelee3Lvl = 0;
            gm.treeMelee5Lvl = 500;
            gm.enemyWaveNum = 10;
            gm.restartWave();
            play.Until(() => em.enemyList.Count == 1 && em.enemyList[0].currHp < em.enemyList[0].maxHp);
            double hp = hero1.currHp;
            play.Do("wait 5");
            Assert.Equal(hp, hero1.currHp);

            // Every blow of a range (but not for melee or mage skills) and of a mage hurts all nearby.
            gm.treeMage5Lvl = 500;
            Assert.Equal(1, FirstBlow(play, HeroManager.Instance.hero2));
            gm.treeRange5Lvl = 500;
            Assert.True(FirstBlow(play, HeroManager.Instance.hero2) > 1);
            Assert.True(FirstBlow(play, HeroManager.Instance.hero3) > 1);

            // Mage: mana +1 each 0.4 s, cooldowns 45 s and 22.5 s.
            gm.treeMage3Lvl = gm.treeMage4Lvl = 50;
            float[] c = Casts(play, 3);
            Assert.Equal(45, c[0], 1);
            Assert.InRange(c[2], 40, 41);
            Assert.Equal(22.5, c[3], 1);
        }
    }

    [Fact]
    public void MainWavesGrowAsTheUndergroundsStartingStrength()
    {
        using (Play play = new Play())
        {
            gm.enemyWaveNum = 75;
            gm.restartWave();
            play.Until(() => em.enemyList.Count == 10);
            // TheUnderground.getInitEnemyDps ends there for waveReq 150.
            Assert.Equal(229400, em.enemyList[0].dps);
        }
    }
}
