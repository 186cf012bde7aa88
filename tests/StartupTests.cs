/*
 * Tests drive the game's startup flow in a hosted engine by building a scene, advancing simulated
 * time and clicking UI paths. They then check the active scene, the two audio sources, CSV files
 * in the test data folder and recorded plugin calls. Account data or saved options are seeded
 * before boot. The last test resets the engine over the same folder to show that options saved in
 * one run are applied at the next start.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartupTests : GameTest
{
    /// <summary>
    /// Doll files here start with a type row and a column-name row, so data rows begin at index 2.
    /// </summary>
    string[] Lines(string file) { return File.ReadAllLines(Path.Combine(data, file)); }

    /// <summary>
    /// Only the music flag and volume vary; effects stay on at volume 1. Concatenation writes the
    /// bool as True or False and 0.5f as 0.5.
    /// </summary>
    void SaveOptions(bool bgm, float bgmVolume)
    {
        File.WriteAllLines(Path.Combine(data, "SaveFile.csv"), new[] { "Index,Value", "x,y", "Option_Language,0", "Option_BGM," + bgm,
            "Option_BGMValue," + bgmVolume, "Option_Fx,True", "Option_FxValue,1" });
    }

    /// <summary>
    /// Tests treat component 0 as the music source and component 1 as the effects source.
    /// </summary>
    static AudioSource Source(int i) { return SoundManager.getInstance.GetComponents<AudioSource>()[i]; }

    [Fact]
    public void FirstLaunchWritesDefaultsSignsInThroughPluginAndOpens()
    {
        Scenes.Build("00.LogoScene");
        // Nothing has played and no scene is current at 2.9 seconds, but the opening scene is
        // current by 3.1, so the switch falls between them.
        EngineHost.Run(2.9f);
        Assert.Empty(Played(0));
        Assert.Null(SceneLoad.getInstance.currentScene());
        EngineHost.Run(0.2f);
        Assert.Equal("01.OpeningScene", SceneLoad.getInstance.currentScene());
        Assert.Equal("Sound_0 loop volume 1", Played(0).Single());
        Assert.True(EngineHost.RunUntil(() => Find("Opening/Panel/Skip") != null, 3f));
        Assert.Equal("0,20,0,0,_,_", Lines("AccountFile.csv")[2]);
        string[] dolls = Lines("DollFile.csv");
        // Each Table_Doll key gets a zeroed, not-present row in key order.
        Assert.Equal(Table_Doll.getInstance.pDic.Keys.Select(id => id + ",0,0,False"), dolls.Skip(2));
        Assert.Contains("Option_BGM,True", Lines("SaveFile.csv"));
        // A fresh install calls SetGPGS once and sends no user ID; the second test checks the
        // reverse for a stored ID.
        Assert.Equal(1, Calls("SetGPGS"));
        Assert.Equal(0, Calls("CallKPUserID"));
        Assert.Equal(Table_Shop.getInstance.pDic.Values.Select(s => s.googleID), IABManager.getInstance.m_ListProductID);
    }

    [Fact]
    public void SecondLaunchReadsSavedCoinsSendsStoredIdAndKeepsMusicOff()
    {
        Seed(a => { a.userID = "u1"; a.craneCoin = 7; });
        SaveOptions(false, 0.5f);
        Boot();
        Assert.Equal(7, MainSystem.account.craneCoin);
        Assert.True(Sent(".CallKPUserID(u1)"));
        Assert.Equal(0, Calls("SetGPGS"));
        // Music is disabled yet the saved volume of 0.5 is still applied, and Sound_0 is never
        // started.
        Assert.False(MainSystem.bgmOn || Source(0).enabled);
        Assert.Equal(0.5f, Source(0).volume);
        Assert.Empty(Played(0));
    }

    [Fact]
    public void DollFileWithoutPresentColumnOrItsNewestDollLoadsAsNotPresentAndIsSavedAgain()
    {
        Seed(a => a.craneCoin = 9);
        // Writes the three-column layout and drops the last table key, so loading must tolerate
        // both the missing column and the missing doll.
        File.WriteAllLines(Path.Combine(data, "DollFile.csv"), new[] { "int,int,int", "ID,Count,TotalCount" }
            .Concat(Table_Doll.getInstance.pDic.Keys.SkipLast(1).Select(id => id + "," + (id == 0 ? 3 : 0) + "," + (id == 0 ? 5 : 0))));
        Scenes.Build("00.LogoScene");
        EngineHost.Frame();
        Assert.Equal(9, MainSystem.account.craneCoin);
        Assert.Equal(3, MainSystem.account.dollCount[0]);
        Assert.All(MainSystem.account.isDollPresent.Values, Assert.False);
        string[] dolls = Lines("DollFile.csv");
        Assert.Equal("ID,Count,TotalCount,isPresent", dolls[1]);
        Assert.Equal("0,3,5,False", dolls[2]);
        // Two header rows plus one row per table entry means the dropped doll was added back when
        // the file was rewritten.
        Assert.Equal(Table_Doll.getInstance.pDic.Count + 2, dolls.Length);
        Assert.Equal(Table_Doll.getInstance.pDic.Keys.Last() + ",0,0,False", dolls.Last());
    }

    [Fact]
    public void SkipPlaysFxFadesAndLoadsLobbyOnce()
    {
        Scenes.Build("00.LogoScene");
        Assert.True(EngineHost.RunUntil(() => Find("Opening/Panel/Skip") != null, 10f));
        Click("Opening/Panel/Skip");
        Assert.True(PlayedFx(2));
        Assert.NotNull(MainSystem.objFade);
        Click("Opening/Panel/Skip");
        // The second click starts no second effect.
        Assert.Single(Played(1));
        EngineHost.Run(0.9f);
        Assert.Equal("01.OpeningScene", SceneLoad.getInstance.currentScene());
        // The lobby becomes current between 0.9 and 1.1 seconds after the skip.
        EngineHost.Run(0.2f);
        Assert.Equal("02.LobbyScene", SceneLoad.getInstance.currentScene());
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "02.LobbyScene", 3f));
        EngineHost.Run(4f);
        // Exactly one lobby load is logged, so the repeated skip click does not load it twice.
        Assert.Single(EngineHost.log, l => l == "Scene loaded: 02.LobbyScene");
    }

    [Fact]
    public void EndingSceneWithOpeningOffPlaysEndingPrefab()
    {
        Scenes.Build("04.EndingScene");
        EngineHost.Frame();
        Assert.NotNull(Find("Ending/Panel/Skip"));
        Assert.Null(Find("Opening"));
    }

    [Fact]
    public void OptionsSetVolumesAndSoundCloseCreatorFirstSaveAndApplyAtNextStart()
    {
        Seed(a => a.userNick = "nick");
        SaveOptions(true, 0.5f);
        Boot();
        Click("StartBtn");
        Click("Option");
        EngineHost.Run(0.5f);
        Transform images = Find("OptionPopup(Clone)/Images").transform;
        UISlider bgmBar = images.Find("BGM/Slider").GetComponent<UISlider>(), fxBar = images.Find("Fx/Slider").GetComponent<UISlider>();
        Assert.Equal(0.5f, bgmBar.value);
        // Moving the effects slider changes the effects volume at once, with no save step needed.
        fxBar.value = 0.25f;
        Assert.Equal(0.25f, Source(1).volume);
        Click(images.Find("BGM/Btn").gameObject);
        Assert.False(images.Find("BGM/Btn/On").GetComponent<UISprite>().enabled);
        Assert.False(Source(0).enabled);
        Click(images.Find("Fx/Btn").gameObject);
        Assert.False(images.Find("Fx/Btn/On").GetComponent<UISprite>().enabled);
        Assert.False(Source(1).enabled || MainSystem.fxOn);

        Click(images.Find("Creator").gameObject);
        EngineHost.Run(0.5f);
        Assert.NotNull(Find("CreatorPopup(Clone)"));
        // Escape closes only the creator popup and leaves the options popup open.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Run(0.5f);
        Assert.Null(Find("CreatorPopup(Clone)"));
        Assert.NotNull(Find("OptionPopup(Clone)"));
        Click(images.Find("Creator").gameObject);
        EngineHost.Run(0.5f);
        Click("CreatorPopup(Clone)/Images/Exit");
        EngineHost.Run(0.5f);
        Assert.Null(Find("CreatorPopup(Clone)"));
        // Turning music off has not yet reached the file, so options are written only when the
        // options popup is closed.
        Assert.Contains("Option_BGM,True", Lines("SaveFile.csv"));
        Click(images.Find("Exit").gameObject);
        EngineHost.Run(0.5f);
        Assert.Null(Find("OptionPopup(Clone)"));
        Assert.Equal(new[] { "Option_Language,0", "Option_BGM,False", "Option_BGMValue,0.5", "Option_Fx,False", "Option_FxValue,0.25" },
            Lines("SaveFile.csv").Skip(2));

        Click("Option");
        EngineHost.Run(0.5f);
        Find("OptionPopup(Clone)/Images/BGM/Slider").GetComponent<UISlider>().value = 0.75f;
        // Picking a language saves the pending 0.75 music volume and then returns to the logo
        // scene.
        Click("OptionPopup(Clone)/Images/Language/TW");
        Assert.Contains("Option_BGMValue,0.75", Lines("SaveFile.csv"));
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "00.LogoScene", 3f));

        EngineHost.Reset(data); // the next start: a fresh process over the same data folder
        // Forcing both flags on ensures the later checks can only pass if the saved options are
        // read back.
        MainSystem.bgmOn = MainSystem.fxOn = true;
        Scenes.Install();
        Scenes.Build("00.LogoScene");
        EngineHost.Run(4f);
        Assert.False(Source(0).enabled || MainSystem.bgmOn || Source(1).enabled || MainSystem.fxOn);
        Assert.Equal(0.75f, Source(0).volume);
        Assert.Equal(0.25f, Source(1).volume);
        Assert.Empty(Played(0));
    }
}
