/*
 * Checks coin purchases through the payment popup and IABManager, medal transfer from room dolls,
 * and room present icons. Lobby seeds a named account and opens stage selection; Room also
 * switches to the room tab. The GameTest constructor clears IABManager's store fields and the
 * purchase flag, so a purchase is declined unless SetNextPurchasePaidForTest is called first.
 * DollRow reads a doll's saved row from disk.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ShopTests : GameTest
{
    void Lobby(Action<cAccount> change)
    {
        Seed(a => { a.userNick = "kim"; change(a); });
        Boot();
        Click("StartBtn");
        EngineHost.Run(0.5f);
    }

    void Room(Action<cAccount> change)
    {
        Lobby(change);
        Click("RoomTab");
        EngineHost.Run(0.5f);
    }

    /// <summary>
    /// Matches the id followed by a comma, so id 100 never picks a row for 1000.
    /// </summary>
    static string DollRow(int id) { return File.ReadAllLines(Path.Combine(Application.persistentDataPath, "DollFile.csv")).First(r => r.StartsWith(id + ",")); }

    [Fact]
    public void CoinShopDeclinesUnpaidThenGrantsPaidPurchaseAndSendsReceipt()
    {
        Lobby(a => a.craneCoin = 5);
        Click("CoinShop");
        EngineHost.Run(0.5f);
        Click("CoinShop(Clone)/Images/INAPP_0");
        EngineHost.Run(0.5f);
        ShopData first = Table_Shop.getInstance.pDic[0], second = Table_Shop.getInstance.pDic[1];
        // The question line is the product name, a newline, then the question text.
        Assert.Equal(Table_UI.getInstance.Text(first.nameID) + "\n" + Table_UI.getInstance.Text(PopUpKey.Question), Text("PaymentPopup(Clone)/Images/Prev/Label"));
        Click("PaymentPopup(Clone)/Images/Prev/Enter");
        Assert.Equal(Table_UI.getInstance.Text(PopUpKey.Error), Text("PaymentPopup(Clone)/Images/After/Label"));
        Click("PaymentPopup(Clone)/Images/After/Exit");
        EngineHost.Run(0.5f);
        Assert.Null(Find("PaymentPopup(Clone)"));
        Assert.Equal(5, MainSystem.account.craneCoin);
        // A declined purchase leaves coins at 5 and parses no receipt.
        Assert.Equal(0, Calls("ParsingReciept"));

        Click("CoinShop(Clone)/Images/INAPP_1");
        EngineHost.Run(0.5f);
        // The popup root is two levels above Prev and is kept so its After label can be read
        // through Transform.Find after Enter.
        Transform pay = Find("PaymentPopup(Clone)/Images/Prev").transform.parent.parent;
        UnityEngine.Purchasing.UnityPurchasing.SetNextPurchasePaidForTest();
        Click("PaymentPopup(Clone)/Images/Prev/Enter");
        Assert.Equal(Table_UI.getInstance.Text(second.nameID) + Table_UI.getInstance.Text(PopUpKey.Complete), pay.Find("Images/After/Label").GetComponent<UILabel>().text);
        // The product's count is added to the seeded 5 and saved as the second field of the
        // account row.
        Assert.Equal(5 + second.count, MainSystem.account.craneCoin);
        Assert.StartsWith("0," + (5 + second.count) + ",", File.ReadAllLines(Path.Combine(data, "AccountFile.csv"))[2]);
        Assert.Equal(1, Calls("ParsingReciept"));
        Assert.Contains(second.googleID, EngineHost.androidCalls.Single(c => c.Contains(".ParsingReciept(")));
        // The purchase overlay under IABManager is hidden once the purchase completes.
        Assert.False(IABManager.getInstance.transform.Find("Root").gameObject.activeSelf);

        Find("AndroidPluginManager").SendMessage("ReturnReciept", "a,b,p1,o1,0,tok,pay,sig");
        Assert.Contains("httpConnection(receipt, ", EngineHost.androidCalls.Last());
        Assert.Contains("{\"transid\":\"a\",\"market\":\"android\",\"oinfo\":{\"productId\":\"p1\",\"orderId\":\"o1\",\"purchaseState\":0,\"purchaseToken\":\"tok\",\"developerPayload\":\"pay\",\"signature\":\"sig\"}}", EngineHost.androidCalls.Last());

        Click("CoinShop(Clone)/Images/Coupon");
        Assert.Contains("GarriLixOpenCustom(1006)", EngineHost.androidCalls.Last());
    }

    [Fact]
    public void DashProductIdBuysNothing()
    {
        Boot();
        bool called = false;
        // The product id "-" never reaches the callback, shows no overlay and leaves the unseeded
        // account's 20 coins.
        IABManager.getInstance.BuyProductID("-", paid => called = true);
        Assert.False(called);
        Assert.False(IABManager.getInstance.transform.Find("Root").gameObject.activeSelf);
        Assert.Equal(20, MainSystem.account.craneCoin);
    }

    /// <summary>Opens the medal transfer and picks room doll 100, of which the player holds the given count.</summary>
    void PickInTransMedal(int held)
    {
        // Holds one doll 0 plus the given count of doll 100; selecting its toggle and waiting lets
        // the transfer window show the count.
        Room(a => { a.dollCount[0] = 1; a.dollCount[100] = held; });
        Click("TransMedal");
        EngineHost.Run(0.5f);
        Find("RoomDoll_100").GetComponent<UIToggle>().value = true;
        EngineHost.Run(0.6f);
    }

    [Fact]
    public void MedalTransferDeductsDollsSendsMedalUpdateAndCloses()
    {
        PickInTransMedal(4);
        // Shown as held over required: 4 held against 3 needed.
        Assert.Equal("4/3", Text("ShowDolls/remain_doll"));
        Click("TransMedal(Clone)/Images/btn_yes");
        Assert.Equal(1, MainSystem.account.dollCount[100]);
        // Three dolls are spent, leaving 1. The update sends medal 0 to 1 with calcid 9 and the
        // spent count 3 as arg2.
        Assert.Contains("\"keyname\":\"Medal\",\"oldval\":\"0\",\"newval\":\"1\",\"change\":\"1\",\"calcid\":\"9\",\"arg1\":\"101\",\"arg2\":\"3\"", EngineHost.androidCalls.Last());
        Assert.Equal("1", Find("RoomDoll_100").GetComponentInChildren<UILabel>().text);
        Assert.StartsWith("100,1,", DollRow(100));
        EngineHost.Run(0.5f);
        Assert.Null(Find("TransMedal(Clone)"));

        // The medal label follows the server's later update message.
        Find("AndroidPluginManager").SendMessage("receiveUpdate", "Medal:1");
        Assert.Equal("X 1", Text("medal_count"));
    }

    [Fact]
    public void MedalTransferWithTooFewDollsOpensNotConfirmedWhoseExitCloses()
    {
        // With 2 held against 3 needed, nothing is deducted, no plugin call is made and a
        // not-confirmed popup opens over the transfer window.
        PickInTransMedal(2);
        Assert.Equal("2/3", Text("ShowDolls/remain_doll"));
        int calls = EngineHost.androidCalls.Count;
        Click("TransMedal(Clone)/Images/btn_yes");
        EngineHost.Run(0.5f);
        Assert.Equal(2, MainSystem.account.dollCount[100]);
        Assert.Equal(calls, EngineHost.androidCalls.Count);
        Click("TransMedal_notConfirmed(Clone)/Images/Exit");
        EngineHost.Run(0.5f);
        Assert.Null(Find("TransMedal_notConfirmed(Clone)"));
        Assert.NotNull(Find("TransMedal(Clone)"));
    }

    [Fact]
    public void PresentShowsGiftAndCheckAndSavesLastOneLoadsEndingWithEndCredit()
    {
        Room(a =>
        {
            // Marks every present as given except dolls 0 and 100, so these two are the only
            // pending ones.
            foreach (int id in a.isDollPresent.Keys.ToArray()) a.isDollPresent[id] = id != 0 && id != 100;
            a.dollCount[0] = a.dollCount[100] = 1;
        });
        Click("RoomDoll_0/Img_Event");
        EngineHost.Run(0.5f);
        Assert.Equal(Table_UI.getInstance.Text(PopUpKey.Title_Gift), Text("PresentPopup(Clone)/Images/Label"));
        Assert.Equal("UI_ICON_CHECK_H72", Find("RoomDoll_0/Img_Event").GetComponent<UISprite>().spriteName);
        // Opening the gift saves the doll's present flag as True while staying in the lobby.
        Assert.EndsWith(",True", DollRow(0));
        Assert.Equal("02.LobbyScene", SceneManager.GetActiveScene().name);

        // Opening the last pending present loads the ending scene with the end-credit music
        // looping.
        Click("RoomDoll_100/Img_Event");
        Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == "04.EndingScene", 5f));
        Assert.EndsWith(",True", DollRow(100));
        Assert.StartsWith("Sound_" + BGMSound.BGM_ENDCREDIT + " loop", Played(0).Last());
    }
}
