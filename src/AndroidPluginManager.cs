/*
 * Bridges the Unity game to a Java plugin class on Android and turns server reply strings into
 * account changes. Outgoing calls all go through CallStatic on one AndroidJavaClass, and the
 * current activity is fetched once in Awake. Most server requests use the plugin's httpConnection
 * entry with a command name, a seconds timestamp and a JSON-like payload built by UpdateMap,
 * ProcmsgMap or the receipt builders. Incoming strings arrive at the single-string methods of the
 * receive section. They are split on ',' and ':' (or '_') and update MainSystem.account, which is
 * saved through Utillity.SaveAccount after each change. GetInstance creates the one persistent
 * instance on first use.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.Text;

public class AndroidPluginManager : MonoBehaviour
{

	public string strLog = "";

	// Singleton 구조. MonoBehaviour기 때문에 강제로 게임오브젝트 ("AndroidPluginManager")를 만들어야 한다.
	private static AndroidPluginManager _instance;
	/// <summary>
	/// Lazily creates a GameObject holding this component and keeps it across scene loads;
	/// AddComponent runs Awake at once, so the returned instance already has its Java references
	/// set.
	/// </summary>
	public static AndroidPluginManager GetInstance()
	{
		if (_instance == null)
		{
			_instance = new GameObject("AndroidPluginManager").AddComponent<AndroidPluginManager>();
			DontDestroyOnLoad(_instance);
		}
		return _instance;
	}

	// 안드로이드 오브젝트를 위한 레퍼런스 가져오기
	private AndroidJavaObject curActivity;
	public static string _email="";

	// 지금 레퍼런스 하는 플러그인의 패키지 명으로 AndrodJavaClass를 만들어준다.
	private AndroidJavaClass firstPluginJc;

	// Use this for initialization
	void Awake()
	{
		// Reads the currentActivity static from Unity's Android player class; CallKPInit passes
		// this object to the plugin, so Awake must have run before that call.
		AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		curActivity = ajc.GetStatic<AndroidJavaObject>("currentActivity");

		// Every Call* method below, and several other senders, invoke static methods on this one
		// Java class.
		firstPluginJc = new AndroidJavaClass("com.norlabex.zendatec.MainActivity"); 
	}

	public bool is_lobbyInit;

	public bool is_NoticeIn;
	public bool is_NoticeOut;

	// Use this for initialization
	void Start()
	{
	}


	[Serializable]
	private class receiptData {
		public string transid;
		public string market;
		public oInfoData oinfo;
	}

	[Serializable]
	private class oInfoData {
		public string productId;
		public string orderId;
		public int purchaseState;
		public string purchaseToken;
		public string developerPayload;
		public string signature;
	}

	/// <summary>
	/// Runs the login request, the plugin login and the tips request once per instance.
	/// is_lobbyInit is set only after all three calls and nothing in this class clears it, so later
	/// lobby visits skip them.
	/// </summary>
	public void LobbyInit() {

		if(is_lobbyInit == false) {
			CallHttpConnection_login();
			CallKPLogin();
			CallKPTips();
			is_lobbyInit = true;
		}
	}

	/***************** Android Plugin Call Start ********************/
	public void CallKPInit() {
		firstPluginJc.CallStatic("KPSDKInitInfo", curActivity);
		firstPluginJc.CallStatic("GarriLixSDKCallbackListener");
	}

	public void CallKPLogin() {
		firstPluginJc.CallStatic("DebugMode");
		firstPluginJc.CallStatic("IsHK");
		firstPluginJc.CallStatic("GarriLixLogin", Timestamp());
	}

	/// <summary>
	/// Returns whole seconds since the Unix epoch as a decimal string; the int cast drops the
	/// fraction, so 1234.9 seconds gives "1234". Both ends are converted to local time before
	/// subtracting.
	/// </summary>
	public string Timestamp() {
		System.TimeSpan t = DateTime.Now.ToLocalTime() - new DateTime(1970, 1, 1, 0, 0, 0, 0).ToLocalTime();
		string timestamp = ((int)t.TotalSeconds).ToString();
		return timestamp;
	}

	public void CallKPGPGSLogin() {
		firstPluginJc.CallStatic("SetGPGS", Timestamp());
	}

	/// <summary>
	/// Each httpConnection call sends a command name, a fresh Timestamp and one string payload;
	/// login sends an empty payload.
	/// </summary>
	public void CallHttpConnection_regist(string user_nickname) {
		firstPluginJc.CallStatic("httpConnection", "regist", Timestamp(), user_nickname);
	}
	public void CallHttpConnection_regist_askname(string user_nickname) {
		firstPluginJc.CallStatic("httpConnection", "regist/askname", Timestamp(), user_nickname);
	}
	public void CallHttpConnection_login() {
		firstPluginJc.CallStatic("httpConnection", "login", Timestamp(), "");
	}
	public void CallHttpConnection_update(string data) {
		firstPluginJc.CallStatic("httpConnection", "update", Timestamp(), data);

	}
	public void CallHttpConnection_listmsg(string data) {
		firstPluginJc.CallStatic("httpConnection", "listmsg", Timestamp(), data);
	}
	public void CallHttpConnection_procmsg(string data) {
		firstPluginJc.CallStatic("httpConnection", "procmsg", Timestamp(), data);
	}
	public void CallHttpConnection_receipt(string data) {
		firstPluginJc.CallStatic("httpConnection", "receipt", Timestamp(), data);
	}

	public void CallKPTips() {
		firstPluginJc.CallStatic("GarriLixTips");
	}
	public void CallKPTipsRefresh() {
		firstPluginJc.CallStatic("GarriLixTipsRefresh");
	}
	public void CallKPOpenCustom(string customID) {
		firstPluginJc.CallStatic("GarriLixOpenCustom", customID);
	}

	/// <summary>
	/// Sets is_NoticeOut right after asking the plugin to open the notice, without waiting for any
	/// reply.
	/// </summary>
	public void CallKPOpenNotice() {
		firstPluginJc.CallStatic("GarriLixOpenNotice");
		is_NoticeOut = true;
	}

	// Service로 보낼 Key:Value 쌍을 setting 했을 때, 사용될 메소드
	public void Func_UseCoin () {
		// The payloads of this and the next two methods use fixed literal old, new, change and
		// calcid values rather than current account fields.
		CallHttpConnection_update(UpdateMap("UseCoin", "0", "1", "1", "1", "", "", ""));
	}
	
	// Service로 보낼 Key:Value 쌍을 setting 했을 때, 사용될 메소드
	public void Func_SetCoin () {
		CallHttpConnection_update(UpdateMap("Coin", "0", "10", "10", "0", "", "", ""));
	}

	// 크레인 스테이지 한판 했을 때, 랭킹 달성
	public void Func_RankToy () {
		CallHttpConnection_update(UpdateMap("RankToyCnt", "0", "1", "1", "0", "", "", ""));
	}
	
	// Service로 보낼 Key:Value 쌍을 setting 했을 때, 사용될 메소드
	public void Func_Medal () {
		// Sends the current medal count as oldval and that count plus one as newval; craneMedal
		// itself is not changed here, only in the Medal cases of the receive methods.
		CallHttpConnection_update(UpdateMap("Medal", MainSystem.account.craneMedal.ToString(), (MainSystem.account.craneMedal + 1).ToString(), "1", "0", "", "", ""));
		
	}
	// Service로 보낼 Key:Value 쌍을 setting 했을 때, 사용될 메소드
	public void Func_ToyCnt1 () {
		// Reports the first toy total going up by one; dollTotalCount[0] is the same slot that
		// receiveUpdate increments for ToyCnt_1.
		CallHttpConnection_update(UpdateMap("ToyCnt_1", MainSystem.account.dollTotalCount[0].ToString(), (MainSystem.account.dollTotalCount[0] + 1).ToString(), "1", "0", "", "", ""));
	}


	/// <summary>
	/// Writes each pair as "key":"value" and joins them with commas, without the surrounding
	/// braces, which callers add. The dictionary needs at least one entry: with none, Remove gets a
	/// start of -1 and throws ArgumentOutOfRangeException.
	/// </summary>
	public static string ConvertDictionaryToString<DKey,DValue>(Dictionary<DKey,DValue> dict)
	{
		string format = "\"{0}\":\"{1}\",";

		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		foreach (KeyValuePair<DKey, DValue> kv in dict)
		{
			sb.AppendFormat(format, kv.Key, kv.Value);
		}
		sb.Remove(sb.Length - 1, 1); //Removes last ","
		return sb.ToString ();
	}

	/// <summary>
	/// Builds the update payload with calcid fixed at "0". For example, ("Coin","0","10","10")
	/// yields {"keyname":"Coin","oldval":"0","newval":"10","change":"10","calcid":"0"}, with fields
	/// in the Dictionary's enumeration order.
	/// </summary>
	public string UpdateMap (string keyname, string oldval, string newval, string change) {
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("keyname", keyname);
		dic.Add("oldval", oldval);
		dic.Add("newval", newval);
		dic.Add("change", change);
		dic.Add("calcid", "0");
		string dict = "{" + ConvertDictionaryToString(dic) + "}";
		return dict;
	}

	/// <summary>
	/// Builds the same payload as the four-argument form, plus a caller-chosen calcid and three
	/// extra args, which are sent as empty strings when unused.
	/// </summary>
	public string UpdateMap (string keyname, string oldval, string newval, string change, string calcid, string arg1, string arg2, string arg3) {
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("keyname", keyname);
		dic.Add("oldval", oldval);
		dic.Add("newval", newval);
		dic.Add("change", change);
		dic.Add("calcid", calcid);
		dic.Add("arg1", arg1);
		dic.Add("arg2", arg2);
		dic.Add("arg3", arg3);
		string dict = "{" + ConvertDictionaryToString(dic) + "}";
		return dict;
	}

	/// <summary>
	/// Builds the procmsg payload; reqcode carries the request code that receiveListmsg parsed from
	/// a listmsg reply.
	/// </summary>
	public string ProcmsgMap (string keyname, string oldval, string newval, string change, string reqcode, string calcid, string arg1, string arg2, string arg3) {
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("keyname", keyname);
		dic.Add("oldval", oldval);
		dic.Add("newval", newval);
		dic.Add("change", change);
		dic.Add("reqcode", reqcode);
		dic.Add("calcid", calcid);
		dic.Add("arg1", arg1);
		dic.Add("arg2", arg2);
		dic.Add("arg3", arg3);
		string dict = "{" + ConvertDictionaryToString(dic) + "}";
		return dict;
	}

	/// <summary>
	/// Serializes the receipt with JsonUtility, which writes the public fields of the two
	/// [Serializable] classes, with oinfo as a nested object. purchaseState is the only numeric
	/// field: Int32.Parse throws FormatException for a non-numeric string such as "" before any
	/// JSON is built.
	/// </summary>
	public string ReceiptMap_AND (string transid, string market, string productId, string orderId, string purchaseState, string purchaseToken, string developerPayload, string signature) {
		receiptData build = new receiptData ();
		oInfoData oinfo = new oInfoData ();

		build.transid = transid;
		build.market = market;
		oinfo.productId = productId;
		oinfo.orderId = orderId;
		oinfo.purchaseState = Int32.Parse(purchaseState);
		oinfo.purchaseToken = purchaseToken;
		oinfo.developerPayload = developerPayload;
		oinfo.signature = signature;
		build.oinfo = oinfo;

		return JsonUtility.ToJson (build);
	}

	/// <summary>
	/// Turns the receipt into an inner key:value list, stores that text as the value of the outer
	/// dictionary's oinfo entry, and then wraps the outer list in braces.
	/// </summary>
	public string ReceiptMap_IOS (string transid, string market, string receipt) {
		Dictionary<string, string> dic = new Dictionary<string, string>();
		Dictionary<string, string> oinfo = new Dictionary<string, string>();
		dic.Add("transid", transid);
		dic.Add("market", market);
		oinfo.Add("receipt", receipt);
		dic.Add("oinfo " , ConvertDictionaryToString(oinfo));

		string dict = "{" + ConvertDictionaryToString(dic) + "}";

		return dict;
	}
	/***************** Android Plugin Call End ********************/

	/***************** Android Plugin Recieve Start ********************/
	public void IsAlready (string result) {
		Debug.Log("Unity_AndroidPluginManager_isAlready");
		// Forwards the nickname check result to the UI_InputManager on the object tagged Nickname;
		// FindWithTag returns null when no such object is active, so the nickname screen must be
		// open.
		GameObject.FindWithTag ("Nickname").GetComponent<UI_InputManager>().IsAlreadyNick(result);

	}

	public void Tips (string tips) {
		// Tip text is shown only while the lobby scene is current; otherwise it is dropped.
		if(SceneLoad.getInstance.currentScene() == INI.s_LobbyScene) {
			GameObject.Find("LobbyManager").GetComponent<LobbyScene>().Tip_on_off(tips);
		}
	}


	/// <summary>
	/// Expects comma-separated key:value pairs. For example, "Coin:15,Medal:3" sets craneCoin to 15
	/// and craneMedal to 3. Keys not listed in the switch are ignored, and each handled key saves
	/// the account at once.
	/// </summary>
	public void receiveUpdate (string sync) {
		Debug.Log("receiveUpdate!");

		string[] getArray = sync.Split(',');

		foreach(string kvpair in getArray) {

			string[] box = kvpair.Split(':');

			string key = box[0];

			switch(key) {
			// ToyCnt_n bumps both counters at index (n-1)*100, so ToyCnt_1 uses 0 and ToyCnt_16
			// uses 1500, and the arrays must be long enough for those indexes. The value part of
			// the pair is not read.
			case "ToyCnt_1":
				MainSystem.account.dollCount[0]++;
				MainSystem.account.dollTotalCount[0]++;
				Utillity.SaveAccount();
				break;
			case "ToyCnt_2":
				MainSystem.account.dollCount[100]++;
				MainSystem.account.dollTotalCount[100]++;
				Utillity.SaveAccount();
				break;
			case "ToyCnt_3":
				MainSystem.account.dollCount[200]++;
				MainSystem.account.dollTotalCount[200]++;
				Utillity.SaveAccount();
				break;
			case "ToyCnt_4":
				MainSystem.account.dollCount[300]++;
				MainSystem.account.dollTotalCount[300]++;
				Utillity.SaveAccount();
				break;
			case "ToyCnt_5":
				MainSystem.account.dollCount[400]++;
				MainSystem.account.dollTotalCount[400]++;
				Utillity.SaveAccount();
				break;
			case "ToyCnt_6":
				MainSystem.account.dollCount[500]++;
				MainSystem.account.dollTotalCount[500]++;
				Utillity.SaveAccount();
				break;
			case "ToyCnt_7":
				MainSystem.account.dollCount[600]++;
				MainSystem.account.dollTotalCount[600]++;
				Utillity.SaveAccount();
				break;
			case "ToyCnt_8":
				MainSystem.account.dollCount[700]++;
				MainSystem.account.dollTotalCount[700]++;
				Utillity.SaveAccount();
				break;
			case "ToyCnt_9":
				MainSystem.account.dollCount[800]++;
				MainSystem.account.dollTotalCount[800]++;
				Utillity.SaveAccount();
				break;
			case "ToyCnt_10":
				MainSystem.account.dollCount[900]++;
				MainSystem.account.dollTotalCount[900]++;
				Utillity.SaveAccount();
				break;
			case "ToyCnt_11":
				MainSystem.account.dollCount[1000]++;
				MainSystem.account.dollTotalCount[1000]++;
				Utillity.SaveAccount();
				break;
			case "ToyCnt_12":
				MainSystem.account.dollCount[1100]++;
				MainSystem.account.dollTotalCount[1100]++;
				Utillity.SaveAccount();
				break;
			case "ToyCnt_13":
				MainSystem.account.dollCount[1200]++;
				MainSystem.account.dollTotalCount[1200]++;
				Utillity.SaveAccount();
				break;
			case "ToyCnt_14":
				MainSystem.account.dollCount[1300]++;
				MainSystem.account.dollTotalCount[1300]++;
				Utillity.SaveAccount();
				break;
			case "ToyCnt_15":
				MainSystem.account.dollCount[1400]++;
				MainSystem.account.dollTotalCount[1400]++;
				Utillity.SaveAccount();
				break;
			case "ToyCnt_16":
				MainSystem.account.dollCount[1500]++;
				MainSystem.account.dollTotalCount[1500]++;
				Utillity.SaveAccount();
				break;
			// Coin and Medal take box[1] as an absolute value; a pair without ':' has no box[1]
			// and throws IndexOutOfRangeException.
			case "Coin":
				MainSystem.account.craneCoin = Int32.Parse(box[1]);
				Utillity.SaveAccount();
				break;
			case "Medal":
				MainSystem.account.craneMedal = Int32.Parse(box[1]);
				Utillity.SaveAccount();
				// Also refreshes the medal_count label, which requires that object to exist in the
				// current scene.
				GameObject.Find ("medal_count").GetComponent<UI_MedalCountInit>().ShowMedalCount();
				break;
			}

		}
	}

	/// <summary>
	/// Handles one listed message at a time: the text before the first comma is
	/// reqcode:itemid_itemcnt, and any text after it means more messages remain. For "R7:1_5,x"
	/// with 20 coins, it sends a procmsg for Coin with oldval 20, newval 25, change 5, reqcode R7
	/// and calcid 3.
	/// </summary>
	public void receiveListmsg (string sync) {
		Debug.Log("receiveListmsg!");

		Debug.Log("Listmsg sync : " + sync);

		string[] listBox = sync.Split (',');

		// sync must contain a comma; with none, listBox[1] does not exist and this log line
		// throws.
		Debug.Log("box[0] = " + listBox[0] + "/ box[1] = " + listBox[1]);

		string[] receiveBox = listBox[0].Split(':');

		string[] value = receiveBox[1].Split('_');

		string reqcode = receiveBox[0];
		string itemid = value[0];
		string itemcnt = value[1];


		Debug.Log("reqcode = " + reqcode + "/itemid = " + itemid + "/itemcnt = " + itemcnt);

		// Only item ids 1 (Coin) and 2 (Medal) send a procmsg; other ids are passed over, but the
		// check for further messages still runs.
		switch (itemid) {
		case "1":
			CallHttpConnection_procmsg(ProcmsgMap("Coin", MainSystem.account.craneCoin.ToString(), (MainSystem.account.craneCoin + Int32.Parse(itemcnt)).ToString(), itemcnt, reqcode, "3", "", "", ""));
			break;
		case "2": //훈장
			CallHttpConnection_procmsg(ProcmsgMap("Medal", MainSystem.account.craneMedal.ToString(), (MainSystem.account.craneMedal + Int32.Parse(itemcnt)).ToString(), itemcnt, reqcode, "3", "", "", ""));
			break;
		}

		// A non-empty remainder requests the list again with an empty payload, so messages are
		// fetched and answered one per round trip.
		if(listBox[1] != "") {
			CallHttpConnection_listmsg("");
		}
	}

	/// <summary>
	/// Applies a procmsg reply in the same key:value format as receiveUpdate, but Medal is added to
	/// the current count while Coin replaces it. With 5 medals, "Medal:2" gives 7; "Coin:30" sets
	/// the coins to 30.
	/// </summary>
	public void receiveProcmsg (string sync) {
		Debug.Log("receiveUpdate!");

		string[] getArray = sync.Split(',');

		foreach(string kvpair in getArray) {
			string[] box = kvpair.Split(':');

			string key = box[0];

			switch (key) {
			case "Medal":
				MainSystem.account.craneMedal += Int32.Parse(box[1]);
				Utillity.SaveAccount();
				Debug.Log("Setting proc : medal = " + MainSystem.account.craneMedal);
				break;
			case "Coin":
				MainSystem.account.craneCoin = Int32.Parse(box[1]);
				Utillity.SaveAccount();
				Debug.Log("Setting proc : coin = " + MainSystem.account.craneCoin);
				break;
			}
		}
	}

	public void SetCoin() {
		// Sends the current coin count as both oldval and newval, with change 0 and calcid 3.
		CallHttpConnection_update(UpdateMap("Coin", MainSystem.account.craneCoin.ToString(), MainSystem.account.craneCoin.ToString(), "0", "3", "", "", ""));
	}

	public void getGoldItem() {
		// Sends the current coin count plus INI.CoinItem_Count as newval, with calcid 7; this
		// method itself leaves craneCoin unchanged.
		CallHttpConnection_update(UpdateMap("Coin", MainSystem.account.craneCoin.ToString(), (MainSystem.account.craneCoin + INI.CoinItem_Count).ToString(), "2", "7", "", "", ""));
	}

	// 후에 버튼으로 보낼 때
	public void ShowToastMessage()
	{
		firstPluginJc.CallStatic("UnImplementation");
	}

	public void CallUserid(string userID)
	{
		firstPluginJc.CallStatic("CallKPUserID", userID);
	}

	/// <summary>
	/// Stores the user id on the account and saves it, whereas SetUsrEmail only keeps the email in
	/// a static field without saving.
	/// </summary>
	public void SendUserid(string usrID)
	{
		MainSystem.account.userID = usrID;
		Utillity.SaveAccount();
		Debug.Log ("SendUserid => usrID = " + MainSystem.account.userID);
	}

	public void SetUsrEmail(string usremail)
	{
		_email = usremail;
		
		Debug.Log ("SetUsrEmail => email = " + _email);
	}
	
	/// <summary>
	/// Ads is expected as three '_'-separated parts, sent as oldval, newval and arg1 of a RewardAd
	/// update with change 1 and calcid 2. Fewer than three parts throw IndexOutOfRangeException
	/// before anything is sent. Afterwards it shows the lobby ad wall, so the lobby must be loaded,
	/// and requests another rewarded video.
	/// </summary>
	public void AdsComplete(string Ads)
	{
		string[] box = Ads.Split('_');

		CallHttpConnection_update(UpdateMap("RewardAd", box[0], box[1], "1", "2", box[2], "", ""));
		GameObject.Find ("LobbyManager").GetComponent<LobbyScene> ().ShowAdWall ();

		Mintegral.requestRewardedVideo ("YOUR_REWARDED_VIDEO_UNIT_ID");
	}
	
	/// <summary>
	/// Returns the MD5 of the UTF-8 bytes as 32 lowercase hex characters. Each byte is written in
	/// base 16 and padded to two digits, so 10 becomes "0a". The 16 bytes already give 32
	/// characters, so the final PadLeft does not change the result.
	/// </summary>
	public string Md5Sum(string strToEncrypt)
	{
		var ue = new UTF8Encoding();
		var bytes = ue.GetBytes(strToEncrypt);
		
		// encrypt bytes
		var md5 = new MD5CryptoServiceProvider();
		var hashBytes = md5.ComputeHash(bytes);
		string hashString = "";
		for (int i = 0; i < hashBytes.Length; i++)
		{
			hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
		
		return hashString.PadLeft(32, '0');
	}

	public void ParsingReciept(string reciept)
	{
		firstPluginJc.CallStatic("ParsingReciept", reciept);
	}
	
	/// <summary>
	/// Hands a receipt string from the plugin to IABManager; ParsingReciept above sends receipts
	/// the other way.
	/// </summary>
	public void ReturnReciept(string reciept)
	{
		IABManager.getInstance.IAPCallreciept (reciept);
	}
	
	// setup message to log
	protected void SetLog(string strLog)
	{
		// Appends without a separator, so strLog only grows.
		this.strLog += strLog;
	}
	
}//end of class
