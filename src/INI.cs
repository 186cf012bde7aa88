/*
 * Holds the game's shared settings in one static class: scene, save-file and layer names, option
 * key names, prefab and texture paths, and gameplay numbers for the crane, skills, stages, ads and
 * lobby room. The const members are fixed at compile time, but the public static fields can be
 * changed while the game runs. Stage_Count is not given a value here; the stage table loader fills
 * it. Values derived from Max_X and Max_Z are computed once, when the class is first initialized.
 */
using UnityEngine;
public static class INI
{
    /// <summary>
    /// MainSystem.gameState starts at Wait.
    /// </summary>
    public enum GameState
    {
        Wait,
        GamePlaying,
        Ads,
        Pause,
        StageIn,
    }

    /// <summary>
    /// Effect sound indices for SoundManager.PlayFx.
    /// </summary>
    public static class FxSoundType
    {
        public const int Down = 1, Storm = 9, Move = 10, Time = 16, Finish = 17, Gold = 18, restart = 19;
    }

    /// <summary>
    /// Table_UI makes each text row as long as the number of members here, and
    /// MainSystem.myLanguage indexes that row, so each new member needs its own column in the UI
    /// table, in member order.
    /// </summary>
    public enum Language
    {
        TW
    }

    /// <summary>
    /// All three save files are CSV.
    /// </summary>
    public const string s_AccountSave = "AccountFile.csv";
    public const string s_SaveFile = "SaveFile.csv";
    public const string s_DollFile = "DollFile.csv";

    public const string s_LogoScene = "00.LogoScene";
    public const string s_OpeningScene = "01.OpeningScene"; 
    public const string s_LobbyScene = "02.LobbyScene";
    public const string s_GameScene = "03.GameScene";
    public const string s_EndingScene = "04.EndingScene";

    public const string s_Language = "Option_Language";
    public const string s_BGM = "Option_BGM";
    public const string s_BGMValue = "Option_BGMValue";
    public const string s_Fx = "Option_Fx";
    public const string s_FxValue = "Option_FxValue";

    public const string s_Medal = "UI_ICON_LV_";

    public const string s_DollLayer = "Doll";
    public const string s_DollEtcLayer = "Doll_Etc";
    public const string s_ItemLayer = "Item";

    /// <summary>
    /// Stays 0 until Table_Stage.Load sets it to the number of stage rows it read.
    /// </summary>
    public static int Stage_Count;
    public static float Max_Speed = 2.5f;
    public static float Max_X = 3.8f;
    public static float Max_Z = 3.4f;
    /// <summary>
    /// Derived once at class initialization: -3.8 + 1.3 = -2.5 and 3.4 - 0.2 = 3.2; changing Max_X
    /// or Max_Z later does not move these.
    /// </summary>
    public static float First_X = -Max_X + 1.3f;
    public static float First_Z = Max_Z - 0.2f;

    /// <summary>
    /// Same one-time derivation: -3.8 + 4 = 0.2 and 3.4 - 3.8 = -0.4.
    /// </summary>
    public static float Camera_X = -Max_X + 4;
    public static float Camera_Z = Max_Z - 3.8f;

	public static float Max_Dis = 70f;
	public static float Max_Height = 14.8f;
	public static float Min_Height = 10;

    public static float Windmill_Range = 1.5f;
	public static float Windmill_Speed = 10f;
	public static float Windmill_Down = 2;
	public static int Windmill_Count = 3;
	public static float Windmill_Price = 2;

	public static float MoveSkill_Range = 3;
	public static float MoveSkill_Speed = 8;
	public static int MoveSkill_Count = 3;
	public static float MoveSkill_Price = 2;
	public static float MoveSkill_Y = 1.3f;

	public static float GrapDistance = 2.6f;

	public static int Default_CraneCoin = 20;

	public static float TimeLimit = 20f;

	/// <summary>
	/// Sixteen entries, one per stage in order, so index 0 is Stage_1; they drop in pairs from 20
	/// to 5.5, and TimeLimit above equals the first pair.
	/// </summary>
	public static float[] StageTimeLimit = 
	{ 
		20,    // Stage_1
		20,    // Stage_2

		18,    // Stage_3
		18,    // Stage_4

		16,    // Stage_5
		16,    // Stage_6

		14,    // Stage_7
		14,    // Stage_8

		11.5f, // Stage_9 
		11.5f, // Stage_10

		9.5f,  // Stage_11
		9.5f,  // Stage_12

		7.5f,  // Stage_13
		7.5f,  // Stage_14

		5.5f,  // Stage_15
		5.5f,  // Stage_16
	};

