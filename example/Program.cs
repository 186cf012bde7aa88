// The start: plays Unity's part for the game. Registers the prefabs, creates 00.LogoScene's
// LogoScene object, builds each later scene when it loads, runs the player loop, presses the
// opening's Skip as a player would and stops once the lobby has loaded, printing the log.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "crane-game-data");
        EngineHost.Reset(data);
        EngineHost.echo = true;
        Scenes.Install();
        Scenes.Build("00.LogoScene");

        if (!EngineHost.RunUntil(() => GameObject.Find("Opening/Panel/Skip") != null, 10f))
            return Fail("the opening did not load");
        GameObject.Find("Opening/Panel/Skip").SendMessage("OnClick");
        if (!EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "02.LobbyScene", 10f))
            return Fail("the lobby did not load");
        EngineHost.Run(1f);
        Console.WriteLine("Lobby loaded at " + Time.time.ToString("F1") + " s; coins " + MainSystem.account.craneCoin + "; data in " + data);
        return 0;
    }

    static int Fail(string why)
    {
        Console.WriteLine("Start failed: " + why);
        return 1;
    }
}
