/*
 * Drives the plugin callbacks on AndroidPluginManager and several lobby popups the way the native
 * side and a player would. Plugin delivers a message by name. LastHttp extracts the payload of the
 * last httpConnection call of a kind, and AccountRow reads the saved account file, so results are
 * checked both in memory and on disk. Open instantiates a lobby prefab from Resources and runs one
 * frame before it is used.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MessageTests : GameTest
{
    static void Plugin(string method, string arg) { Find("AndroidPluginManager").SendMessage(method, arg); }
    /// <summary>
    /// Splits the logged call on ", " and takes the third part without its closing parenthesis. For
    /// "...httpConnection(procmsg, a, {json})" this yields "{json}", as long as the payload itself
    /// contains no ", ".
    /// </summary>
    static string LastHttp(string kind) { return EngineHost.androidCalls.Last(c => c.Contains("httpConnection(" + kind + ",")).Split(", ")[2].TrimEnd(')'); }
    /// <summary>
    /// Reads the third line of AccountFile.csv, the row holding the account values.
    /// </summary>
    string AccountRow() { return File.ReadAllLines(Path.Combine(data, "AccountFile.csv"))[2]; }

    static GameObject Open(string prefab)
    {
        var board = (GameObject)Object.Instantiate(Resources.Load("GamePrefabs/UI/Lobby/" + prefab));
        EngineHost.Frame();
        return board;
    }

    [Fact]
    public void ServerUpdatesCountToysSetCoinsAndMedalsShowAndSaveThem()
    {
        Boot();
        // The toy key here adds one to both held and total counts of doll 200, while Coin and
        // Medal arrive as values.
        Plugin("receiveUpdate", "ToyCnt_3:1,Coin:15,Medal:2");
        cAccount a = MainSystem.account;
        Assert.Equal((1, 1, 15, 2), (a.dollCount[200], a.dollTotalCount[200], a.craneCoin, a.craneMedal));
        Assert.Equal("X 2", Text("medal_count"));
        // In the saved row, coins and medals are the second and third fields.
        Assert.Equal("0,15,2,0,_,_", AccountRow());
        Assert.Contains("200,1,1,False", File.ReadAllLines(Path.Combine(data, "DollFile.csv")));
        // The results 40 and 5 show that this message replaces coins but adds medals to the
        // previous 2.
        Plugin("receiveProcmsg", "Medal:3,Coin:40");
        Assert.Equal((40, 5), (a.craneCoin, a.craneMedal));
        // The user id goes into the last field of the account row; the email is kept in a static
        // field rather than the row.
        Plugin("SendUserid", "u9");
        Plugin("SetUsrEmail", "u9@example.com");
        Assert.Equal("0,40,5,0,_,u9", AccountRow());
        Assert.Equal("u9@example.com", AndroidPluginManager._email);
    }

    [Fact]
    public void ListedMessagesAreProcessedOneByOneUntilNoneFollows()
    {
        // Seeded values make the old and new values in the outgoing JSON traceable: 7 coins plus 5
        // gives 12.
        Seed(a => { a.craneCoin = 7; a.craneMedal = 2; });
        Boot();
        // Only the first listed entry, r1, is processed: it becomes a Coin change of 5 with calcid
        // 3, followed by one listmsg request.
        Plugin("receiveListmsg", "r1:1_5,r2:2_3");
        Assert.Equal("{\"keyname\":\"Coin\",\"oldval\":\"7\",\"newval\":\"12\",\"change\":\"5\",\"reqcode\":\"r1\",\"calcid\":\"3\",\"arg1\":\"\",\"arg2\":\"\",\"arg3\":\"\"}", LastHttp("procmsg"));
        Assert.Equal(1, Http("listmsg"));
        // A list whose entry is followed by nothing processes r2 (Medal 2 to 5) and requests no
        // further list, leaving 2 procmsg and 1 listmsg calls.
        Plugin("receiveListmsg", "r2:2_3,");
        Assert.StartsWith("{\"keyname\":\"Medal\",\"oldval\":\"2\",\"newval\":\"5\",\"change\":\"3\",\"reqcode\":\"r2\"", LastHttp("procmsg"));
        Assert.Equal((2, 1), (Http("procmsg"), Http("listmsg")));
    }

    [Fact]
    public void TipsTurnLobbyHintIconsOffForZeroAndOnOtherwise()
    {
        Boot();
        UISprite Tip(string id) => Find("tips_" + id).GetComponent<UISprite>();
        // Each tip id maps to an icon named tips_ plus the id; 0 disables it and other values
        // enable it, as 2 does below.
        Plugin("Tips", "{\"1001\":0,\"1003\":1,\"1004\":0,\"1005\":1}");
        Assert.Equal(new[] { false, true, false, true }, new[] { "1001", "1003", "1004", "1005" }.Select(id => Tip(id).enabled));
        Plugin("Tips", "{\"1001\":2}");
        Assert.True(Tip("1001").enabled);
    }

    [Fact]
    public void RewardedAdSendsUpdateShowsAdWallAndRequestsNextVideo()
    {
        // A nickname is seeded so StartBtn opens StageSelect with its AdUI.
        Seed(a => a.userNick = "n");
        Boot();
        Click("StartBtn");
        Transform wall = Find("StageSelect(Clone)/AdUI").transform;
        Assert.False(wall.Find("label").gameObject.activeSelf || wall.Find("BG").gameObject.activeSelf);
        // "3_4_x" becomes oldval 3, newval 4, change 1 and arg1 x. The ad wall label and
        // background are then shown.
        Plugin("AdsComplete", "3_4_x");
        Assert.Equal("{\"keyname\":\"RewardAd\",\"oldval\":\"3\",\"newval\":\"4\",\"change\":\"1\",\"calcid\":\"2\",\"arg1\":\"x\",\"arg2\":\"\",\"arg3\":\"\"}", LastHttp("update"));
        Assert.True(wall.Find("label").gameObject.activeSelf && wall.Find("BG").gameObject.activeSelf);
        // The log line confirms the next rewarded video was requested.
        Assert.Contains(EngineHost.log, l => l.Contains("rewarded video YOUR_REWARDED_VIDEO_UNIT_ID"));
    }

    [Fact]
    public void ReturnedReceiptIsSentAsReceiptJsonAndPayloadHashIs32HexDigits()
    {
        Boot();
        // The eight comma fields fill transid, productId, orderId, purchaseState, purchaseToken,
        // developerPayload and signature. The market is fixed to android, and the second field
        // does not appear in the JSON.
        Plugin("ReturnReciept", "t1,x,p1,o1,0,tok,pay,sig");
        Assert.Equal("{\"transid\":\"t1\",\"market\":\"android\",\"oinfo\":{\"productId\":\"p1\",\"orderId\":\"o1\",\"purchaseState\":0,\"purchaseToken\":\"tok\",\"developerPayload\":\"pay\",\"signature\":\"sig\"}}", LastHttp("receipt"));
        // Checks that Md5Sum gives lowercase 32-digit hex for the input "a".
        Assert.Equal("0cc175b9c0f1b6a831c399e269772661", AndroidPluginManager.GetInstance().Md5Sum("a"));
    }

    [Fact]
    public void SynthEventBoardButtonsOpenTheirTapsAndCloseHidesThem()
    {
        Boot();
        Open("synthEvent");
        // Each board button creates its Tap child, and that tap's Close button removes it again.
        foreach (string b in new[] { "DailyEvent", "Achieve", "ChargeEvent", "ConsumeEvent" })
        {
            string tap = "synthEvent(Clone)/Images/Board/" + b + "/Tap";
            Assert.Null(Find(tap));
            Click("synthEvent(Clone)/Images/Board/" + b);
            Assert.NotNull(Find(tap));
            Click(tap + "/Close");
            Assert.Null(Find(tap));
        }
        Assert.True(PlayedFx(5));
    }

    [Fact]
    public void RewardBoardAdsAddTenCoinsEachAndBonusBindsItsButton()
    {
        // 20 seeded coins plus five ads at 10 each makes 70. The bonus button alone adds nothing;
        // its Get child adds the next 10.
        Seed(a => a.craneCoin = 20);
        Boot();
        Open("Reward");
        for (int i = 1; i <= 5; i++)
        {
            Click("Reward(Clone)/Images/Board/ads_" + i);
            Assert.NotNull(Find("Reward(Clone)/Images/Board/ads_" + i + "/Done"));
        }
        Assert.Equal(70, MainSystem.account.craneCoin);
        Click("Reward(Clone)/Images/Board/ads_bonus");
        Assert.Equal(70, MainSystem.account.craneCoin);
        Click("Reward(Clone)/Images/Board/ads_bonus/Get");
        Assert.Equal(80, MainSystem.account.craneCoin);
    }

    [Fact]
    public void NoCoinPopupAdsOpensCoinShopInItsPlaceAndExitClosesIt()
    {
        Boot();
        // Builds a bare NoCoinPopup with only the component and two buttons the test needs. popup
        // == null then relies on Unity's equality for destroyed objects.
        GameObject Popup() { GameObject p = EngineHost.Build("NoCoinPopup", ":UI_NoCoinPopup", "_Images/Exit:UIButton", "_Images/AdsStart/Ads:UIButton"); EngineHost.Frame(); return p; }
        GameObject popup = Popup();
        Click("NoCoinPopup/_Images/AdsStart/Ads");
        Assert.True(popup == null);
        Assert.NotNull(Find("CoinShop(Clone)/Images/INAPP_0"));
        popup = Popup();
        Click("NoCoinPopup/_Images/Exit");
        Assert.True(popup == null);
        Assert.True(PlayedFx(SoundList_KR.FX_IN_CLOSEBUTTON));
    }

    [Fact]
    public void ClosingClearPopupResetsStageOpen()
    {
        Boot();
        // stageOpen is set first so closing the popup can be seen to clear it.
        MainSystem.stageOpen = true;
        GameObject popup = Open("ClearPopup");
        Assert.Equal(Table_UI.getInstance.Text(303), Text("ClearPopup(Clone)/Images/Label"));
        Click("ClearPopup(Clone)/Images/Enter");
        Assert.False(MainSystem.stageOpen);
        EngineHost.Run(0.5f);
        Assert.True(popup == null);
    }
}
