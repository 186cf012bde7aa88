using UnityEngine;
using System.Collections;						// 코루틴

/**
 *	게임 싱글톤 매니저 (로비화면)
 */
public class LobbyManager : MonoBehaviour
{

	#region Singleton (싱글톤)
	
	private static LobbyManager _instance;
	/// <summary>
	/// Creates a bare object when none exists, so Awake then runs without LobbyScene or the scene
	/// labels.
	/// </summary>
	public static LobbyManager GetInstance() {
		
		// 오브젝트에 LobbyManager 클래스가 붙어 있지않으면
		if (_instance == null) {
			// 새로운 게임오브젝트를 만들어서 LobbyManager 클래스 생성
			_instance = new GameObject("LobbyManager").AddComponent<LobbyManager>();
		}

		return _instance;
	}

	#endregion

	// * 씬 파일 : LobbyScene.cs
	LobbyScene lb_scene;

	// 현재 잔여 재화 표시 라벨
	UILabel Remain_Medal;

	 
	// plugin 디버깅 전용 label
	public UILabel debug_lable;

	// 플러그인 모듈
	public AndroidJavaObject _activity;
    AndroidJavaClass KPPlugin;

	/// <summary>
	/// GameObject.Find throws when "debug_lable" or "remain_medal" is missing, which stops the
	/// remaining setup.
	/// </summary>
	private void Awake()
	{
		_instance = this;
		// *씬과 연결
		lb_scene = GetComponent<LobbyScene>();

		// find debug label
		debug_lable = GameObject.Find("debug_lable").GetComponent<UILabel>();
		debug_lable.text = "find Debug_label!";
		
		// 현재 재화 표시 라벨 재결합
		Remain_Medal = GameObject.Find("remain_medal").GetComponent<UILabel>();
		
		// 플러그인 객체 생성
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// AndroidJavaClass works only on an Android device, so this Awake fails in the editor and
		// on other platforms.
		_activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		KPPlugin = new AndroidJavaClass("com.dralavia.garrilix_crane_tw.KPPlugin");
	}

	// Use this for initialization
	void Start()
	{
		
	}

	public void CallAndroid(string strMsg)
    {
        // Forwards the message unchanged to the plugin's static CallAndroid_KP method.
        KPPlugin.CallStatic("CallAndroid_KP", new object[] { strMsg });
    }

	protected void SetLog(string strLog)
	{
		debug_lable.text = strLog;
	}
}
