// The host's part: what Unity's player does for the game — registers the scenes, loads scene 0,
// runs the player loop and turns typed commands (one a line on standard input) into input.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

internal static class Program
{
    public const int LoadingScene = 0;
    public const int ComicsScene = 1;
    public const int MainScene = 2;

    private static int Main(string[] args)
    {
        string data = "save";
        for (int i = 0; i < args.Length - 1; i++)
        {
            if (args[i] == "--data")
            {
                data = args[i + 1];
            }
        }
        Start(data);
        var player = new Player(Console.Out);
        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            if (!player.Execute(line))
            {
                break;
            }
        }
        return 0;
    }

    /// <summary>Points the engine at the data folder, registers the scenes and loads scene 0.</summary>
    public static void Start(string dataFolder)
    {
        Directory.CreateDirectory(dataFolder);
        Engine.DataPath = dataFolder;
        SceneManager.Register(LoadingScene, LoadingSceneBuilder.Build);
        SceneManager.Register(ComicsScene, ComicsSceneBuilder.Build);
        SceneManager.Register(MainScene, MainSceneBuilder.Build);
        SceneManager.LoadScene(LoadingScene);
        Engine.Run(1f);
    }
}
