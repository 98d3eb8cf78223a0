/*
 * Each test starts the whole game through Play, whose constructor returns once GameScene is
 * active, then checks game state or drives it with typed commands. The using block disposes Play,
 * which quits the game, restores the console and fails the test if "Exception" was ever logged.
 * Play's assembly attribute runs these tests one at a time because they share one game and one
 * console.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartsLogsInLoadsAndWavesBegin()
    {
        // The intro, login and load have all finished when the constructor returns, so the checks
        // below need no waiting.
        using (Play play = new Play())
        {
            Assert.Contains("Loading Game... 100%", IntroManager.Instance.loadingText.text);
            Assert.True(LoginManager.Instance.isConnectedPlayfab);
            Assert.True(LoginManager.Instance.gameIsLoaded);
            Assert.Single(Play.gm.activeHeroes);
            // Until steps frames for at most sixty seconds of game time and fails with "timed
            // out"; here the first wave must fill the enemy list to ten.
            play.Until(() => EnemyManager.Instance.enemyList.Count == 10);
            play.Until(() => Play.gm.enemyWaveNum > 1);
            Assert.True(Play.gm.goldAmt > 0);
        }
    }

    [Fact]
    public void SavedGameIsFoundAgainAfterARestart()
    {
        using (Play play = new Play())
        {
            play.Until(() => Play.gm.enemyWaveNum >= 2);
            // Commands are split on newlines: the commander panel is opened first, so its name
            // field is visible when typed into.
            play.Do("click CommanderMenu.clickedThis\ntype CommUpdateMenu.commNameField Rex\nclick CommUpdateMenu.clickedExitButton");
            int wave = Play.gm.enemyWaveNum;
            double gold = Play.gm.goldAmt;
            // Restart quits, which saves, then starts again on the same folder, so the values read
            // above must come back.
            play.Restart();
            Assert.Equal(wave, Play.gm.enemyWaveNum);
            // Gold is a double, so it is compared to six decimal places.
            Assert.Equal(gold, Play.gm.goldAmt, 6);
            Assert.Equal("Rex", Play.gm.commName);
            Assert.Equal(1, HeroManager.Instance.hero1.level);
        }
    }

    [Fact]
    public void TypedCommandsReachOnlyWhatThePlayerSees()
    {
        using (Play play = new Play())
        {
            Assert.Contains("error: no button of the scene calls TapjoyManager.HandleEarnedCurrency", play.Do("click TapjoyManager.HandleEarnedCurrency Gems 1"));
            // Play waits in the mini-game's hidden pregame panel; the name field in the closed commander panel.
            Assert.Contains("(button hidden)", play.Do("click TheUnderground.clickedPlayButton"));
            Assert.Contains("(field hidden)", play.Do("type CommUpdateMenu.commNameField Rex"));
            // With no tech selected its panel lies under a cover; the epic skins toggle under their buy button.
            Assert.Contains("(button hidden)", play.Do("click TechManager.clickedSellButton"));
            Assert.Contains("(button hidden)", play.Do("click ButtonHeaderMenu#6\nclick SettingsManager.clickedEpicSkins"));
            // None of the refused clicks or typing took effect: no gems, skins off, no mini-game
            // loading, default name kept.
            Assert.Equal(0, Play.gm.gemsAmt);
            Assert.False(Play.gm.settingsEpicSkins || TheUnderground.Instance.loadingMiniGame);
            Assert.Equal("Nobody", Play.gm.commName);

            // An open popup's black background lies over the rest: the other mini-game's button too.
            Assert.Contains("(button hidden)", play.Do("click TheUnderground.clickedUIButton\nclick PirateRaid.clickedUIButton"));
            // The first click opened the popup; PirateRaid's pregame panel stayed closed because
            // its button was covered.
            Assert.False(PirateRaid.Instance.pregamePanel.activeSelf);
            // The skins panel lies over the shop.
            Play.gm.gemsAmt = 1500;
            Assert.Contains("(button hidden)", play.Do("click UIManager.closeBlackBg\nclick ButtonHeaderMenu#5\nclick IAPPanelPremiums.clickedPreviewButton\nclick IAPPanelResources.clicked5kGoldButton"));
            // Gems are unchanged, so the covered shop button bought nothing.
            Assert.Equal(1500, Play.gm.gemsAmt);
        }
    }
}
