// The progress screens through GameManager: techs, badges, skill tree, the stats tables, prestige,
// the commander and the header tabs.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test sets GameManager fields directly, clicks through the header tabs and manager buttons,
/// and reads the shown texts, often after a short wait so the screens refresh first.
/// </summary>
public class ProgressTests
{
    static GameManager gm { get { return Play.gm; } }

    /// <summary>
    /// Tech ids run from 1, the list from 0: Tech(1) is listTechCells[0].
    /// </summary>
    static TechCell Tech(int id) { return TechManager.Instance.listTechCells[id - 1].GetComponent<TechCell>(); }

    [Fact]
    public void TechIsUnlockedUpgradedAndSold()
    {
        using (Play play = new Play())
        {
            gm.bpAmt = 1000;
            // The short wait lets the tech screen refresh its prices from the new blueprint
            // amount.
            play.Do("wait 0.1");
            // The first unlock costs 25.
            Assert.Equal("25", TechManager.Instance.newTechButtonCost.text);
            play.Do("click TechManager.clickedPurchaseButton");
            // 1000 - 25 leaves 975.
            Assert.Equal(975, gm.bpAmt);
            Assert.Equal("1 / 30", TechManager.Instance.numTechText.text);
            // The second unlock costs 38.
            Assert.Equal("38", TechManager.Instance.newTechButtonCost.text);
            Assert.True(TechManager.Instance.newTechPanel.activeSelf);
            // Which tech the purchase unlocked is not fixed by the test, so it is found as the
            // only cell at level 1.
            TechCell cell = TechManager.Instance.listTechCells.Select(c => c.GetComponent<TechCell>()).Single(c => c.currLevel == 1);
            Assert.Equal(cell.titleText.text, TechManager.Instance.newTechPanelTitle.text);

            play.Do("click UIManager.closeBlackBg\nclick TechCell#" + cell.techId + ".clickedThis");
            // The cost is read before the upgrade, which changes it.
            double cost = cell.actualCost;
            Assert.Equal(cost.ToString("0"), TechManager.Instance.selUpgButtonCost.text);
            Assert.Equal("+19", TechManager.Instance.selSellButtonCost.text);
            play.Do("click TechManager.clickedSelectedUpgradeButton");
            Assert.Equal(2, cell.currLevel);
            Assert.Equal("Lvl 2", TechManager.Instance.selLevel.text);
            // Blueprints fall by the price shown before the upgrade.
            Assert.Equal(975 - cost, gm.bpAmt);

            play.Do("click TechManager.clickedSellButton");
            // Selling a level 2 tech pays 19: 975 - cost + 19.
            Assert.Equal(975 - cost + 19, gm.bpAmt);
            Assert.Equal(0, cell.currLevel);
            Assert.Equal("0 / 30", TechManager.Instance.numTechText.text);
            // With no tech owned the unlock price is 25 again.
            Assert.Equal("25", TechManager.Instance.newTechButtonCost.text);
        }
    }

    [Fact]
    public void TechPricesFollowTheRules()
    {
        using (Play play = new Play())
        {
            // The unlock price steps by the number owned: 5 owned cost 387.
            for (int i = 1; i <= 5; i++) typeof(GameManager).GetField("tech" + i + "Lvl").SetValue(gm, 1);
            gm.bpAmt = 300;
            play.Do("wait 0.1");
            Assert.Equal("387", TechManager.Instance.newTechButtonCost.text);
            // 300 is short of 387, so the purchase is refused and nothing is spent.
            Assert.Contains("(button disabled)", play.Do("click TechManager.clickedPurchaseButton"));
            Assert.Equal(300, gm.bpAmt);

            // An upgrade costs initialCost * costMult^(level - 1), less 3% a level of badge 12.
            gm.tech1Lvl = 3;
            // One level of badge 12 takes 3% off the price.
            gm.badge12Lvl = 1;
            gm.bpAmt = 217;
            play.Do("wait 0.1\nclick TechCell#1.clickedThis");
            Assert.Equal("218", Tech(1).upgCostText.text);
            // The cell shows 218, one above the 217 given, so the upgrade is refused.
            Assert.Contains("(button disabled)", play.Do("click TechManager.clickedUpgradeButton TechCell#1"));
            gm.bpAmt = 218;
            // With exactly 218 the upgrade goes through and leaves 0.
            play.Do("wait 0.1\nclick TechManager.clickedUpgradeButton TechCell#1");
            Assert.Equal(4, gm.tech1Lvl);
            Assert.Equal(0, gm.bpAmt);

            // At the last level there is nothing to buy.
            gm.tech1Lvl = Tech(1).maxLevel;
            // With 1e9 blueprints, price cannot be why nothing is bought.
            gm.bpAmt = 1e9;
            play.Do("wait 0.1");
            Assert.Equal("Max Level", TechManager.Instance.selUpgButtonTitle.text);
            Assert.Equal("N/A", Tech(1).upgCostText.text);
            Assert.Contains("(button disabled)", play.Do("click TechManager.clickedSelectedUpgradeButton"));
            Assert.Equal(Tech(1).maxLevel, gm.tech1Lvl);
        }
    }

