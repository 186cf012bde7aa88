// The host's stand-in for the editor's assets: the objects each scene holds and the prefabs the
// scripts load, built with only what the scripts look up (names, paths, components, field values
// and the button wiring a prefab carries). Scenes are built when the engine raises sceneLoaded.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds, through EngineHost, the objects each scene holds and the prefabs that scripts load.
/// Program calls Install once and then calls Build for the first scene itself; every later scene is
/// built from the sceneLoaded handler.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The SoundManager prefab gets this many clips; BGMSound.BGM_ENDCREDIT is 21, so with 22 clips
    /// index 21 is the last valid one.
    /// </summary>
    public const int SoundCount = 22;

    /// <summary>
    /// Prefabs are registered before the handler is added, so every scene built afterwards can load
    /// them. Calling Install twice would add a second handler and build each later scene twice.
    /// </summary>
    public static void Install()
    {
        RegisterPrefabs();
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
    }

    /// <summary>
    /// A scene name outside these five cases builds nothing.
    /// </summary>
    public static void Build(string scene)
    {
        switch (scene)
        {
            // In these specs, a leading colon puts the listed components on the new root itself,
            // and a path before the colon names a child that carries them. The GetComponent and
            // transform.Find calls in this class rely on that layout.
            case "00.LogoScene": EngineHost.Build("LogoScene", ":LogoScene"); EngineHost.Build("KPOpenNotice", ":KPOpenNotice"); break;
            case "01.OpeningScene": EngineHost.Build("OpeningScene", ":OpeningScene"); break;
            case "02.LobbyScene": BuildLobby(); break;
            case "03.GameScene": BuildGame(); break;
            // The ending reuses the opening's script. It is added in code rather than by spec so
            // that isOpening can be set to false on the new instance.
            case "04.EndingScene": EngineHost.Build("EndingScene").AddComponent<OpeningScene>().isOpening = false; break;
        }
    }

    /// <summary>
    /// Adds one click call to the button's UIButton that passes param as the first argument. The
    /// method must exist on the target's type and take a parameter: the EventDelegate constructor
    /// sizes parameters from the method it finds and leaves the array empty when none is found, so
    /// parameters[0] would throw.
    /// </summary>
    static void Wire(GameObject button, MonoBehaviour target, string method, Object param)
    {
        var call = new EventDelegate(target, method);
        call.parameters[0].obj = param;
        button.GetComponent<UIButton>().onClick.Add(call);
    }

    /// <summary>
    /// Each call records a prefab under its Resources path, so scripts, and later lines here, can
    /// load it with Resources.Load. The synthEvent and Reward blocks extend prefabs that were
    /// registered just before them.
    /// </summary>
    public static void RegisterPrefabs()
    {
        // Common
        EngineHost.Prefab("GamePrefabs/UI/Common/BackBtn", "Images/Exit:UIButton", "Images/Enter:UIButton", "Images/window/Label:UILabel");
        // Setting from to 0 while to keeps its default of 1 makes the fade run from transparent to
        // opaque.
        EngineHost.Prefab("GamePrefabs/UI/Common/UI_Fade", ":UISprite,TweenAlpha").GetComponent<TweenAlpha>().from = 0f;
        var clips = new AudioClip[SoundCount];
        // Each clip is a single mono sample at 44100 Hz, not streamed, named Sound_0 through
        // Sound_21.
        for (int i = 0; i < clips.Length; i++) clips[i] = AudioClip.Create("Sound_" + i, 1, 1, 44100, false);
        EngineHost.Prefab("GamePrefabs/Manager_Sounds", ":SoundManager").GetComponent<SoundManager>()._sounds = clips;
        EngineHost.Prefab("System/IABManager", ":IABManager", "Root");
        GameObject option = EngineHost.Prefab("GamePrefabs/UI/Common/OptionPopup", ":UI_Option", "Images/Name:UILabel",
            "Images/Creator:UIButton", "Images/Creator/Label:UILabel",
            "Images/BGM/Btn:UIButton", "Images/BGM/Btn/On:UISprite", "Images/BGM/Slider:UISlider",
            "Images/Fx/Btn:UIButton", "Images/Fx/Btn/On:UISprite", "Images/Fx/Slider:UISlider",
            "Images/Language/TW:UIButton", "Images/Exit:UIButton");
        // Clicking Images/Language/TW calls UI_Option.Language with that button's own GameObject
        // as the argument.
        Wire(option.transform.Find("Images/Language/TW").gameObject, option.GetComponent<UI_Option>(), "Language", option.transform.Find("Images/Language/TW").gameObject);
        EngineHost.Prefab("GamePrefabs/UI/Common/CreatorPopup", "Images/Label:UILabel", "Images/Exit:UIButton");

        // Opening and ending
        EngineHost.Prefab("GamePrefabs/UI/Game/Opening", ":UI_Opening", "Panel/Skip:UIButton");
        EngineHost.Prefab("GamePrefabs/UI/Game/Ending", ":UI_Opening", "Panel/Skip:UIButton");

        // Lobby
        GameObject select = EngineHost.Prefab("GamePrefabs/UI/Lobby/StageSelect", "AdUI/label", "AdUI/BG",
            "GameTab:UIButton,UISprite", "GameTab/Label:UILabel", "GameTab/Windows/Stages/SelectImg", "GameTab/Windows/Stages/Grid",
            "GameTab/Windows/Info:UIButton", "GameTab/Windows/Info/Label:UILabel",
            "GameTab/Windows/HorImages/left:UISprite,UIButton", "GameTab/Windows/HorImages/right:UISprite,UIButton", "GameTab/Windows/TabPosition",
            "RoomTab:UIButton,UISprite,UI_ToggleHandler", "RoomTab/Label:UILabel", "RoomTab/Windows/Dolls/Scroll View",
            "CoinShop:UIButton", "synthEvent:UIButton", "dailyCheck:UIButton", "Ranking:UIButton", "Reward:UIButton",
            "Option:UIButton", "GameEnd:UIButton", "Bg/Sprite:UISprite");
        foreach (string part in new[] { "AdUI/label", "AdUI/BG" }) select.transform.Find(part).gameObject.SetActive(false);
        GameObject nick = EngineHost.Prefab("GamePrefabs/UI/Lobby/SetNickname", ":UI_InputManager",
            "Images/ok_main:UIButton", "Images/Input:UIInput,BoxCollider", "Images/Input/Label:UILabel",
            "Check/yes:UIButton", "Check/no:UIButton", "Check/text:UILabel", "Already_have/ok_have:UIButton", "No_type/ok_type:UIButton");
        nick.tag = "Nickname";
        // Linking the label means that setting UIInput.value also writes the label's text, since
        // the UIInput setter does so whenever label is not null.
        nick.transform.Find("Images/Input").GetComponent<UIInput>().label = nick.transform.Find("Images/Input/Label").GetComponent<UILabel>();
        EngineHost.Prefab("GamePrefabs/UI/Lobby/StageTab");
        EngineHost.Prefab("GamePrefabs/UI/Lobby/Stage_Btn", ":UISprite,UIButton", "Name:UILabel", "Start:UIButton", "Start/Label:UILabel", "Prepare", "Lock");
        EngineHost.Prefab("GamePrefabs/UI/Lobby/RoomDoll", ":UIToggle", "Doll:UISprite", "Label:UILabel", "Img_Event:UIButton,UISprite,BoxCollider");
        EngineHost.Prefab("GamePrefabs/UI/Lobby/InfoPopup", ":UI_InfoPopup", "Images/StageName:UILabel", "Images/Explain/Label:UILabel",
            "Images/Explain/Goal:UILabel", "Images/Explain/Goal/text:UILabel", "Images/Dolls/Label:UILabel",
            "Images/Dolls/DollScroll:UIScrollView", "Images/Dolls/DollScroll/Grid", "Images/Machine:UISprite", "Images/Machine/Label:UILabel", "Images/Exit:UIButton");
        EngineHost.Prefab("GamePrefabs/UI/Lobby/DollInfo", "Img:UISprite");
        EngineHost.Prefab("GamePrefabs/UI/Lobby/TransMedal", ":UI_TransMedalConfirm", "ShowDolls:UI_TransMedal", "ShowDolls/remain_doll:UILabel",
            "ShowDolls/DollImg:UISprite", "Inventory_mask/mask", "Images/btn_yes:UIButton", "Images/btn_no:UIButton", "Images/Exit:UIButton");
        EngineHost.Prefab("GamePrefabs/UI/Lobby/TransMedal_notConfirmed", ":UI_TransMedalNotConfirm", "Images/Label:UILabel", "Images/Exit:UIButton");
        var shop = new List<string> { ":UI_CoinshopPopUp", "Images/Exit:UIButton", "Images/Coupon:UIButton" };
        // Adds INAPP_0 to INAPP_3, four buttons, after the exit and coupon buttons.
        for (int i = 0; i < 4; i++) shop.Add("Images/INAPP_" + i + ":UIButton");
        EngineHost.Prefab("GamePrefabs/UI/Lobby/CoinShop", shop.ToArray());
        GameObject payment = EngineHost.Prefab("GamePrefabs/UI/Game/PaymentPopup", ":IPopupBasic", "Images/Prev/Label:UILabel", "Images/Prev/Enter:UIButton",
            "Images/After/Label:UILabel", "Images/After/Exit:UIButton");
        // Close is wired with no bound argument, so the After panel's exit button closes the
        // payment popup through its IPopupBasic.
        payment.transform.Find("Images/After/Exit").GetComponent<UIButton>().onClick.Add(new EventDelegate(payment.GetComponent<IPopupBasic>(), "Close"));
        EngineHost.Prefab("GamePrefabs/UI/Lobby/PresentPopup", ":UI_PresentPopup", "Images/Label:UILabel", "Images/Enter:UIButton");
        EngineHost.Prefab("GamePrefabs/UI/Lobby/ClearPopup", ":UI_ClearPopup", "Images/Label:UILabel", "Images/Enter:UIButton");
        EngineHost.Prefab("GamePrefabs/UI/Lobby/synthEvent", ":EventManager", "Images/Exit:UIButton",
            "Images/Board/DailyEvent:UIButton", "Images/Board/Achieve:UIButton", "Images/Board/ChargeEvent:UIButton", "Images/Board/ConsumeEvent:UIButton");
        // For each of the four boards, this adds Tap with a Title, a Text and a Close button to
        // the synthEvent prefab, then turns Tap off so it starts hidden. Resources.Load finds that
        // prefab only because it was registered just above.
        foreach (string board in new[] { "DailyEvent", "Achieve", "ChargeEvent", "ConsumeEvent" })
            EngineHost.Add(Resources.Load("GamePrefabs/UI/Lobby/synthEvent") as GameObject, "Images/Board/" + board + "/Tap/Title:UILabel",
                "Images/Board/" + board + "/Tap/Text:UILabel", "Images/Board/" + board + "/Tap/Close:UIButton")
                .transform.Find("Images/Board/" + board + "/Tap").gameObject.SetActive(false);
        GameObject reward = EngineHost.Prefab("GamePrefabs/UI/Lobby/Reward", ":EventManager", "Images/Exit:UIButton", "Images/Board/ads_bonus:UIButton", "Images/Board/ads_bonus/Get:UIButton");
        // Adds ads_1 to ads_5 to the Reward prefab, each with a Done child that starts turned off.
        for (int i = 1; i <= 5; i++)
            EngineHost.Add(reward, "Images/Board/ads_" + i + ":UIButton", "Images/Board/ads_" + i + "/Done").transform.Find("Images/Board/ads_" + i + "/Done").gameObject.SetActive(false);

        // Game
        foreach (DollEntry doll in DollIds())
        {
            // One prefab per Table_Doll row, registered at the row's path, with physics components
            // and the Doll layer and tag.
            GameObject d = EngineHost.Prefab(doll.path, ":Rigidbody,BoxCollider");
            d.layer = LayerMask.NameToLayer("Doll");
            d.tag = "Doll";
        }
        EngineHost.Prefab("GamePrefabs/Item/GoldItem", ":Rigidbody,BoxCollider").layer = LayerMask.NameToLayer("Item");
        GameObject result = EngineHost.Prefab("GamePrefabs/UI/Game/ResultPopup", ":UI_Result,TweenScale", "Images:UISprite");
        TweenScale resultTween = result.GetComponent<TweenScale>();
        resultTween.duration = 1.5f;
        // EndTween runs through onFinished once the 1.5 s scale tween reaches its end.
        resultTween.onFinished.Add(new EventDelegate(result.GetComponent<UI_Result>(), "EndTween"));
        // Only the duration is set: from and to stay at 1, so the alpha stays 1 unless a script
        // changes them.
        EngineHost.Prefab("GamePrefabs/UI/Game/GetDoll", ":UISprite,TweenAlpha", "Label:UILabel").GetComponent<TweenAlpha>().duration = 2f;
        EngineHost.Prefab("GamePrefabs/UI/Game/OpenNoticePopup", "Images/Label:UILabel");
        EngineHost.Prefab("GamePrefabs/UI/Game/TipPopup", ":UI_Tip", "Images/Label:UILabel", "Images/Enter:UIButton");
    }

    public struct DollEntry { public int id; public string path; }

    /// <summary>The doll prefabs that Table_Doll names (each named Doll_&lt;id&gt;).</summary>
    public static IEnumerable<DollEntry> DollIds()
    {
        // The table is read when the sequence is enumerated, not when DollIds is called. If
        // Resources.Load gives null, reading text throws there.
        string[] lines = (Resources.Load("Table/Table_Doll") as TextAsset).text.Split('\n');
        // Rows start at the third line; the first two are skipped.
        for (int i = 2; i < lines.Length; i++)
        {
            // Trim drops a trailing carriage return. A row 7,Dolls/Doll_7,2 gives id 7 and path
            // Dolls/Doll_7, and the extra field is ignored. A blank row, such as the one after a
            // final newline, splits into one field and is skipped. A non-numeric first field makes
            // int.Parse throw.
            string[] f = lines[i].Trim().Split(',');
            if (f.Length > 1) yield return new DollEntry { id = int.Parse(f[0]), path = f[1] };
        }
    }

    /// <summary>
    /// Builds the lobby's UI Root, adds its six buttons one by one as children carrying UIButton,
    /// then creates the object that holds LobbyScene and LobbyManager.
    /// </summary>
    public static void BuildLobby()
    {
        string[] buttons = { "StartBtn", "Facebook", "FenteTix", "TransMedal", "TransPoint", "ui_btn" };
        GameObject root = EngineHost.Build("UI Root", ":UIRoot", "bg/Title:UISprite", "StartBtn/Label:UILabel", "DollImg:UISprite",
            "medal_count:UILabel,UI_MedalCountInit", "Point:UILabel", "myAccount:UILabel", "tips_1001:UISprite", "tips_1003:UISprite",
            "tips_1004:UISprite", "tips_1005:UISprite", "debug_lable:UILabel", "remain_medal:UILabel");
        foreach (string b in buttons) EngineHost.Add(root, b + ":UIButton");
        EngineHost.Build("LobbyManager", ":LobbyScene,LobbyManager");
    }

    /// <summary>
    /// Builds the game scene: the UI root with controls and info bars, the crane whose Bone001
    /// carries the CraneCol trigger, eight drop points, background holders and the exit check, then
    /// wires the Down button.
    /// </summary>
    public static void BuildGame()
    {
        GameObject ui = EngineHost.Build("UI Root", ":UIRoot", "Camera:Camera", "Controller/Control/up:UISprite", "Controller/Control/down:UISprite",
            "Controller/Control/left:UISprite", "Controller/Control/right:UISprite",
            "Controller/Down:UIButton", "Controller/Skill_Storm:UIButton", "Controller/Skill_Move:UIButton", "Controller/Skill_Move_hor:UIButton",
            "Info/TimeAttack:UIProgressBar", "Info/Goal:UIProgressBar", "Info/Goal/Label:UILabel", "Info/Coin/Label:UILabel",
            "Info/GetDollPos:UIGrid,UI_GetDoll", "Etc/GameEnd:UIButton", "Etc/Help:UIButton", "Etc/Medal:UISprite", "Camera_Line:UISprite");
        EngineHost.Build("Crane", "Sphere", "Ver", "Hor", "Line:Animator", "Line/Bone001:CraneCol,Rigidbody,BoxCollider", "Line/Bone001/Camera:Camera");
        GameObject drop = EngineHost.Build("DollDropPos");
        for (int i = 0; i < 8; i++)
            EngineHost.Add(drop, "Pos" + i).transform.Find("Pos" + i).localPosition = new Vector3(-3f + i, 12f, (i % 3) - 1f);
        EngineHost.Build("BG", "BackGrounds/StartWall", "Dolls", "Items");
        EngineHost.Build("Exit", ":BoxCollider,ExitCheck");
        // ControlBtn is added in code so that the Down button's click can be bound to this very
        // instance.
        ControlBtn control = ui.transform.Find("Controller/Control").gameObject.AddComponent<ControlBtn>();
        ui.transform.Find("Controller/Down").GetComponent<UIButton>().onClick.Add(new EventDelegate(control, "DownBtn"));
    }
}
