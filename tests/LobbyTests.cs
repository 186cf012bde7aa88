/*
 * Boots the game, opens stage selection with StartBtn and checks the lobby labels, stage paging,
 * room tab, nickname registration, info and back-key popups, and scene loading. BootNamed seeds an
 * account that has a nickname, so StartBtn goes straight to StageSelect. Tests that call Boot
 * alone start from an unseeded account, and StartBtn then opens the SetNickname dialog. Plugin
 * replies are simulated by sending messages to AndroidPluginManager. Outgoing native and HTTP
 * calls are counted through EngineHost.androidCalls, so each test can check that a request
 * happened exactly once.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LobbyTests : GameTest
{
    /// <summary>
    /// Select and Nick are the root names of the instantiated prefabs. Stages extends Select down
    /// to the stage grid, whose StageTab_0 to StageTab_3 children each hold four Stage_ buttons.
    /// </summary>
    const string Select = "StageSelect(Clone)/", Nick = "SetNickname(Clone)/", Stages = Select + "GameTab/Windows/Stages/Grid/";

    /// <summary>
    /// Finds the first path segment as a root object and resolves the rest with Transform.Find,
    /// which unlike GameObject.Find also reaches inactive children such as hidden Lock or Start
    /// objects.
    /// </summary>
    static Transform Under(string path) { return Find(path.Split('/')[0]).transform.Find(path.Substring(path.IndexOf('/') + 1)); }
    /// <summary>
    /// Expected labels come from the loaded UI table by id, so the asserts follow the table's
    /// language rather than fixed strings.
    /// </summary>
    static string Ui(int id) { return Table_UI.getInstance.Text(id); }

    void BootNamed()
    {
        // curOpen 5 unlocks stages 0 to 5, two room doll types are held, and cranePoint is
        // int.MaxValue so the thousands separators are checked at the largest int.
        Seed(a => { a.userNick = "Ann"; a.curOpen = 5; a.dollCount[0] = 2; a.dollCount[200] = 1; a.craneMedal = 3; a.cranePoint = 2147483647; });
        Boot();
    }

    [Fact]
    public void LobbyShowsTitleStagesRoomAndCountsThenStartsTheChosenStageOnce()
    {
        BootNamed();
        Assert.Equal("UI_IMG_TITLE_TW", Find("UI Root/bg/Title").GetComponent<UISprite>().spriteName);
        Assert.Equal(Ui(0), Text("UI Root/StartBtn/Label"));
        Assert.Equal("X 3", Text("UI Root/medal_count"));
        Assert.Equal("2,147,483,647", Text("UI Root/Point"));
        Assert.Null(Find("StageSelect(Clone)"));
        // The second click checks that one press's work is not repeated: login and both plugin
        // calls are counted once below.
        Click("StartBtn");
        Click("StartBtn");
        Assert.Equal(new[] { 1, 1, 1 }, new[] { Http("login"), Calls("GarriLixLogin"), Calls("GarriLixTips") });
        Assert.Equal(Ui(5), Text(Select + "GameTab/Label"));
        Assert.Equal(Ui(6), Text(Select + "RoomTab/Label"));
        // Stage i sits in tab i / 4, so i = 6 gives StageTab_1/Stage_6. With curOpen 5, Lock is
        // shown exactly for stages 6 to 15.
        for (int i = 0; i < 16; i++)
        {
            Transform stage = Under(Stages + "StageTab_" + i / 4 + "/Stage_" + i);
            Assert.Equal(Ui(100 + i), stage.Find("Name").GetComponent<UILabel>().text);
            Assert.Equal(i > 5, stage.Find("Lock").gameObject.activeSelf);
        }
        Assert.Equal(4, Under(Stages.TrimEnd('/')).childCount);
        // The room tab lists one entry per held doll type, here ordered by id.
        Assert.Equal(new[] { "RoomDoll_0", "RoomDoll_200" }, Enumerable.Range(0, 2).Select(i => Under(Select + "RoomTab/Windows/Dolls/Scroll View").GetChild(i).name));

        // Two clicks from page 0 reach page 2: its dot goes to full alpha, and the spring target
        // is -2550, i.e. -1275 per page.
        Click(Select + "GameTab/Windows/HorImages/right");
        Click(Select + "GameTab/Windows/HorImages/right");
        UISprite[] dots = Enumerable.Range(0, 4).Select(i => Under(Select + "GameTab/Windows/TabPosition/StageTabImg_" + i).GetComponent<UISprite>()).ToArray();
        Assert.Equal(new[] { 0.5f, 0.5f, 1f, 0.5f }, dots.Select(d => d.alpha));
        Assert.Equal(-2550f, Find(Select + "GameTab/Windows/Stages").GetComponent<SpringPanel>().target.x);
        // From page 2 one click reaches the last page and the next changes nothing more: the last
        // dot is lit and the right arrow sprite is disabled.
        Click(Select + "GameTab/Windows/HorImages/right");
        Click(Select + "GameTab/Windows/HorImages/right");
        Assert.Equal(1f, dots[3].alpha);
        Assert.False(Find(Select + "GameTab/Windows/HorImages/right").GetComponent<UISprite>().enabled);

        // The live account is changed before the tab click to show that the room counts and medal
        // label refresh when the tab is switched, not only at open.
        MainSystem.account.dollCount[0] = 4;
        MainSystem.account.craneMedal = 7;
        Click(Select + "RoomTab");
        Assert.Equal("4", Text(Select + "RoomTab/Windows/Dolls/Scroll View/RoomDoll_0/Label"));
        Assert.Equal("X 7", Text("UI Root/medal_count"));
        Click(Select + "GameTab");

        // Remembers how many effects had played, so only the sound from the locked-stage click is
        // compared.
        int fx = Played(1).Length;
        // Stage_6 is above curOpen, so clicking it plays Sound_2 and its Start button stays
        // hidden.
        Click(Stages + "StageTab_1/Stage_6");
        Assert.Equal(new[] { "Sound_2 once volume 1" }, Played(1).Skip(fx));
        Assert.False(Under(Stages + "StageTab_1/Stage_6/Start").gameObject.activeSelf);
        Click(Stages + "StageTab_1/Stage_5");
        Assert.Equal(Ui(105), Text(Select + "GameTab/Windows/Info/Label"));
        // After choosing Stage_5, its Start button is the only one active among all sixteen.
        Assert.Equal(new[] { 5 }, Enumerable.Range(0, 16).Where(i => Under(Stages + "StageTab_" + i / 4 + "/Stage_" + i + "/Start").gameObject.activeSelf));
        // Start is clicked twice. The single "loading is done" log line and curStage 5 show that
        // only one game load ran.
        Click(Stages + "StageTab_1/Stage_5/Start");
        Click(Stages + "StageTab_1/Stage_5/Start");
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "03.GameScene", 10f));
        // Gives a second, unwanted load three seconds to appear in the log before counting.
        EngineHost.Run(3f);
        Assert.Equal(1, EngineHost.log.Count(l => l == "03.GameScene loading is done"));
        Assert.Equal(5, MainSystem.curStage);
    }

    [Fact]
    public void ASceneQueuedDuringALoadLoadsNextAndOnlyThenEndsTheLoading()
    {
        BootNamed();
        Click("StartBtn");
        Click(Stages + "StageTab_0/Stage_0");
        Click(Stages + "StageTab_0/Stage_0/Start");
        // Queues a lobby load while the game scene is still loading.
        SceneLoad.getInstance.NextScene("02.LobbyScene", LoadSceneMode.Single);
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "03.GameScene", 10f));
        // One more frame lets the queued load begin. The loading flag must stay set after the game
        // scene is active, until the lobby finishes and curScene is updated.
        EngineHost.Frame();
        Assert.True(SceneLoad.getInstance.isLoading());
        Assert.True(EngineHost.RunUntil(() => !SceneLoad.getInstance.isLoading(), 10f));
        Assert.Equal("02.LobbyScene", SceneManager.GetActiveScene().name);
        Assert.Equal("02.LobbyScene", MainSystem.curScene);
        Assert.NotNull(Find("StageSelect(Clone)"));
    }

    /// <summary>
    /// Uses the same steps as a player: set the input, submit it, then press ok_main. The dialog
    /// reacts with Check or No_type.
    /// </summary>
    void TypeNick(string nick)
    {
        UIInput input = Find(Nick + "Images/Input").GetComponent<UIInput>();
        input.value = nick;
        input.Submit();
        Click(Nick + "Images/ok_main");
    }

    [Fact]
    public void NewPlayerConfirmsAFreeNicknameAndReachesStageSelection()
    {
        Boot();
        Click("StartBtn");
        // One frame lets the SetNickname prefab appear; StageSelect must not open for an account
        // without a nickname.
        EngineHost.Frame();
        Assert.Null(Find("StageSelect(Clone)"));
        TypeNick("Ann");
        // The confirmation text shows the typed name on its own last line.
        Assert.EndsWith("\nAnn", Text(Nick + "Check/text"));
        Click(Nick + "Check/yes");
        // Confirming sends a name-availability request with the nick as its last argument.
        Assert.Equal(1, EngineHost.androidCalls.Count(c => c.Contains("httpConnection(regist/askname,") && c.EndsWith(", Ann)")));
        // The plugin reply "0" lets registration proceed: a regist request follows, the nick is
        // stored, and the dialog gives way to StageSelect with one login.
        Find("AndroidPluginManager").SendMessage("IsAlready", "0");
        Assert.Equal(1, EngineHost.androidCalls.Count(c => c.Contains("httpConnection(regist,") && c.EndsWith(", Ann)")));
        Assert.Equal("Ann", MainSystem.account.userNick);
        Assert.Null(Find("SetNickname(Clone)"));
        Assert.NotNull(Find("StageSelect(Clone)"));
        Assert.Equal(1, Http("login"));
    }

    [Fact]
    public void EmptyOrTakenNicknameIsRefusedAndTheDialogReopensForInput()
    {
        Boot();
        Click("StartBtn");
        EngineHost.Frame();
        // An empty name opens No_type instead of the Check confirmation.
        TypeNick("");
        Assert.NotNull(Find(Nick + "No_type"));
        Assert.Null(Find(Nick + "Check"));
        Click(Nick + "No_type/ok_type");
        Assert.Null(Find(Nick + "No_type"));
        // After the No_type dialog closes, the input's collider is enabled again so the player can
        // retype.
        Assert.True(Find(Nick + "Images/Input").GetComponent<BoxCollider>().enabled);
        TypeNick("Bob");
        Click(Nick + "Check/yes");
        // Reply "1" opens Already_have, sends no regist request and leaves the unseeded account's
        // nick at "_".
        Find("AndroidPluginManager").SendMessage("IsAlready", "1");
        Assert.NotNull(Find(Nick + "Already_have"));
        Assert.False(Sent("httpConnection(regist,"));
        Assert.Equal("_", MainSystem.account.userNick);
        Click(Nick + "Already_have/ok_have");
        Assert.Null(Find(Nick + "Already_have"));
        Assert.Null(Find(Nick + "Check"));
        Assert.True(Find(Nick + "Images/Input").GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void InfoShowsTheChosenStageGoalAndDollsAndExitClosesIt()
    {
        BootNamed();
        Click("StartBtn");
        Click(Stages + "StageTab_0/Stage_1");
        Click(Select + "GameTab/Windows/Info");
        EngineHost.Frame();
        const string info = "InfoPopup(Clone)/Images/";
        Assert.Equal(Ui(101), Text(info + "StageName"));
        Assert.Equal(Ui(121), Text(info + "Explain/Label"));
        // The goal text for Stage_1 as the info popup formats it.
        Assert.Equal("1/5", Text(info + "Explain/Goal/text"));
        Transform grid = Find(info + "Dolls/DollScroll/Grid").transform;
        Assert.Equal(new[] { "DollInfo_100", "DollInfo_200" }, Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).name));
        Click(info + "Exit");
        // Closing takes time before the popup object is gone, so half a second is run first.
        EngineHost.Run(0.5f);
        Assert.Null(Find("InfoPopup(Clone)"));
    }

    [Fact]
    public void BackKeyClosesTheTopPopupElseAsksToQuitAndAgainResumes()
    {
        BootNamed();
        Click("StartBtn");
        Click(Select + "GameTab/Windows/Info");
        EngineHost.Frame();
        // Clears the back stack and registers InfoPopup as the top entry, so the first Back
        // targets it.
        BackBtn.getinstance.Clear();
        BackBtn.getinstance.Open(Find("InfoPopup(Clone)"));
        // With a popup on the stack, Back closes it and opens no quit dialog.
        Back();
        EngineHost.Run(0.5f);
        Assert.Null(Find("InfoPopup(Clone)"));
        Assert.Null(Find("BackBtn/BackBtn(Clone)"));
        // With the stack empty, Back opens the quit dialog and pauses the game.
        Back();
        Assert.Equal(Ui(301), Text("BackBtn/BackBtn(Clone)/Images/window/Label"));
        Assert.True(MainSystem.isPause);
        // A further Back dismisses the dialog, unpauses, returns the state to GamePlaying and does
        // not quit.
        Back();
        EngineHost.Run(0.5f);
        Assert.Null(Find("BackBtn/BackBtn(Clone)"));
        Assert.False(MainSystem.isPause);
        Assert.Equal(INI.GameState.GamePlaying, MainSystem.gameState);
        Assert.False(EngineHost.quitCalled);
        Back();
        // Only the dialog's Enter button ends the application.
        Click("BackBtn/BackBtn(Clone)/Images/Enter");
        Assert.True(EngineHost.quitCalled);
    }

    [Fact]
    public void OpeningNoticeIsCalledOnceAfterThePluginLoginAndTheComponentGoes()
    {
        BootNamed();
        // The holder object is kept because the KPOpenNotice component itself is removed after its
        // call.
        GameObject holder = Find("KPOpenNotice");
        EngineHost.Run(1f);
        // No notice is requested before StartBtn triggers the plugin login.
        Assert.Equal(0, Calls("GarriLixOpenNotice"));
        Click("StartBtn");
        EngineHost.Run(2f);
        Assert.Equal(1, Calls("GarriLixOpenNotice"));
        Assert.Null(holder.GetComponent<KPOpenNotice>());
    }
}
