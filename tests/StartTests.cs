using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartsLogsInLoadsAndWavesBegin()
    {
        using (Play play = new Play())
        {
            Assert.Contains("Loading Game... 100%", IntroManager.Instance.loadingText.text);
            Assert.True(LoginManager.Instance.isConnectedPlayfab);
            Assert.True(LoginManager.Instance.gameIsLoaded);
            Assert.Single(Play.gm.activeHeroes);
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
            play.Do("type CommUpdateMenu.commNameField Rex\nclick CommUpdateMenu.clickedExitButton");
            int wave = Play.gm.enemyWaveNum;
            double gold = Play.gm.goldAmt;
            play.Restart();
            Assert.Equal(wave, Play.gm.enemyWaveNum);
            Assert.Equal(gold, Play.gm.goldAmt, 6);
            Assert.Equal("Rex", Play.gm.commName);
            Assert.Equal(1, HeroManager.Instance.hero1.level);
        }
    }
}
