// The start: does for a player what Unity does (load the scenes, run frames, pass on typed actions).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("IntroScene");

        // Log in and load, showing the loading text as it changes (at most a minute of game time).
        string shown = "";
        for (int i = 0; i < 3000 && SceneManager.GetActiveScene().name != "GameScene"; i++)
        {
            PlayerLoop.Step();
            if (IntroManager.Instance != null && IntroManager.Instance.loadingText.text != shown)
                Console.WriteLine(shown = IntroManager.Instance.loadingText.text);
        }
        if (SceneManager.GetActiveScene().name != "GameScene") Console.WriteLine("error: the GameScene did not load");
        PlayerLoop.Run(5f);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Commands.Run(line);
        }
        PlayerLoop.Quit();
    }
}
