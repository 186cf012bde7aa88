/*
 * Builds and drives the lobby's stage-select screen. Awake instantiates the stage-select and
 * nickname prefabs. Start, which depends on those objects, wires every button through
 * Utillity.getEvent, builds the owned-doll grid and the paged stage buttons, then hides both
 * objects until StartBtn or StartBtns shows them. Stage buttons are named "Stage_N" and doll slots
 * "RoomDoll_N". SelectStage, PresentDoll and setRoomDollUI read the id back from the text after
 * '_', so renaming those objects breaks the lookup. PointSort formats the account's crane points
 * with comma groups, and Tip_on_off switches four tip sprites from a key:value string.
 */
using System;
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LobbyScene : MonoBehaviour
{
	/// <summary>
	/// These names are looked up as children of _selectObj. Index 0 is the tab shown first.
	/// SelectTab refreshes the doll grid only when index 1 is chosen.
	/// </summary>
	private string[] tabNames = new string[2]
	{
		"GameTab",
		"RoomTab"
	};

	/// <summary>
	/// Parallel to tabNames: SelectTab picks the background sprite by the index of the selected
	/// tab.
	/// </summary>
	private string[] tabBgName = new string[2]
	{
		"UI_TAB-FRAME_RED",
		"UI_TAB-FRAME_BLUE"
	};

	private GameObject _selectObj;

	private GameObject _selectUI;

	private GameObject _setNickObj;

	private UILabel _stageName;

	private GameObject[] _stageSelect;

	private GameObject[] _roomPoints;

	private GameObject[] _roomStagePoints;

	/// <summary>
	/// Keyed by doll id, so a doll listed by several stages still gets a single slot.
	/// </summary>
	private Dictionary<int, GameObject> _roomDollUI;

	private bool _isCreate;

	private UISprite _selectDoll;

	private UILabel RemainDoll;

	private UISprite Dollimg;

	private UILabel Point;

	private UI_MedalCountInit medalCount;

	private UISprite[] _stageTabImg;

	private UISprite[] _horImg;

	public UIAtlas atlas;

	/// <summary>
	/// Current stage page, kept between 0 and _stageTabImg.Length - 1 by setGameTabImg.
	/// </summary>
	private int page;

	private string _curTab;

	private GameObject[] _tabs;

	private UISprite _bgUI;

	private GameObject _AdUI;

	private UISprite tips_1001;

	private UISprite tips_1003;

	private UISprite tips_1004;

	private UISprite tips_1005;

	private void Awake()
	{
		// Instantiated in Awake so that Start can find their children.
		_selectObj = UnityEngine.Object.Instantiate(Resources.Load(INI.p_StageSelect)) as GameObject;
		_setNickObj = UnityEngine.Object.Instantiate(Resources.Load(INI.p_SetNickname)) as GameObject;
	}

	private void Start()
	{
		AndroidPluginManager.GetInstance().CallKPInit();
		Utillity.ScreenFade(false);
		_AdUI = _selectObj.transform.Find("AdUI").gameObject;
		_selectUI = _selectObj.transform.Find("GameTab/Windows/Stages/SelectImg").gameObject;
		// Appends the enum name of the current language. Language values above 4 fall back to the
		// EN title.
		string titleSprite = "UI_IMG_TITLE_" + (INI.Language)MainSystem.myLanguage;
		if (MainSystem.myLanguage > 4)
		{
			titleSprite = "UI_IMG_TITLE_EN";
		}
		GameObject.Find("UI Root/bg/Title").GetComponent<UISprite>().spriteName = titleSprite;
		GameObject startButton = GameObject.Find("StartBtn");
		startButton.GetComponent<UIButton>().onClick = Utillity.getEvent(this, new string[1]
		{
			"StartBtn"
		});
		startButton.GetComponentInChildren<UILabel>().text = Table_UI.getInstance.Text(0);
		_stageName = _selectObj.transform.Find("GameTab/Windows/Info").GetComponentInChildren<UILabel>();
		_selectObj.transform.Find("GameTab/Windows/Info").GetComponent<UIButton>().onClick = Utillity.getEvent(this, new string[1]
		{
			"CreatePopup"
		}, _selectObj.transform.Find("GameTab/Windows/Info").gameObject);
		Dollimg = GameObject.Find("DollImg").GetComponent<UISprite>();
		_selectObj.transform.Find("CoinShop").GetComponent<UIButton>().onClick = Utillity.getEvent(this, new string[1]
		{
			"CreatePopup"
		}, _selectObj.transform.Find("CoinShop").gameObject);
		_selectObj.transform.Find("synthEvent").GetComponent<UIButton>().onClick = Utillity.getEvent(this, new string[1]
		{
			"CreatePopup"
		}, _selectObj.transform.Find("synthEvent").gameObject);
		_selectObj.transform.Find("dailyCheck").GetComponent<UIButton>().onClick = Utillity.getEvent(this, new string[1]
		{
			"CreatePopup"
		}, _selectObj.transform.Find("dailyCheck").gameObject);
		_selectObj.transform.Find("Ranking").GetComponent<UIButton>().onClick = Utillity.getEvent(this, new string[1]
		{
			"CreatePopup"
		}, _selectObj.transform.Find("Ranking").gameObject);
		_selectObj.transform.Find("Reward").GetComponent<UIButton>().onClick = Utillity.getEvent(this, new string[1]
		{
			"CreatePopup"
		}, _selectObj.transform.Find("Reward").gameObject);
		_selectObj.transform.Find("Option").GetComponent<UIButton>().onClick = Utillity.getEvent(this, new string[1]
		{
			"CreatePopup"
		}, _selectObj.transform.Find("Option").gameObject);
		_selectObj.transform.Find("GameEnd").GetComponent<UIButton>().onClick = Utillity.getEvent(BackBtn.getinstance, new string[1]
		{
			"Close"
		});
		GameObject.Find("Facebook").GetComponent<UIButton>().onClick = Utillity.getEvent(this, new string[1]
		{
			"CreatePopup"
		}, GameObject.Find("Facebook").gameObject);
		GameObject.Find("FenteTix").GetComponent<UIButton>().onClick = Utillity.getEvent(this, new string[1]
		{
			"CreatePopup"
		}, GameObject.Find("FenteTix").gameObject);
		GameObject.Find("TransMedal").GetComponent<UIButton>().onClick = Utillity.getEvent(this, new string[1]
		{
			"CreatePopup"
		}, GameObject.Find("TransMedal").gameObject);
		medalCount = GameObject.Find("medal_count").GetComponent<UI_MedalCountInit>();
		GameObject.Find("TransPoint").GetComponent<UIButton>().onClick = Utillity.getEvent(this, new string[1]
		{
			"CreatePopup"
		}, GameObject.Find("TransPoint").gameObject);
		Point = GameObject.Find("Point").GetComponent<UILabel>();
		PointSort();
		GameObject.Find("ui_btn").GetComponent<UIButton>().onClick = Utillity.getEvent(this, new string[1]
		{
			"CreatePopup"
		}, GameObject.Find("ui_btn").gameObject);
		// This explicit cast throws InvalidCastException if the active social platform's local
		// user is not a PlayGamesLocalUser.
		GameObject.Find("myAccount").GetComponent<UILabel>().text = ((PlayGamesLocalUser)UnityEngine.Social.localUser).Email;
		tips_1001 = GameObject.Find("tips_1001").GetComponent<UISprite>();
		tips_1003 = GameObject.Find("tips_1003").GetComponent<UISprite>();
		tips_1004 = GameObject.Find("tips_1004").GetComponent<UISprite>();
		tips_1005 = GameObject.Find("tips_1005").GetComponent<UISprite>();
		_bgUI = _selectObj.transform.Find("Bg/Sprite").GetComponent<UISprite>();
		_tabs = new GameObject[tabNames.Length];
		_curTab = tabNames[0];
		string[] selectTabEvent = new string[1]
		{
			"SelectTab"
		};
		// Each tab button passes its own object to SelectTab. Its label comes from UI text id 5 +
		// i, which is 5 or 6.
		for (int i = 0; i < _tabs.Length; i++)
		{
			(_tabs[i] = _selectObj.transform.Find(tabNames[i]).gameObject).GetComponent<UIButton>().onClick = Utillity.getEvent(this, selectTabEvent, _tabs[i]);
			_tabs[i].GetComponentInChildren<UILabel>().text = Table_UI.getInstance.Text(5 + i);
		}
		// This runs before _roomDollUI exists. It works only because index 0 does not call
		// setRoomDollUI.
		SelectTab(_tabs[0]);
		_roomDollUI = new Dictionary<int, GameObject>();
		Transform dollParent = _tabs[1].transform.Find("Windows/Dolls/Scroll View");
		int dollIndex = 0;
		int columns = 6;
		// Walks every stage's doll list. A slot is created only for a doll the account owns (count
		// > 0) that has no slot yet. dollIndex counts the slots placed so far.
		for (int j = 0; j < INI.Stage_Count; j++)
		{
			for (int k = 0; k < Table_Stage.getInstance.pDic[j].myDolls.Length; k++)
			{
				int dollId = Table_Stage.getInstance.pDic[j].myDolls[k];
				if (MainSystem.account.dollCount[dollId] > 0 && !_roomDollUI.ContainsKey(dollId))
				{
					GameObject roomDoll = UnityEngine.Object.Instantiate(Resources.Load(INI.p_roomDoll)) as GameObject;
					roomDoll.name = "RoomDoll_" + dollId;
					roomDoll.transform.parent = dollParent;
					roomDoll.transform.localPosition = Vector3.zero;
					roomDoll.transform.localScale = Vector3.one;
					_roomDollUI.Add(dollId, roomDoll);
					UnityEngine.Debug.Log("s = " + j);
					UISprite dollSprite = roomDoll.transform.Find("Doll").GetComponent<UISprite>();
					// Doll id 0 uses stage number j+1; other ids use j+2, then "_0" and id % 100.
					// For example, id 105 listed in stage j=1 gives ImgName_Doll + "3_05".
					if (dollId == 0)
					{
						dollSprite.spriteName = INI.ImgName_Doll + (j + 1) + "_0" + dollId % 100;
					}
					else
					{
						dollSprite.spriteName = INI.ImgName_Doll + (j + 2) + "_0" + dollId % 100;
					}
					UnityEngine.Debug.Log("name = " + dollSprite.spriteName);
					_selectDoll = dollSprite;
					dollSprite.MakePixelPerfect();
					// Rescales to a height of 80 and keeps the aspect ratio. For example, a
					// 120x160 sprite gives a scale of 0.5, so the result is 60x80.
					float scale = 80f / dollSprite.height;
					dollSprite.width = (int)(dollSprite.width * scale);
					dollSprite.height = 80;
					UIToggle toggle = roomDoll.GetComponent<UIToggle>();
					toggle.onChange.Add(new EventDelegate(GameObject.Find("RoomTab").GetComponent<UI_ToggleHandler>(), "OnChangeToggle"));
					roomDoll.transform.Find("Img_Event").GetComponent<UIButton>().onClick = Utillity.getEvent(this, new string[1]
					{
						"PresentDoll"
					}, roomDoll);
					// Only the first placed doll starts with its toggle on.
					if (dollIndex == 0)
					{
						toggle.startsActive = true;
					}
					// Grid of six columns. x = RoomGrid_Width * (column - 2.7) and y = 225 -
					// RoomGrid_Height * row. dollIndex 7 lands in column 1, row 1.
					roomDoll.transform.localPosition = new Vector3(-INI.RoomGrid_Width * 2.7f + INI.RoomGrid_Width * (dollIndex % columns), 225f - INI.RoomGrid_Height * (dollIndex / columns));
					dollIndex++;
				}
			}
		}
		setRoomDollUI();
		// Integer division, so each page holds exactly four buttons. A Stage_Count of 10 would
		// give 2 pages and 8 buttons.
		int tabCount = INI.Stage_Count / 4;
		_stageSelect = new GameObject[tabCount * 4];
		_stageTabImg = new UISprite[tabCount];
		_horImg = new UISprite[2];
		_horImg[0] = _selectObj.transform.Find("GameTab/Windows/HorImages/left").GetComponent<UISprite>();
		_horImg[1] = _selectObj.transform.Find("GameTab/Windows/HorImages/right").GetComponent<UISprite>();
		string[] pageEvent = new string[1]
		{
			"setGameTabImg"
		};
		for (int l = 0; l < 2; l++)
		{
			_horImg[l].GetComponent<UIButton>().onClick = Utillity.getEvent(this, pageEvent, _horImg[l].gameObject);
		}
		Transform tabPosition = _selectObj.transform.Find("GameTab/Windows/TabPosition");
		Transform stageGrid = _selectObj.transform.Find("GameTab/Windows/Stages/Grid");
		for (int m = 0; m < tabCount; m++)
		{
			Transform stageTab = UnityEngine.Object.Instantiate(Resources.Load(INI.p_StageTab) as GameObject).transform;
			stageTab.name = "StageTab_" + m;
			stageTab.parent = stageGrid;
			stageTab.localScale = Vector3.one;
			// Pages sit 1280 apart on x. This matches the -1280 * page scroll target in
			// setGameTabImg.
			stageTab.localPosition = m * new Vector3(1280f, 0f, 0f);
			GameObject tabImgObj = new GameObject();
			tabImgObj.name = "StageTabImg_" + m;
			tabImgObj.transform.parent = tabPosition;
			tabImgObj.transform.localScale = Vector3.one;
			// Page-indicator dots are 36 apart, starting at x = -18.
			tabImgObj.transform.localPosition = new Vector3(-18f + 36f * m, 0f, 0f);
			_stageTabImg[m] = tabImgObj.AddComponent<UISprite>();
			_stageTabImg[m].atlas = atlas;
			_stageTabImg[m].spriteName = "UI_CIRCLE_H16";
			_stageTabImg[m].MakePixelPerfect();
			_stageTabImg[m].depth = 30;
			for (int n = 0; n < 4; n++)
			{
				// Global stage index. Page 1, slot 2 gives 6, named "Stage_6".
				int stageIndex = m * 4 + n;
				_stageSelect[stageIndex] = UnityEngine.Object.Instantiate(Resources.Load(INI.p_Stage_Btn)) as GameObject;
				_stageSelect[stageIndex].name = "Stage_" + stageIndex;
				_stageSelect[stageIndex].transform.parent = stageTab;
				_stageSelect[stageIndex].transform.localPosition = new Vector3(290f * n - 445f, 0f, 0f);
				_stageSelect[stageIndex].transform.localScale = Vector3.one;
				UILabel[] labels = _stageSelect[stageIndex].GetComponentsInChildren<UILabel>();
				// Both labels get UI text id 100 + stageIndex.
				labels[0].text = Table_UI.getInstance.Text(100 + stageIndex);
				labels[1].text = Table_UI.getInstance.Text(100 + stageIndex);
				if (stageIndex < INI.Stage_Count)
				{
					_stageSelect[stageIndex].GetComponent<UISprite>().spriteName = INI.ImgName_Machine + stageIndex;
					_stageSelect[stageIndex].GetComponent<UIButton>().onClick = Utillity.getEvent(this, new string[1]
					{
						"SelectStage"
					}, _stageSelect[stageIndex]);
					_stageSelect[stageIndex].transform.Find("Start").GetComponent<UIButton>().onClick = Utillity.getEvent(this, new string[1]
					{
						"StartGame"
					});
					_stageSelect[stageIndex].transform.Find("Prepare").gameObject.SetActive(false);
					// Stages up to and including curOpen lose their lock overlay. Later stages
					// keep it.
					if (stageIndex <= MainSystem.account.curOpen)
					{
						_stageSelect[stageIndex].transform.Find("Lock").gameObject.SetActive(false);
					}
				}
			}
		}
		// Passing the left arrow takes page from 0 to -1, which clamps back to 0. The call still
		// sets the dots and arrows and scrolls to the first page.
		setGameTabImg(_horImg[0].gameObject);
		// Both screens stay hidden until StartBtn or StartBtns shows one of them.
		_selectObj.SetActive(false);
		_setNickObj.SetActive(false);
	}

	/// <summary>
	/// An account whose nickname is "_" is shown the nickname prefab instead of stage select. In
	/// both cases the current stage is then selected, even if its screen is still hidden.
	/// </summary>
	public void StartBtn()
	{
		if (MainSystem.account.userNick == "_")
		{
			_setNickObj.SetActive(true);
		}
		else
		{
			_selectObj.SetActive(true);
			AndroidPluginManager.GetInstance().LobbyInit();
		}
		SelectStage(_stageSelect[MainSystem.curStage]);
	}

	/// <summary>
	/// Opens stage select directly, without the nickname check or the LobbyInit call.
	/// </summary>
	public void StartBtns()
	{
		_selectObj.SetActive(true);
		SelectStage(_stageSelect[MainSystem.curStage]);
	}

	/// <summary>
	/// Reads the stage id from the button name after '_'. A locked stage, or a call while a scene
	/// is loading, only plays sound 2. is_NoticeIn is set in every case.
	/// </summary>
	public void SelectStage(GameObject stageBtn)
	{
		int stage = int.Parse(stageBtn.name.Split('_')[1]);
		if (stage <= MainSystem.account.curOpen && !SceneLoad.getInstance.isLoading())
		{
			MainSystem.curStage = stage;
			UnityEngine.Debug.Log("MainSystem.gameGrade : " + MainSystem.curStage);
			// Hides the Start button on all other stages so only the selected one shows it. The
			// selection marker then moves to that button's world position.
			for (int i = 0; i < INI.Stage_Count; i++)
			{
				if (i != stage)
				{
					_stageSelect[i].transform.Find("Start").gameObject.SetActive(false);
				}
			}
			_stageSelect[stage].transform.Find("Start").gameObject.SetActive(true);
			_selectUI.transform.position = _stageSelect[stage].transform.position;
			UnityEngine.Debug.Log("stage num : " + stage);
			UnityEngine.Debug.Log("stage ex : " + Table_UI.getInstance.Text(Table_Stage.getInstance.pDic[stage].myName));
			_stageName.text = Table_UI.getInstance.Text(Table_Stage.getInstance.pDic[stage].myName);
			SoundManager.getInstance.PlayFx(7);
		}
		else
		{
			SoundManager.getInstance.PlayFx(2);
		}
		AndroidPluginManager.GetInstance().is_NoticeIn = true;
	}

	/// <summary>
	/// Set once StartGame begins a load, so repeated clicks cannot start a second load. Nothing in
	/// this class clears it.
	/// </summary>
	private bool _isStart;

	public void StartGame()
	{
		UnityEngine.Debug.Log("MainSystem.account.curOpen : " + MainSystem.account.curOpen);
		// Does nothing if a load has already started or the current stage is beyond curOpen.
		if (_isStart || MainSystem.curStage > MainSystem.account.curOpen)
		{
			UnityEngine.Debug.Log("is Unlock");
			return;
		}
		_isStart = true;
		MainSystem.gameState = INI.GameState.StageIn;
		SceneLoad.getInstance.Load(INI.s_GameScene, LoadSceneMode.Single);
		SoundManager.getInstance.PlayFx(4);
	}

	/// <summary>
	/// Dispatches on the clicked object's name; names not listed do nothing. Only the cases that
	/// set prefabPath open a popup from Resources.
	/// </summary>
	public void CreatePopup(GameObject obj)
	{
		MonoBehaviour mono = null;
		string prefabPath = null;
		switch (obj.name)
		{
		case "Info":
			prefabPath = INI.p_InfoUI;
			SoundManager.getInstance.PlayFx(6);
			break;
		case "Option":
			prefabPath = INI.p_Option;
			SoundManager.getInstance.PlayFx(2);
			break;
		case "Facebook":
			Application.OpenURL("https://www.facebook.com/examplegamepage");
			break;
		case "FenteTix":
			Application.OpenURL("http://www.publisher.example/");
			break;
		case "TransMedal":
			prefabPath = INI.p_transMedal;
			SoundManager.getInstance.PlayFx(6);
			break;
		case "TransPoint":
			AndroidPluginManager.GetInstance().ShowToastMessage();
			SoundManager.getInstance.PlayFx(6);
			break;
		case "CoinShop":
			prefabPath = INI.p_CoinShop;
			SoundManager.getInstance.PlayFx(6);
			break;
		case "synthEvent":
			AndroidPluginManager.GetInstance().CallKPOpenCustom("1001");
			SoundManager.getInstance.PlayFx(6);
			break;
		case "dailyCheck":
			AndroidPluginManager.GetInstance().CallKPOpenCustom("1005");
			SoundManager.getInstance.PlayFx(6);
			break;
		case "Ranking":
			AndroidPluginManager.GetInstance().CallKPOpenCustom("1004");
			SoundManager.getInstance.PlayFx(6);
			break;
		case "Reward":
			AndroidPluginManager.GetInstance().CallKPOpenCustom("1003");
			SoundManager.getInstance.PlayFx(6);
			break;
		case "ui_btn":
			AndroidPluginManager.GetInstance().ShowToastMessage();
			SoundManager.getInstance.PlayFx(6);
			break;
		case "A":
			AndroidPluginManager.GetInstance().CallKPOpenCustom("1002");
			break;
		case "B":
			MainSystem.account.dollCount[0]++;
			Utillity.SaveAccount();
			break;
		case "C":
			AndroidPluginManager.GetInstance().CallKPLogin();
			AndroidPluginManager.GetInstance().CallKPTips();
			break;
		case "D":
			AndroidPluginManager.GetInstance().Func_ToyCnt1();
			break;
		case "E":
			AndroidPluginManager.GetInstance().CallHttpConnection_listmsg("");
			break;
		case "F":
			AndroidPluginManager.GetInstance().Func_Medal();
			break;
		}
		// Opens a popup only for cases that set prefabPath. The popup's "Images" child is scaled
		// open. Only Option passes its UI_Option component; the others pass null.
		if (prefabPath != null)
		{
			GameObject popup = UnityEngine.Object.Instantiate(Resources.Load(prefabPath)) as GameObject;
			if (obj.name == "Option")
			{
				mono = popup.GetComponent<UI_Option>();
			}
			UIEffect.getInstance.OpenScaling(popup.transform.Find("Images").gameObject, mono);
		}
	}

	/// <summary>
	/// Matches tabs by name. The chosen tab shows its Windows child and gets sprite depth 10; the
	/// others are hidden at depth 4. If no name matches, tabIndex stays 0 and the first background
	/// is used.
	/// </summary>
	public void SelectTab(GameObject obj)
	{
		_curTab = obj.name;
		int tabIndex = 0;
		for (int i = 0; i < _tabs.Length; i++)
		{
			if (_tabs[i].name != _curTab)
			{
				_tabs[i].transform.Find("Windows").gameObject.SetActive(false);
				_tabs[i].GetComponent<UISprite>().depth = 4;
			}
			else
			{
				_tabs[i].transform.Find("Windows").gameObject.SetActive(true);
				_tabs[i].GetComponent<UISprite>().depth = 10;
				tabIndex = i;
			}
		}
		// The room tab refreshes doll counts every time it is shown, so counts changed elsewhere
		// appear.
		if (tabIndex == 1)
		{
			setRoomDollUI();
		}
		_bgUI.spriteName = tabBgName[tabIndex];
		SoundManager.getInstance.PlayFx(3);
	}

	/// <summary>
	/// An object named "left" moves back one page; any other name moves forward. The result is
	/// clamped to the valid range. The current dot is drawn at full alpha, the others at 0.5. The
	/// arrow that points past the first or last page is disabled.
	/// </summary>
	public void setGameTabImg(GameObject pageObj)
	{
		if (pageObj.name == "left")
		{
			page--;
			if (page < 0)
			{
				page = 0;
			}
		}
		else
		{
			page++;
			if (page > _stageTabImg.Length - 1)
			{
				page = _stageTabImg.Length - 1;
			}
		}
		for (int i = 0; i < _stageTabImg.Length; i++)
		{
			_stageTabImg[i].alpha = 0.5f;
		}
		_stageTabImg[page].alpha = 1f;
		_horImg[0].enabled = true;
		_horImg[1].enabled = true;
		if (page == 0)
		{
			_horImg[0].enabled = false;
		}
		else if (page == _stageTabImg.Length - 1)
		{
			_horImg[1].enabled = false;
		}
		// Springs the stage panel to x = -1280 * page + 10. For example, page 2 scrolls to -2550.
		SpringPanel.Begin(_selectObj.transform.Find("GameTab/Windows/Stages").gameObject, new Vector3(-1280 * page + 10f, -90f, 0f), 5f);
	}

	/// <summary>
	/// obj is the whole doll slot, bound in Start, so its name has the form "RoomDoll_N". The
	/// slot's event icon becomes a check mark with its collider enabled before Utillity.PresentDoll
	/// runs for that id.
	/// </summary>
	public void PresentDoll(GameObject obj)
	{
		int dollId = int.Parse(obj.name.Split('_')[1]);
		GameObject popup = UnityEngine.Object.Instantiate(Resources.Load(INI.p_present)) as GameObject;
		popup.GetComponentInChildren<UILabel>().text = Table_UI.getInstance.Text(PopUpKey.Title_Gift);
		UISprite checkIcon = obj.transform.Find("Img_Event").GetComponentInChildren<UISprite>();
		checkIcon.spriteName = "UI_ICON_CHECK_H72";
		checkIcon.MakePixelPerfect();
		checkIcon.GetComponent<BoxCollider>().enabled = true;
		Utillity.PresentDoll(dollId);
	}

	/// <summary>
	/// Writes each owned doll's current count into its slot label. ShowMedalCount runs once per
	/// slot, and not at all when there are no slots.
	/// </summary>
	public void setRoomDollUI()
	{
		foreach (GameObject roomDoll in _roomDollUI.Values)
		{
			int dollId = int.Parse(roomDoll.name.Split('_')[1]);
			roomDoll.GetComponentInChildren<UILabel>().text = MainSystem.account.dollCount[dollId].ToString();
			medalCount.ShowMedalCount();
		}
	}

	/// <summary>
	/// Adds 2500 crane points, saves the account, then refreshes the point label and the medal
	/// count.
	/// </summary>
	public void PointTranslate()
	{
		MainSystem.account.cranePoint += 2500;
		Utillity.SaveAccount();
		PointSort();
		medalCount.ShowMedalCount();
	}

	/// <summary>
	/// Formats cranePoint with commas every three digits. For numbers of 100 or more, digits ends
	/// up as the digit count minus one; anything below 100 gives 1.
	/// </summary>
	private void PointSort()
	{
		int cranePoint = MainSystem.account.cranePoint;
		int digits = 0;
		for (int i = 1; i < 16; i++)
		{
			if (cranePoint / (int)Mathf.Pow(10f, i) < 10)
			{
				digits = i;
				break;
			}
		}
		string result = "";
		int groupCount = 0;
		// The last three digits.
		int ones = cranePoint % (int)Mathf.Pow(1000f, 1f);
		string onesText = "";
		// A zero total shows "0". Values under 1000 are shown unpadded.
		if (ones == 0 && MainSystem.account.cranePoint != 0)
		{
			onesText = "000";
		}
		else
		{
			onesText = ones.ToString();
		}
		string thousandsText = "";
		string millionsText = "";
		string billionsText = "";
		// digits > 2 means at least 1000, so the three-digit groups are zero-padded with D3.
		if (digits > 2)
		{
			groupCount = 1;
			onesText = ones.ToString("D3");
			int belowMillion = cranePoint % (int)Mathf.Pow(1000f, 2f);
			int thousands = (belowMillion - ones) / 1000;
			thousandsText = thousands.ToString();
			if (digits > 5)
			{
				groupCount = 2;
				thousandsText = thousands.ToString("D3");
				int belowBillion = cranePoint % (int)Mathf.Pow(1000f, 3f);
				int millions = (belowBillion - belowMillion) / 1000000;
				millionsText = millions.ToString();
				if (digits > 8)
				{
					groupCount = 3;
					millionsText = millions.ToString("D3");
					billionsText = ((cranePoint - belowBillion) / 1000000000).ToString();
				}
			}
		}
		// Example: 1234567 gives digits 6 and groupCount 2, with groups 1, 234 and 567, so it
		// shows "1,234,567". 1005 shows "1,005".
		switch (groupCount)
		{
		case 0:
			result = onesText;
			break;
		case 1:
			result = thousandsText + "," + onesText;
			break;
		case 2:
			result = millionsText + "," + thousandsText + "," + onesText;
			break;
		case 3:
			result = billionsText + "," + millionsText + "," + thousandsText + "," + onesText;
			break;
		}
		Point.text = result;
	}

	/// <summary>
	/// Shows the ad wall's label and background. HideAdWall reverses it.
	/// </summary>
	public void ShowAdWall()
	{
		_AdUI.transform.Find("label").gameObject.SetActive(true);
		_AdUI.transform.Find("BG").gameObject.SetActive(true);
	}

	public void HideAdWall()
	{
		_AdUI.transform.Find("label").gameObject.SetActive(false);
		_AdUI.transform.Find("BG").gameObject.SetActive(false);
	}

	/// <summary>
	/// Drops the first and last characters, then splits entries on ',' and each entry on ':'. Keys
	/// are compared with their quotes, and nothing is trimmed. A value of exactly "0" turns the
	/// matching tip off; any other value turns it on, and unknown keys are skipped. For example,
	/// {"1001":0,"1003":1} hides tips_1001 and shows tips_1003.
	/// </summary>
	public void Tip_on_off(string _tips)
	{
		UnityEngine.Debug.Log("tips = " + _tips);
		string body = _tips.Substring(1, _tips.Length - 2);
		UnityEngine.Debug.Log("sp1 = " + body);
		string[] entries = body.Split(',');
		for (int i = 0; i < entries.Length; i++)
		{
			string[] pair = entries[i].Split(':');
			if (pair[1] == "0")
			{
				string offKey = pair[0];
				if (offKey != null)
				{
					// These nested negations act as a switch on the quoted key. A key that matches
					// none of the four continues to the next entry.
					if (!(offKey == "\"1001\""))
					{
						if (!(offKey == "\"1003\""))
						{
							if (!(offKey == "\"1004\""))
							{
								if (!(offKey == "\"1005\""))
								{
									continue;
								}
								tips_1005.enabled = false;
								UnityEngine.Debug.Log("tips_1005 off! ");
							}
							else
							{
								tips_1004.enabled = false;
								UnityEngine.Debug.Log("tips_1004 off! ");
							}
						}
						else
						{
							tips_1003.enabled = false;
							UnityEngine.Debug.Log("tips_1003 off! ");
						}
					}
					else
					{
						tips_1001.enabled = false;
						UnityEngine.Debug.Log("tips_1001 off! ");
					}
				}
				continue;
			}
			string onKey = pair[0];
			if (onKey != null)
			{
				if (!(onKey == "\"1001\""))
				{
					if (!(onKey == "\"1003\""))
					{
						if (!(onKey == "\"1004\""))
						{
							if (!(onKey == "\"1005\""))
							{
								continue;
							}
							tips_1005.enabled = true;
							UnityEngine.Debug.Log("tips_1005 on! ");
						}
						else
						{
							tips_1004.enabled = true;
							UnityEngine.Debug.Log("tips_1004 on! ");
						}
					}
					else
					{
						tips_1003.enabled = true;
						UnityEngine.Debug.Log("tips_1003 on! ");
					}
				}
				else
				{
					tips_1001.enabled = true;
					UnityEngine.Debug.Log("tips_1001 on! ");
				}
			}
		}
	}
}
