// Test base: each test starts from a fresh engine and data folder with the host's scenes and
// prefabs (example/Scenes.cs) installed, and drives the game as Unity and a player would.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string data = Path.Combine(Path.GetTempPath(), "crane-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        EngineHost.Reset(data);
        MainSystem.account = null;
        MainSystem.isPause = false;
        MainSystem.gameState = INI.GameState.Wait;
        MainSystem.bgmOn = MainSystem.fxOn = true;
        MainSystem.stageOpen = MainSystem.openNotice = false;
        MainSystem.curScene = null;
        MainSystem.curStage = 0;
        MainSystem.dollCount = MainSystem.getDoll = 0;
        UI_Result._isContinuity = false;
        foreach (string field in new[] { "storeController", "extensionProvider" })
            typeof(IABManager).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        typeof(UnityEngine.Purchasing.UnityPurchasing).GetField("nextPaid", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        Scenes.Install();
    }

    public void Dispose()
    {
        EngineHost.Reset(data);
        Directory.Delete(data, true);
    }

    /// <summary>Writes the save files a former session left, changed by the given action.</summary>
    protected void Seed(Action<cAccount> change)
    {
        Table_UI.getInstance.Load();
        Table_Doll.getInstance.Load();
        Table_Stage.getInstance.Load();
        Table_Shop.getInstance.Load();
        Utillity.LoadAccount();
        change(MainSystem.account);
        Utillity.SaveAccount();
    }

    /// <summary>The start as Unity runs it: 00.LogoScene, the opening skipped, the lobby loaded.</summary>
    protected void Boot()
    {
        Scenes.Build("00.LogoScene");
        Assert.True(EngineHost.RunUntil(() => Find("Opening/Panel/Skip") != null, 10f));
        Click("Opening/Panel/Skip");
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "02.LobbyScene", 10f));
        EngineHost.Run(0.5f);
    }

    protected static GameObject Find(string path) { return GameObject.Find(path); }
    protected static void Click(string path) { Find(path).SendMessage("OnClick"); }
    protected static void Click(GameObject obj) { obj.SendMessage("OnClick"); }
    protected static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }
    protected static int Calls(string method) { return EngineHost.androidCalls.Count(c => c.Contains("." + method + "(")); }
    protected static bool Sent(string fragment) { return EngineHost.androidCalls.Any(c => c.Contains(fragment)); }
    protected static int Http(string kind) { return EngineHost.androidCalls.Count(c => c.Contains("httpConnection(" + kind + ",")); }
    protected static void Back() { EngineHost.PressKey(KeyCode.Escape); EngineHost.Frame(); }

    /// <summary>What the sound manager played: BGM (0) or effects (1).</summary>
    protected static string[] Played(int source)
    {
        return SoundManager.getInstance.GetComponents<AudioSource>()[source].played.ToArray();
    }

    protected static bool PlayedFx(int index) { return Played(1).Any(p => p.StartsWith("Sound_" + index + " ")); }
}
