// Plays the game as the host starts it (IntroScene, login, load, GameScene) in a fresh save folder
// and runs typed commands as a player would.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
    static readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();
    public readonly string dir;

    public Play(string platform = "Android", bool offline = false, string dir = null)
    {
        this.dir = dir ?? Directory.CreateTempSubdirectory("game").FullName;
        Environment.SetEnvironmentVariable("GAME_PLATFORM", platform);
        Environment.SetEnvironmentVariable("GAME_SERVER_OFFLINE", offline ? "1" : null);
        Console.SetOut(log);
        Start();
    }

    public static GameManager gm { get { return GameManager.Instance; } }

    void Start()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        PlayerLoop.Reset();
        Scenes.Register();
        SceneManager.LoadScene("IntroScene");
        Until(() => SceneManager.GetActiveScene().name == "GameScene");
        PlayerLoop.Run(0.5f);
    }

    /// <summary>Quits the game (it saves) and starts it again on the same save folder.</summary>
    public void Restart()
    {
        PlayerLoop.Quit();
        Start();
    }

    /// <summary>Runs typed commands, one a line; returns what they printed.</summary>
    public string Do(string commands)
    {
        int start = log.GetStringBuilder().Length;
        foreach (string line in commands.Split('\n'))
            Commands.Run(line);
        return log.ToString().Substring(start);
    }

    /// <summary>Runs frames until the condition holds (at most a minute of game time).</summary>
    public void Until(Func<bool> condition, float seconds = 60)
    {
        for (int i = 0; i < seconds / PlayerLoop.frameTime && !condition(); i++)
            PlayerLoop.Step();
        Assert.True(condition(), "timed out");
    }

    public string Log { get { return log.ToString(); } }

    public void Dispose()
    {
        PlayerLoop.Quit();
        Console.SetOut(console);
        Assert.DoesNotContain("Exception", log.ToString());
    }
}