	public static int Doll_Count = 5;
    public static int CoinItem_Count = 5;

	public static float Time_Ads = 0.5f;

	/// <summary>
	/// Width over height, 16 / 9, about 1.778.
	/// </summary>
	public static float WindowRatio = 16.0f / 9.0f;

	public static float RoomCam_Speed = 0.01f;
	public static float RoomCam_Max = 0.2f;

	public static float RoomGrid_Width = 120.0f;
	public static float RoomGrid_Height = 100.0f;

	/// <summary>
	/// Three scale steps from largest to smallest: 1.2, 0.8, 0.5.
	/// </summary>
	public static float Size_Big = 1.2f;
	public static float Size_Middle = 0.8f;
	public static float Size_Small = 0.5f;

	public static int PresentCount = 10;
	public static int Tip_Count = 5;

	public static string s_CraneAnim = "isOpen";

	public static string ImgName_Doll = "UI_DOLL_LV";
	public static string ImgName_Machine = "UI_MACHINE_LV";

    public static string Ads_GameID_AN = "YOUR_ANDROID_ADS_GAME_ID";
    public static string Ads_GameID_IOS = "YOUR_IOS_ADS_GAME_ID";

	public static float Ads_Time = 1.0f;

    public static bool IsDebug = false;

    /// <summary>
    /// Prefab paths are relative and carry no file extension; they are grouped by folder: Common
    /// UI, Lobby UI, then Game UI and the gold item.
    /// </summary>
    public const string p_BackBtn = "GamePrefabs/UI/Common/BackBtn";
    public const string p_Option = "GamePrefabs/UI/Common/OptionPopup";
    public const string p_Language = "GamePrefabs/UI/Common/LanguagePopup";
    public const string p_Creator = "GamePrefabs/UI/Common/CreatorPopup";

    public const string p_StageSelect = "GamePrefabs/UI/Lobby/StageSelect";
    public const string p_StageTab = "GamePrefabs/UI/Lobby/StageTab";
    public const string p_SetNickname = "GamePrefabs/UI/Lobby/SetNickname";
    public const string p_InfoUI = "GamePrefabs/UI/Lobby/InfoPopup";
    public const string p_DollInfo = "GamePrefabs/UI/Lobby/DollInfo";
    public const string p_Stage_Btn = "GamePrefabs/UI/Lobby/Stage_Btn";
    public const string p_roomCam = "GamePrefabs/UI/Lobby/RoomCamera";
    public const string p_roomFrame = "GamePrefabs/UI/Lobby/RoomFrame";
    public const string p_roomDoll = "GamePrefabs/UI/Lobby/RoomDoll";
    public const string p_present = "GamePrefabs/UI/Lobby/PresentPopup";
    public const string p_clearPopup = "GamePrefabs/UI/Lobby/ClearPopup";
    public const string p_transMedal = "GamePrefabs/UI/Lobby/TransMedal";
    public const string p_CoinShop = "GamePrefabs/UI/Lobby/CoinShop";
    public const string p_synthEvent = "GamePrefabs/UI/Lobby/synthEvent";
    public const string p_dailyCheck = "GamePrefabs/UI/Lobby/dailyCheck";
    public const string p_Ranking = "GamePrefabs/UI/Lobby/Ranking";
    public const string p_Reward = "GamePrefabs/UI/Lobby/Reward";

    public const string p_Ads = "GamePrefabs/UI/Game/AdsPopup";
    public const string p_ResultUI = "GamePrefabs/UI/Game/ResultPopup";
    public const string p_GetDoll = "GamePrefabs/UI/Game/GetDoll";
    public const string p_Help = "GamePrefabs/UI/Game/TipPopup";
    public const string p_OpenNotice = "GamePrefabs/UI/Game/OpenNoticePopup";
    public const string p_Opening = "GamePrefabs/UI/Game/Opening";
    public const string p_Ending = "GamePrefabs/UI/Game/Ending";
    public const string p_GoldItem = "GamePrefabs/Item/GoldItem";
    public const string p_Payment = "GamePrefabs/UI/Game/PaymentPopup";
    public const string p_CoinExhaust = "GamePrefabs/UI/Game/PaymentPopup";

    /// <summary>
    /// t_Crane names a folder, while m_Crane names a single material inside the Materials folder.
    /// </summary>
    public const string t_Crane = "MapModels/Textures";
    public const string m_Crane = "MapModels/Materials/Crane_01_D";
}