    [Fact]
    public void ThirtiethTechHandsOutTheSixQuests()
    {
        using (Play play = new Play())
        {
            // Reflection sets the first 29 techs to level 1 by name.
            for (int i = 1; i <= 29; i++) typeof(GameManager).GetField("tech" + i + "Lvl").SetValue(gm, 1);
            // The achievement at index 15 is raised to 29 together with the 29 techs.
            AchievementManager.Instance.listAch[15].currAmt = 29;
            gm.bpAmt = 2e12;
            play.Do("wait 0.1");
            // The 30th costs 1907901910750, shown cut to 1.90T rather than rounded to 1.91T.
            Assert.Equal("1.90T", TechManager.Instance.newTechButtonCost.text);
            Assert.Equal(0, gm.q1Num);
            play.Do("click TechManager.clickedPurchaseButton");
            Assert.Equal(1, gm.tech30Lvl);
            // The price paid is stored with the tech.
            Assert.Equal(1907901910750, gm.tech30PaidFor);
            Assert.Equal(2e12 - 1907901910750, gm.bpAmt);
            // All six quest slots start on quest 1.
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, new[] { gm.q1Num, gm.q2Num, gm.q3Num, gm.q4Num, gm.q5Num, gm.q6Num });
            // With all 30 owned there is nothing left to unlock.
            Assert.Equal("Max Techs", TechManager.Instance.newTechButtonTitle.text);
            Assert.Equal("N/A", TechManager.Instance.newTechButtonCost.text);
        }
    }

    [Fact]
    public void BadgeIsUnlockedUpgradedAndSold()
    {
        using (Play play = new Play())
        {
            gm.medAmt = 50;
            // Header tab 2 opens the badges; the wait refreshes the prices.
            play.Do("click ButtonHeaderMenu#2\nwait 0.1");
            // The first badge costs 2 medals.
            Assert.Equal("2", BadgeManager.Instance.newTechButtonCost.text);
            play.Do("click BadgeManager.clickedPurchaseButton");
            // 50 - 2 leaves 48.
            Assert.Equal(48, gm.medAmt);
            Assert.Equal("1 / 23", BadgeManager.Instance.numTechText.text);
            // The next badge costs 4.
            Assert.Equal("4", BadgeManager.Instance.newTechButtonCost.text);
            // The unlocked badge is not fixed by the test, so it is found as the only cell at
            // level 1.
            BadgeCell cell = BadgeManager.Instance.listTechCells.Select(c => c.GetComponent<BadgeCell>()).Single(c => c.currLevel == 1);

            play.Do("click UIManager.closeBlackBg\nclick BadgeCell#" + cell.badgeId + ".clickedThis");
            // The cost is read before the upgrade, which changes it.
            int cost = cell.lvlUpCost;
            // Selling a level 2 badge pays back 1 medal.
            Assert.Equal("+1", BadgeManager.Instance.selSellButtonCost.text);
            play.Do("click BadgeManager.clickedSelectedUpgradeButton");
            Assert.Equal(2, cell.currLevel);
            Assert.Equal(48 - cost, gm.medAmt);

            play.Do("click BadgeManager.clickedSellBadgeButton");
            Assert.Equal(48 - cost + 1, gm.medAmt);
            Assert.Equal(0, cell.currLevel);
            Assert.Equal("0 / 23", BadgeManager.Instance.numTechText.text);
        }
    }

    [Fact]
    public void SkillTreeSpendsSkillPointsInOrder()
    {
        using (Play play = new Play())
        {
            gm.spAmt = 4;
            // Slot 6 is set on its quest 1 at 8 of 10, so two tree levels finish it.
            gm.q6Num = 1;
            gm.q6CurrVal = 8;
            // Tab 3 opens the skill tree; skill 2 starts locked.
            play.Do("click ButtonHeaderMenu#3\nclick SkillTreeManager.clickedSkillButton SkillTreeSkill#2");
            Assert.Equal("Locked", SkillTreeManager.Instance.buttonTitle.text);
            Assert.Contains("(button disabled)", play.Do("click SkillTreeManager.clickedUpgradeButton"));
            Assert.Equal(4, gm.spAmt);

            play.Do("click SkillTreeManager.clickedSkillButton SkillTreeSkill#1");
            Assert.Equal("1", SkillTreeManager.Instance.buttonCost.text);
            // Costs go 1 then 2, so 4 skill points fall to 1.
            play.Do("click SkillTreeManager.clickedUpgradeButton");
            Assert.Equal("2", SkillTreeManager.Instance.buttonCost.text);
            play.Do("click SkillTreeManager.clickedUpgradeButton");
            Assert.Equal(2, gm.treeAll1Lvl);
            Assert.Equal(1, gm.spAmt);
            // The one point left does not buy a third level.
            Assert.Contains("(button disabled)", play.Do("click SkillTreeManager.clickedUpgradeButton"));
            // Quest 1 of slot 6 counted the two levels, reached 10, paid and drew the next quest.
            Assert.Equal(10, gm.gemsAmt);
            Assert.Equal(2, gm.q6Num);
            Assert.Equal(0, gm.q6CurrVal);

            // Skill 2 opens once skill 1 has levels.
            play.Do("click SkillTreeManager.clickedSkillButton SkillTreeSkill#2");
            Assert.Equal("Lvl +1", SkillTreeManager.Instance.buttonTitle.text);
            play.Do("click SkillTreeManager.clickedUpgradeButton");
            Assert.Equal(1, gm.treeAll2Lvl);
            // Skill 2's first level takes the last point.
            Assert.Equal(0, gm.spAmt);
        }
    }

    [Fact]
    public void StatsTableShowsTheBonuses()
    {
        using (Play play = new Play())
        {
            // Commander bonus of 20%, shown as +20% in row 0.
            gm.commBonus = 20;
            // A value of 3 shows as +300% in row 14, column 7.
            gm.iap3xBlueprintBonusDouble = 3;
            string shown = play.Do("click ButtonHeaderMenu#4\nshow StatsTable");
            // Tab 4 shows the stats table.
            Assert.True(Object.FindObjectsOfType<StatsTable>()[0].gameObject.activeInHierarchy);
            Assert.Contains("listStatsCells[0]: \"\" | \"-\" | \"+20%\"", shown);
            Assert.Equal("+300%", Cell(14, 7));

            // Badge 6 raises the commander bonus, not the neutral Forge, Multi and Elements rows.
            string[] neutral = { Cell(2, 8), Cell(12, 8), Cell(14, 8) };
            gm.badge6Lvl = 2;
            // The table is read after leaving its tab and opening it again.
            play.Do("click ButtonHeaderMenu#1\nclick ButtonHeaderMenu#4");
            // With badge 6 at level 2 the commander bonus shows +80%, up from +20%.
            Assert.Equal("+80%", Cell(0, 2));
            Assert.Equal(neutral, new[] { Cell(2, 8), Cell(12, 8), Cell(14, 8) });
        }
    }

    /// <summary>
    /// Reads the text of column col in row row of the first StatsTable found.
    /// </summary>
    static string Cell(int row, int col)
    {
        return Object.FindObjectsOfType<StatsTable>()[0].listStatsCells[row].transform.GetChild(col).GetComponent<Text>().text;
    }

    [Fact]
    public void ArtifactsAndMinigamesTablesShowTheLevels()
    {
        using (Play play = new Play())
        {
            gm.tournArtLvl1 = 4;
            gm.tournArtCollections = 1;
            gm.auraDmgLvl = 4;
            gm.artifact2Lvl = 3;
            gm.artifact3Lvl = 3;
            play.Do("click ButtonHeaderMenu#4");
            ArtifactsTable art = Object.FindObjectsOfType<ArtifactsTable>()[0];
            MinigamesTable mini = Object.FindObjectsOfType<MinigamesTable>()[0];
            // The none panel hides once any artifact level is set.
            Assert.False(art.nonePanel.activeSelf);
            Assert.Equal("x4", art.artAmt1.text);
            Assert.Equal("+3.00K%", art.artBonus1.text);
            // One tournament collection shows +1.00K% DPS/HP/Gold.
            Assert.Equal("+1.00K% DPS/HP/Gold", art.artBonus0.text);
            // Artifact 2 of the tournament was not set, so it shows x0.
            Assert.Equal("x0", art.artAmt2.text);
            // The no-auras panel hides once any aura level is set.
            Assert.False(mini.noAurasPanel.activeSelf);
            Assert.Equal("+20%", mini.aura1Amt.text);
            Assert.Equal("+15%", mini.rune2Amt.text);
            Assert.Equal("+6%", mini.rune2Amt2.text);
            Assert.Equal("+0.75%", mini.rune3Amt2.text);
        }
    }

    [Fact]
    public void PartialPrestigePaysAndGoesBackBehindTheFade()
    {
        using (Play play = new Play())
        {
            // Wave 51, with tech 22 at level 5, as the partial prestige's starting point.
            gm.enemyWaveNum = gm.statHighestWave = 51;
            gm.tech22Lvl = 5;
            play.Do("click PrestigeButton\nclick PrestigePanel.clickedPartialButton");
            PrestigePanel panel = Object.FindObjectsOfType<PrestigePanel>(true)[0];
            // From wave 51 with tech 22 at level 5, the partial reset goes back to wave 7.
            Assert.Equal("Back to wave 7", panel.partialResetWaveText.text);
            Assert.Equal("+5 skillpoints", panel.spAmtText.text);
            // The text states the blueprints now held, so they started at 0.
            Assert.Equal("+" + gm.bpAmt + " blueprints", panel.bpAmtText.text);
            Assert.True(gm.bpAmt > 0);
            Assert.Equal(5, gm.spAmt);
            // The prestige pauses play behind the white fade.
            Assert.True(gm.prestigePause);
            Assert.True(UIManager.Instance.prestigeWhiteBg.activeSelf);
            // play.Log records a sound played.
            Assert.Contains("[sound]", play.Log);
            // The pause ends on its own.
            play.Until(() => !gm.prestigePause);
            Assert.Equal(7, gm.enemyWaveNum);
            Assert.False(UIManager.Instance.prestigeWhiteBg.activeSelf);
            // The prestige panel closes with it.
            Assert.False(panel.gameObject.activeSelf);
        }
    }

    [Fact]
    public void FullPrestigeGoesBackToWaveOne()
    {
        using (Play play = new Play())
        {
            gm.enemyWaveNum = gm.statHighestWave = 120;
            play.Do("click PrestigeButton\nclick PrestigePanel.clickedFullButton");
            PrestigePanel panel = Object.FindObjectsOfType<PrestigePanel>(true)[0];
            // At wave 120 the early prestige button is hidden.
            Assert.False(panel.earlyPrestigeButton.activeSelf);
            Assert.Equal("+11 skillpoints", panel.spAmtText.text);
            // The blueprint text goes through convertNumberFormat for large amounts.
            Assert.Equal("+" + UIManager.Instance.convertNumberFormat(gm.bpAmt.ToString("0")) + " blueprints", panel.bpAmtText.text);
            Assert.Equal(11, gm.spAmt);
            // The white fade lies over everything: no second prestige pays again.
            Assert.Contains("(button hidden)", play.Do("wait 1\nclick PrestigeButton"));
            Assert.True(gm.prestigePause);
            play.Until(() => !gm.prestigePause);
            // The skill points were paid once.
            Assert.Equal(11, gm.spAmt);
            Assert.Equal(1, gm.enemyWaveNum);
            // The highest wave is kept across the prestige.
            Assert.Equal(120, gm.statHighestWave);
            // Play goes on from wave 1 after the fade.
            play.Until(() => gm.enemyWaveNum == 2);
        }
    }

    [Fact]
    public void BelowWave100TheEarlyPrestigeButtonGoesBackToWaveOne()
    {
        using (Play play = new Play())
        {
            gm.enemyWaveNum = gm.statHighestWave = 51;
            // Shows the panel and UIManager in one script.
            string o = play.Do("click PrestigeButton\nshow PrestigePanel\nshow UIManager");
            Assert.Contains("earlyPrestigeButton: shown", o);
            // The black background lies behind the panel.
            Assert.Contains("blackbg: shown", o);
            play.Do("click PrestigePanel.earlyPrestigeButton");
            play.Until(() => !gm.prestigePause);
            Assert.Equal(1, gm.enemyWaveNum);
            // The early prestige at wave 51 pays 5 skill points.
            Assert.Equal(5, gm.spAmt);
        }
    }

    [Fact]
    public void CommanderIsRenamedAndLevelsUp()
    {
        using (Play play = new Play())
        {
            play.Do("click CommanderMenu.clickedThis\ntype CommUpdateMenu.commNameField Rex\nclick CommUpdateMenu.clickedExitButton");
            // The name is shown with the level 1 rank, Private.
            Assert.Equal("Private Rex", Object.FindObjectsOfType<CommanderMenu>()[0].commName.text);
            Assert.False(UIManager.Instance.updateCommPanel.activeSelf);

            // 99 exp plus the next kill's 1 reaches level 2.
            gm.commCurrExp = 99;
            play.Until(() => gm.commLevel == 2);
            CommanderMenu menu = Object.FindObjectsOfType<CommanderMenu>()[0];
            Assert.Equal("2", menu.commLvl.text);
            // Levelling up shows the commander's notice icon.
            Assert.True(UIManager.Instance.commNotifIcon.activeSelf);
            CommanderExpText exp = Object.FindObjectsOfType<CommanderExpText>().First();
            Assert.Equal("+1 exp", exp.GetComponent<Text>().text);
            // The floating exp text moves right.
            float x = exp.transform.position.x;
            play.Do("wait 0.5");
            Assert.True(exp.transform.position.x > x);
            play.Do("wait 1.5");
            // After 2 s in all the text object is gone.
            Assert.True(exp == null);

            // At level 2, 150 exp shows as 50 / 200: the 100 of level 1 are taken off.
            gm.commCurrExp = 150;
            play.Do("click CommanderMenu.clickedThis");
            // Opening the menu clears the notice icon.
            Assert.False(UIManager.Instance.commNotifIcon.activeSelf);
            CommUpdateMenu upd = CommUpdateMenu.Instance;
            Assert.True(upd.gameObject.activeInHierarchy);
            Assert.Equal("Level 2", upd.commLevelText.text);
            Assert.Equal("50 / 200 exp", upd.commExpText.text);
            // Level 2 shows a +5% bonus.
            Assert.Equal("+5%", upd.commBonusText.text);
            Assert.Equal("Rex", upd.commNameField.text);
        }
    }

    [Fact]
    public void HeaderTabsSwitchPagesAndBlink()
    {
        using (Play play = new Play())
        {
            // Each tab shows its page and hides the others.
            play.Do("click ButtonHeaderMenu#2");
            Assert.True(BadgeManager.Instance.gameObject.activeInHierarchy);
            Assert.False(TechManager.Instance.gameObject.activeInHierarchy);
            play.Do("click ButtonHeaderMenu#6");
            Assert.False(BadgeManager.Instance.gameObject.activeInHierarchy);
            Assert.True(Object.FindObjectsOfType<SettingsManager>(true)[0].gameObject.activeInHierarchy);
            play.Do("click ButtonHeaderMenu#1");
            Assert.True(TechManager.Instance.gameObject.activeInHierarchy);

            // The third tab found, whose colour and width the blink changes.
            ButtonHeaderMenu tab = Object.FindObjectsOfType<ButtonHeaderMenu>()[2];
            Image image = tab.GetComponent<Image>();
            RectTransform rt = tab.GetComponent<RectTransform>();
            Vector2 size = rt.sizeDelta;
            image.color = UIManager.colorGreen;
            tab.shouldBlink = true;
            // Within 1.5 s the colour turns bright green and the tab widens by 6.
            play.Until(() => image.color == Color.green, 1.5f);
            Assert.Equal(size.x + 6, rt.sizeDelta.x);
            // It returns to the first green and its first width.
            play.Until(() => image.color == UIManager.colorGreen, 1.5f);
            Assert.Equal(size.x, rt.sizeDelta.x);
            play.Until(() => image.color == Color.green, 1.5f);
            // A colour set mid-blink other than the two greens stops the blink.
            image.color = UIManager.colorCyan;
            play.Until(() => !tab.shouldBlink, 1.5f);
            // The width is back to normal once the blink stops.
            Assert.Equal(size.x, rt.sizeDelta.x);
            play.Do("wait 2");
            // The colour set from outside stays.
            Assert.Equal(UIManager.colorCyan, image.color);
        }
    }
}
