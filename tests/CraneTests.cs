/*
 * Plays the crane game through its real screens and checks the outcomes. Play seeds an account,
 * boots, clicks through stage selection and waits until MainSystem reports GamePlaying. Steer
 * holds the control pressed with the mouse at a screen point; Drop and its variants press Down and
 * fake collisions by sending OnTriggerEnter or OnTriggerExit with a doll's Collider to the claw
 * bone or to Exit. Until advances simulated time until a condition holds and fails the test once
 * its limit passes. Results are read from the result popup's sprite, the time bar, played sounds,
 * account fields and the recorded Android calls.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CraneTests : GameTest
{
    const string Stages = "StageSelect(Clone)/GameTab/Windows/Stages/Grid/StageTab_";

    /// <summary>The lobby's way in: start, pick the stage, its Start; returns once play has begun.</summary>
    void Play(int stage = 0, Action<cAccount> change = null)
    {
        Seed(a => { a.userNick = "p"; change?.Invoke(a); });
        Boot();
        Click("StartBtn");
        // Stage buttons sit four to a tab: stage 3 is StageTab_0/Stage_3 and stage 15 is
        // StageTab_3/Stage_15.
        string button = Stages + stage / 4 + "/Stage_" + stage;
        Click(button);
        Click(button + "/Start");
        Until(() => MainSystem.gameState == INI.GameState.GamePlaying);
    }

    static ControlBtn Ctrl { get { return Find("UI Root/Controller/Control").GetComponent<ControlBtn>(); } }
    static Vector3 Claw { get { return Find("Crane/Sphere").transform.position; } }
    static GameObject Result { get { return Find("ResultPopup(Clone)"); } }
    static string ResultSprite { get { return Find("ResultPopup(Clone)/Images").GetComponent<UISprite>().spriteName; } }
    static GameObject Doll(int i) { return Find("BG/Dolls").transform.GetChild(i).gameObject; }
    static void Touch(string obj, string message, GameObject other) { Find(obj).SendMessage(message, other.GetComponent<Collider>()); }
    static void Until(Func<bool> condition, float seconds = 20f) { Assert.True(EngineHost.RunUntil(condition, seconds)); }
    /// <summary>
    /// Takes the time bar's value as the fraction of the stage's limit still left, so a 20-second
    /// limit with value 0.75 gives 5 seconds spent.
    /// </summary>
    static float Spent() { return INI.StageTimeLimit[MainSystem.curStage] * (1f - Find("UI Root/Info/TimeAttack").GetComponent<UIProgressBar>().value); }

    static void Steer(float x, float y, float seconds)
    {
        // As the first test shows, holding the mouse at the right, low, left or high edge moves
        // the claw toward +X, -Z, -X or +Z.
        EngineHost.SetMouse(new Vector3(x, y, 0f));
        Find("UI Root/Controller/Control").SendMessage("OnPress", true);
        EngineHost.Run(seconds);
        Find("UI Root/Controller/Control").SendMessage("OnPress", false);
    }

    /// <summary>Drops the claw; with grab, a doll enters the closed claw at the bottom and it rises.</summary>
    static GameObject Drop(bool grab)
    {
        GameObject doll = Doll(0);
        Click("UI Root/Controller/Down");
        if (!grab) return doll;
        // The claw has to be at the bottom and closed before the doll touches it; the drop counts
        // as a grab once the claw is back at Max_Height in the Return state.
        Until(() => Claw.y == INI.Min_Height);
        Assert.False(Find("Crane/Line").GetComponent<Animator>().GetBool("isOpen"));
        Touch("Crane/Line/Bone001", "OnTriggerEnter", doll);
        Until(() => Ctrl.isState(ControlBtn.DownState.Return));
        Assert.Equal(INI.Max_Height, Claw.y);
        return doll;
    }

    /// <summary>A drop that holds its doll home, where it leaves the opened claw.</summary>
    static void DropAndHold()
    {
        GameObject doll = Drop(true);
        // Wait means the claw is home; the doll leaves the opened claw only there, so no loss is
        // reported.
        Until(() => Ctrl.isState(ControlBtn.DownState.Wait));
        Touch("Crane/Line/Bone001", "OnTriggerExit", doll);
    }

    /// <summary>A drop that grabs nothing, or loses its doll on the way home; returns the result's sprite.</summary>
    static string DropAndLose(bool midway)
    {
        // For a loss midway the claw is first moved off its start, and the doll leaves the claw
        // 0.2 s into the trip home.
        if (midway) Steer(1900, 560, 1f);
        GameObject doll = Drop(midway);
        if (midway)
        {
            EngineHost.Run(0.2f);
            Touch("Crane/Line/Bone001", "OnTriggerExit", doll);
        }
        Until(() => Result != null);
        // The sprite is read while the popup is shown; waiting for it to close and for Wait lets
        // the next drop begin.
        string sprite = ResultSprite;
        Until(() => Result == null && Ctrl.isState(ControlBtn.DownState.Wait));
        return sprite;
    }

    [Fact]
    public void DollsSpawnTheWallDropsTheStickMovesTheClampedClawAndADropEndsInUseCoin()
    {
        Play();
        // Each stage spawns as many dolls as its table row gives, and the start wall is gone after
        // the first frame.
        Assert.Equal(Table_Stage.getInstance.pDic[0].dollCount, Find("BG/Dolls").transform.childCount);
        Assert.NotNull(Find("BG/BackGrounds/StartWall"));
        EngineHost.Frame();
        Assert.Null(Find("BG/BackGrounds/StartWall"));
        Assert.True(PlayedFx(INI.FxSoundType.restart));
        Steer(1900, 560, 3f);
        Assert.Equal(INI.Max_X, Claw.x);
        Steer(980, 0, 3f);
        Assert.Equal(-INI.Max_Z, Claw.z);
        Steer(0, 560, 3.5f);
        Assert.Equal(-INI.Max_X, Claw.x);
        Steer(980, 1080, 3f);
        Assert.Equal(INI.Max_Z, Claw.z);

        DropAndHold();
        Assert.Equal(new Vector3(INI.First_X, INI.Max_Height, INI.First_Z), Claw);
        Assert.True(Find("Crane/Line").GetComponent<Animator>().GetBool("isOpen"));
        // Assert.Single makes one drop cost exactly one UseCoin call, taking the coins from 20 to
        // 19.
        Assert.Contains("\"keyname\":\"UseCoin\",\"oldval\":\"20\",\"newval\":\"19\"", Assert.Single(EngineHost.androidCalls, c => c.Contains("UseCoin")));
        Assert.Null(Result);
    }

    [Fact]
    public void IdlePastTheTimeLimitWarnsTwoSecondsBeforeAndDropsByItself()
    {
        Play();
        float start = Time.time;
        // With no input the warning sound is due about 18 s after play starts and the drop 2 s
        // later; the 30 s limit leaves room for both.
        Until(() => PlayedFx(INI.FxSoundType.Time), 30f);
        float warned = Time.time;
        Assert.True(Ctrl.isState(ControlBtn.DownState.Wait));
        Until(() => Ctrl.isState(ControlBtn.DownState.Down));
        Assert.InRange(warned - start, 17.9f, 18.1f);
        Assert.InRange(Time.time - warned, 1.9f, 2.1f);
        Assert.True(PlayedFx(INI.FxSoundType.Down));
    }

    [Fact]
    public void ALostDollShowsNextTimeAtTheTopFailedOnTheWayHomeAndFailOnASecondMissInARow()
    {
        Play();
        // A miss gives text 401 and sound 12, a doll lost on the way home 403 and sound 13, and,
        // after a held doll, another such loss 402.
        Assert.Equal(Table_UI.getInstance.Text(401), DropAndLose(false));
        Assert.True(PlayedFx(12));
        Assert.Equal(Table_UI.getInstance.Text(403), DropAndLose(true));
        Assert.True(PlayedFx(13));
        DropAndHold();
        Assert.Equal(Table_UI.getInstance.Text(402), DropAndLose(true));
    }

    [Fact]
    public void StormCirclesThreeLapsAndTheMovesSwingOnZOrXCostingTimeOnlyWhenStarted()
    {
        Play();
        Steer(1900, 560, 1f);
        Steer(980, 0, 1.5f);
        Vector3 start = Claw;
        float spent = Spent(), t = Time.time;
        Click("UI Root/Controller/Skill_Storm");
        EngineHost.Run(0.3f);
        // 0.3 s into the storm the claw is Windmill_Down below the top and Windmill_Range from its
        // start measured across.
        Assert.Equal(INI.Max_Height - INI.Windmill_Down, Claw.y);
        Assert.Equal(INI.Windmill_Range, Vector3.Distance(new Vector3(start.x, Claw.y, start.z), Claw), 3);
        Until(() => Ctrl.isState(ControlBtn.DownState.Wait));
        Assert.InRange(Time.time - t, 1.85f, 1.95f);
        Assert.Equal(start, Claw);
        // The storm takes about 1.9 s, ends where it began and costs about 2 s on the time bar.
        Assert.InRange(Spent() - spent, 1.99f, 2.05f);
        foreach (bool hor in new[] { false, true })
        {
            spent = Spent();
            t = Time.time;
            // The second click, 0.5 s later on the other move, is expected to be ignored: hor
            // false swings on z with x fixed, hor true on x with z fixed, and the time charged
            // beyond the real time passed stays a single 2 s cost.
            Click("UI Root/Controller/Skill_Move" + (hor ? "_hor" : ""));
            EngineHost.Run(0.5f);
            Click("UI Root/Controller/Skill_Move" + (hor ? "" : "_hor"));
            EngineHost.Run(0.3f);
            Assert.Equal(start.y - INI.MoveSkill_Y, Claw.y);
            Assert.Equal(hor ? start.z : start.x, hor ? Claw.z : Claw.x);
            Assert.NotEqual(hor ? start.x : start.z, hor ? Claw.x : Claw.z);
            Assert.InRange(Spent() - spent - (Time.time - t), 1.95f, 2.05f);
            Until(() => Claw == start);
        }
    }

    [Fact]
    public void AWonDollIsReportedListedCountedOnceOpensTheNextStageAndEveryEighthDropsGold()
    {
        Play(3, a => { a.curOpen = 3; a.dollCount[300] = 4; a.craneCoin = 5; });
        GameObject[] dolls = Enumerable.Range(0, 8).Select(Doll).ToArray();
        // Doll names carry an id after an underscore; id / 100 + 1 picks the counter, so an id of
        // 301 would report ToyCnt_4.
        int id = int.Parse(dolls[0].name.Split('_')[1]);
        Touch("Exit", "OnTriggerEnter", dolls[0]);
        // The same doll reaching Exit twice counts once: one ToyCnt call and one listed doll
        // labelled X1.
        Touch("Exit", "OnTriggerEnter", dolls[0]);
        Assert.Contains("\"keyname\":\"ToyCnt_" + (id / 100 + 1) + "\",\"oldval\":\"0\",\"newval\":\"1\"", Assert.Single(EngineHost.androidCalls, c => c.Contains("ToyCnt")));
        Assert.Equal(1, Find("UI Root/Info/GetDollPos").transform.childCount);
        Assert.Equal("X1", Text("UI Root/Info/GetDollPos/GetDoll_0/Label"));
        Assert.Equal(Table_UI.getInstance.Text(400), ResultSprite);
        Assert.True(PlayedFx(11));
        // Winning on stage 3 with curOpen 3 opens stage 4.
        Assert.Equal(4, MainSystem.account.curOpen);
        Assert.Equal("UI_ICON_LV_5", Find("UI Root/Etc/Medal").GetComponent<UISprite>().spriteName);

        // The second to seventh won dolls drop nothing; the eighth leaves a gold item in BG/Items,
        // and that item reaching Exit raises the coins from 5 to 10.
        for (int i = 1; i < 7; i++) Touch("Exit", "OnTriggerEnter", dolls[i]);
        Assert.Equal(0, Find("BG/Items").transform.childCount);
        Touch("Exit", "OnTriggerEnter", dolls[7]);
        Touch("Exit", "OnTriggerEnter", Find("BG/Items").transform.GetChild(0).gameObject);
        Assert.Contains("\"keyname\":\"Coin\",\"oldval\":\"5\",\"newval\":\"10\"", Assert.Single(EngineHost.androidCalls, c => c.Contains("\"Coin\"")));
        Until(() => Find("OpenNoticePopup(Clone)") != null, 3f);
        Assert.Equal(Table_UI.getInstance.Text(603), Text("OpenNoticePopup(Clone)/Images/Label"));
    }

    [Fact]
    public void WinningTheLastStageOpensPastItOnceAndLaterWinsThereStillCount()
    {
        // On the last stage curOpen reaches Stage_Count and stays there, while each won doll still
        // sends its own ToyCnt call.
        Play(15, a => { a.curOpen = 15; a.dollCount[1500] = 4; });
        Touch("Exit", "OnTriggerEnter", Doll(0));
        Assert.Equal(INI.Stage_Count, MainSystem.account.curOpen);
        Touch("Exit", "OnTriggerEnter", Doll(1));
        Assert.Equal(2, EngineHost.androidCalls.Count(c => c.Contains("ToyCnt")));
        Assert.Equal(INI.Stage_Count, MainSystem.account.curOpen);
    }

    [Fact]
    public void WithNoCoinsADropIsRefusedAndOnceTheResultIsGoneTheLobbyLoadsOnceWithStageSelection()
    {
        Play(0, a => a.craneCoin = 1);
        Click("UI Root/Controller/Down");
        Until(() => Result != null);
        // The one seeded coin paid for the first drop; after Coin:0 arrives, the next Down is
        // refused, so the state stays Wait and only one Down sound is recorded.
        Find("AndroidPluginManager").SendMessage("receiveUpdate", "Coin:0");
        Until(() => Ctrl.isState(ControlBtn.DownState.Wait));
        Click("UI Root/Controller/Down");
        EngineHost.Run(0.2f);
        Assert.True(Ctrl.isState(ControlBtn.DownState.Wait));
        Assert.Single(Played(1), p => p.StartsWith("Sound_" + INI.FxSoundType.Down + " "));
        Assert.NotNull(Result);
        // The lobby load starts only after the result popup has closed.
        Assert.False(SceneLoad.getInstance.isLoading());
        Until(() => SceneLoad.getInstance.isLoading());
        Assert.Null(Result);
        Until(() => SceneManager.GetActiveScene().name == "02.LobbyScene");
        EngineHost.Run(3f);
        // The count covers the whole run, including the boot before play.
        Assert.Equal(2, EngineHost.log.Count(l => l == "02.LobbyScene loading is done"));
        Assert.NotNull(Find("StageSelect(Clone)"));
    }

    [Fact]
    public void HelpShowsATipAndPausesTheGameUntilEnterOrBackClosesIt()
    {
        Play();
        // Tip texts are ids 500 to 500 + Tip_Count - 1.
        string[] tips = Enumerable.Range(500, INI.Tip_Count).Select(Table_UI.getInstance.Text).ToArray();
        foreach (bool enter in new[] { true, false })
        {
            Click("UI Root/Etc/Help");
            EngineHost.Frame();
            Assert.Contains(Text("TipPopup(Clone)/Images/Label"), tips);
            Assert.Equal(INI.GameState.Pause, MainSystem.gameState);
            float spent = Spent();
            EngineHost.Run(1f);
            // While paused the time bar does not move for a whole second; after closing it moves
            // again.
            Assert.Equal(spent, Spent());
            if (enter) Click("TipPopup(Clone)/Images/Enter");
            else Back();
            Assert.Equal(INI.GameState.GamePlaying, MainSystem.gameState);
            EngineHost.Run(0.5f);
            Assert.Null(Find("TipPopup(Clone)"));
            Assert.True(Spent() > spent);
        }
    }

    [Fact]
    public void TheClawCountsOnlyDollsAndHoldsWhileOneStays()
    {
        Play();
        CraneCol claw = Find("Crane/Line/Bone001").GetComponent<CraneCol>();
        GameObject gold = UnityEngine.Object.Instantiate(Resources.Load("GamePrefabs/Item/GoldItem")) as GameObject;
        // A gold item entering the claw does not make it hold.
        Touch("Crane/Line/Bone001", "OnTriggerEnter", gold);
        Assert.False(claw.isEnter());
        Touch("Crane/Line/Bone001", "OnTriggerEnter", Doll(0));
        Touch("Crane/Line/Bone001", "OnTriggerEnter", Doll(1));
        Touch("Crane/Line/Bone001", "OnTriggerExit", Doll(0));
        Assert.True(claw.isEnter());
        Touch("Crane/Line/Bone001", "OnTriggerExit", Doll(1));
        // A repeated exit must not count twice: with enter 0, enter 1, exit 0, exit 1, exit 1,
        // enter 2, a count of every exit would end at 0 and the claw would be empty, yet it still
        // holds.
        Touch("Crane/Line/Bone001", "OnTriggerExit", Doll(1));
        Touch("Crane/Line/Bone001", "OnTriggerEnter", Doll(2));
        Assert.True(claw.isEnter());
    }
}
