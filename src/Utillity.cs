/*
 * Static helpers for a Unity game: a fade overlay that survives scene loads, button callback
 * wiring, and saving and loading account, doll and option data as comma-separated text files under
 * Application.persistentDataPath. CreateText and LoadText are the shared file layer, and each
 * saved file starts with two header lines (types, then column names) that the loaders skip by
 * reading from index 2. LoadAccount rebuilds the shared MainSystem.account from the files or
 * creates defaults. GetDoll, setCoin and PresentDoll change that account and then call
 * SaveAccount, which rewrites both account files. LoadOption and SaveOption do the same for
 * language and sound settings.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;


public class Utillity
{
    /// <summary>
    /// Creates the overlay from the Resources prefab only when MainSystem.objFade is empty, keeps
    /// it across scene loads, then plays its TweenAlpha forward or in reverse.
    /// </summary>
    public static void ScreenFade(bool _forward)
    {
        if (MainSystem.objFade == null)
        {
            GameObject objFade = Resources.Load("GamePrefabs/UI/Common/UI_Fade") as GameObject;
            objFade = GameObject.Instantiate(objFade);
            objFade.transform.position = new Vector3(-1000, 0, 0);

            GameObject.DontDestroyOnLoad(objFade);
            MainSystem.objFade = objFade;
        }

		MainSystem.objFade.GetComponent<TweenAlpha> ().Play (_forward);

        if (_forward == false)
        {
			// A reverse play hands the overlay to a Destroy component with time 1.0f and clears
			// the shared reference, so the next call to this method loads a new overlay.
			MainSystem.objFade.AddComponent<Destroy>().time = 1.0f;

			MainSystem.objFade = null;
		}
    }

    /// <summary>
    /// Replaces every existing onClick handler with BtnEvent. When BtnParm is given, it goes into
    /// parameter slot 0 with its runtime type, so BtnEvent must target a method that has at least
    /// one parameter.
    /// </summary>
    public static void SetBtnEvent(GameObject BtnObj, EventDelegate BtnEvent, Object BtnParm = null)
    {
        UIButton btnClick = BtnObj.GetComponent<UIButton>();
        if (BtnParm != null)
        {
            EventDelegate.Parameter EventPara = new EventDelegate.Parameter();
            EventPara.obj = BtnParm;
            EventPara.expectedType = BtnParm.GetType();
            BtnEvent.parameters[0] = EventPara;
            btnClick.onClick.Clear();
            btnClick.onClick.Add(BtnEvent);
        }
        else
        {
            btnClick.onClick.Clear();
            btnClick.onClick.Add(BtnEvent);
        }
        
    }

    /// <summary>
    /// Overwrites the file (append is false) in UTF-8, one line per entry. Each element is cast to
    /// string by the foreach, so a non-string element throws InvalidCastException.
    /// </summary>
    public static void CreateText(ArrayList kArray, string fileName)
    {
        string FilePath = Application.persistentDataPath + "/" + fileName;
        StreamWriter sw = new StreamWriter(FilePath, false, Encoding.UTF8);

        foreach (string kStr in kArray)
        {
            // Empty strings are dropped, so no blank rows reach the file.
            if (kStr != "")
            {
                sw.WriteLine(kStr);
            }
        }
        sw.Flush();
        sw.Close();

        Debug.Log("CreateText : " + FilePath);
    }

    /// <summary>
    /// Returns every line, the two header lines included. A missing file gives an empty list, and
    /// callers read that as "no saved data".
    /// </summary>
    public static ArrayList LoadText(string fileName)
    {
        string sLine = "";
        string sFilePath = Application.persistentDataPath + "/" + fileName;
        ArrayList KList = new ArrayList();

        if (File.Exists(sFilePath) == false)
        {
            return KList;
        }

        StreamReader sr = new StreamReader(sFilePath, Encoding.UTF8);
        while ((sLine = sr.ReadLine()) != null)
        {
            KList.Add(sLine);
        }
        sr.Close();

        Debug.Log("LoadText : " + sFilePath);

        return KList;
    }

    /// <summary>
    /// Builds a new account with the default coin amount and, for every doll in Table_Doll, a zero
    /// count, a zero total and a false present flag, then writes it with SaveAccount. The body
    /// matches the no-data branch of LoadAccount.
    /// </summary>
    public static void SetDefault()
    {
        Debug.Log("case no data");
        cAccount tmp = new cAccount();

        tmp.craneCoin = INI.Default_CraneCoin;

        Dictionary<int, int> dollCount = new Dictionary<int, int>();
        Dictionary<int, int> dollTotalCount = new Dictionary<int, int>();
        Dictionary<int, bool> dic = new Dictionary<int, bool>();

        foreach (var data in Table_Doll.getInstance.pDic.Values)
        {
            dollCount.Add(data.myID, 0);
            dollTotalCount.Add(data.myID, 0);
            dic.Add(data.myID, false);
        }

        tmp.isDollPresent = dic;
        tmp.dollCount = dollCount;
        tmp.dollTotalCount = dollTotalCount;
        tmp.stageDollCount = new int[INI.Stage_Count];
        tmp.userNick = "_";
        tmp.userID = "_";

        // Debug builds open the last stage (Stage_Count - 1), mark every doll as presented with
        // PresentCount copies, clear the flags for IDs 0 and 1, and set coins to 1.
        if (INI.IsDebug)
        {
            tmp.curOpen = INI.Stage_Count - 1;
            // The keys are copied to a List first because assigning through the indexer while
            // enumerating the dictionary's own Keys throws InvalidOperationException.
            foreach (int i in new List<int>(dollCount.Keys))
            {
                dic[i] = true;
                dollCount[i] = INI.PresentCount;
                dollTotalCount[i] = INI.PresentCount;
            }

            // Indexer assignment adds keys 0 and 1 if the doll table does not contain them.
            dic[0] = false;
            dic[1] = false;

            tmp.isDollPresent = dic;
            tmp.dollCount = dollCount;
            tmp.dollTotalCount = dollTotalCount;

            tmp.craneCoin = 1;
        }

        MainSystem.account = tmp;

        SaveAccount();
    }

    // 계정 정보
    public static void SaveAccount()
    {
        // Writes two files. The account file holds one data row of six fields, and the doll file
        // holds one row per doll in Table_Doll.
        ArrayList kList = new ArrayList();

        // Value
        kList.Add("int,int,int,int,string,string");
        // Columns
        kList.Add("해금위치,크레인코인,크레인메달,크레인포인트,유저닉네임,유저아이디");

        string row = "";

        // The field order must match the order in which LoadAccount reads them with idx++. Fields
        // are joined with plain commas and are not quoted.
        row = row + MainSystem.account.curOpen.ToString() + ",";
        row = row + MainSystem.account.craneCoin.ToString() + ",";
        row = row + MainSystem.account.craneMedal.ToString() + ",";
        row = row + MainSystem.account.cranePoint.ToString() + ",";
        row = row + MainSystem.account.userNick + ",";
        row = row + MainSystem.account.userID;

        kList.Add(row);

        CreateText(kList, INI.s_AccountSave);

        ArrayList kList2 = new ArrayList();

        // Value
        kList2.Add("int,int,int,bool");
        // Columns
        kList2.Add("ID,Count,TotalCount,isPresent");

        string row2 = "";

        // The loop runs over the doll table, not over the account dictionaries. Every table doll
        // therefore needs dollCount and dollTotalCount entries, or the indexer throws
        // KeyNotFoundException. A missing isDollPresent entry is added as false instead.
        foreach(var data in Table_Doll.getInstance.pDic.Values)
        {
            row2 = row2 + data.myID + ",";
            row2 = row2 + MainSystem.account.dollCount[data.myID] + ",";
            row2 = row2 + MainSystem.account.dollTotalCount[data.myID] + ",";
            if (MainSystem.account.isDollPresent.ContainsKey(data.myID))
            {
                row2 = row2 + MainSystem.account.isDollPresent[data.myID].ToString();
            }
            else
            {
                MainSystem.account.isDollPresent.Add(data.myID, false);
                row2 = row2 + MainSystem.account.isDollPresent[data.myID].ToString();
            }

            // Example row: doll 101 with count 2, total 5 and no present flag gives
            // "101,2,5,False", which bool.Parse reads back case-insensitively.
            kList2.Add(row2);
            row2 = "";
        }

        CreateText(kList2, INI.s_DollFile);
    }

    public static void LoadAccount()
    {
        Debug.Log("in LoadAccount");
        ArrayList accountData = LoadText(INI.s_AccountSave);
        ArrayList dollData = LoadText(INI.s_DollFile);
        Debug.Log("account.Count = " + accountData.Count + "/" + "dollData.Count = " + dollData.Count);
        // If either file is missing or empty, a default account is built and both files are
        // written again.
        if (accountData.Count == 0 || dollData.Count == 0)
        {
            Debug.Log("case no data");
            cAccount tmp = new cAccount();

            tmp.craneCoin = INI.Default_CraneCoin;

            Dictionary<int, int> dollCount = new Dictionary<int, int>();
            Dictionary<int, int> dollTotalCount = new Dictionary<int, int>();
            Dictionary<int, bool> dic = new Dictionary<int, bool>();

            foreach (var data in Table_Doll.getInstance.pDic.Values)
            {
                dollCount.Add(data.myID, 0);
                dollTotalCount.Add(data.myID, 0);
                dic.Add(data.myID, false);
            }

            tmp.isDollPresent = dic;
            tmp.dollCount = dollCount;
            tmp.dollTotalCount = dollTotalCount;
            tmp.stageDollCount = new int[INI.Stage_Count];
            tmp.userNick = "_";
            tmp.userID = "_";

            if (INI.IsDebug)
            {
                tmp.curOpen = INI.Stage_Count - 1;
                foreach(int i in new List<int>(dollCount.Keys))
                {
                    dic[i] = true;
                    dollCount[i] = INI.PresentCount;
                    dollTotalCount[i] = INI.PresentCount;
                }

                dic[0] = false;
                dic[1] = false;

                tmp.isDollPresent = dic;
                tmp.dollCount = dollCount;
                tmp.dollTotalCount = dollTotalCount;

                tmp.craneCoin = 1;
            }

            MainSystem.account = tmp;

            SaveAccount();
        }
        else
        {
            Debug.Log("case have data");
            MainSystem.account = new cAccount();

            Debug.Log("1");
            // 계정 요소
            for (int i = 2; i < accountData.Count; i++)
            {
                string[] words = ((string)accountData[i]).Split(',');

                Debug.Log("words length = " + words.Length);

                for(int k = 0; k < words.Length; k++)
                {
                    Debug.Log("words" + k + " = " + words[k]);
                }

                int idx = 0;

                MainSystem.account.curOpen = int.Parse(words[idx++]);
                MainSystem.account.craneCoin = int.Parse(words[idx++]);
                MainSystem.account.craneMedal = int.Parse(words[idx++]);
                MainSystem.account.cranePoint = int.Parse(words[idx++]);
                MainSystem.account.userNick= words[idx++];                
                MainSystem.account.userID = words[idx++]; 
            }

            Debug.Log("2");

            // Becomes true when a doll row has no present column or a stage lists a doll missing
            // from the file, so the completed data is saved once at the end.
            bool isResave = false;

            Dictionary<int, bool> dicPresent = new Dictionary<int, bool>();
            Dictionary<int, int> dollCount = new Dictionary<int, int>();
            Dictionary<int, int> dollTotalCount = new Dictionary<int, int>();
            Debug.Log("3");
            for (int i = 2; i < dollData.Count; i++)
            {
                string[] words = ((string)dollData[i]).Split(',');
                int idx = 0;
                int id = int.Parse(words[idx++]);
                
                // Dictionary.Add throws ArgumentException if the file has two rows with the same
                // ID.
                dollCount.Add(id, int.Parse(words[idx++]));
                dollTotalCount.Add(id, int.Parse(words[idx++]));
                // A row with only three fields gets false for isPresent.
                if(words.Length < 4)
                {
                    dicPresent.Add(id, false);
                    isResave = true;
                }
                else
                {
                    dicPresent.Add(id, bool.Parse(words[idx++]));
                }
            }

            Debug.Log("4");

            MainSystem.account.dollCount = dollCount;
            MainSystem.account.dollTotalCount = dollTotalCount;
            MainSystem.account.isDollPresent = dicPresent;

            Debug.Log("5");
            // 스테이지별 인형 수 게산
            int[] stageDollCount = new int[INI.Stage_Count];
            // Assumes Table_Stage has keys 0 through Stage_Count - 1.
            for (int i = 0; i < INI.Stage_Count; i++)
            {
                int[] dollList = Table_Stage.getInstance.pDic[i].myDolls;

                for (int j = 0; j < dollList.Length; j++)
                {
                    // A doll listed by a stage but absent from the file is added with zero count
                    // and total. isDollPresent is not extended here, and SaveAccount adds any
                    // missing table doll as false.
                    if(!MainSystem.account.dollCount.ContainsKey(dollList[j]))
                    {
                        isResave = true;
                        MainSystem.account.dollCount.Add(dollList[j], 0);
                        MainSystem.account.dollTotalCount.Add(dollList[j], 0);
                    }
                    stageDollCount[i] += MainSystem.account.dollCount[dollList[j]];
                }

                // Keeps the progress toward the next multiple of openRequest. For example, with
                // openRequest 10 and doll counts summing to 23, the stored value is 3. An
                // openRequest of 0 throws DivideByZeroException.
                stageDollCount[i] = stageDollCount[i] % Table_Stage.getInstance.pDic[i].openRequest;
            }

            MainSystem.account.stageDollCount = stageDollCount;


            Debug.Log("6");

            // In debug builds only dollCount is raised to PresentCount here, and dollTotalCount
            // keeps the loaded values. These overrides reach the file only when isResave is set.
            if(INI.IsDebug)
            {
                MainSystem.account.curOpen = INI.Stage_Count - 1;
                foreach(int i in new List<int>(dollCount.Keys))
                {
                    dicPresent[i] = true;
                    dollCount[i] = INI.PresentCount;
                }

                dicPresent[0] = false;
                dicPresent[1] = false;

                MainSystem.account.isDollPresent = dicPresent;
                MainSystem.account.dollCount = dollCount;
                MainSystem.account.dollTotalCount = dollTotalCount;

                MainSystem.account.craneCoin = 1;
            }

            Debug.Log("7");
            if (isResave == true)
            {
                SaveAccount();
            }
            Debug.Log("8");
        }

        Debug.Log("out LoadAccount");
    }

    /// <summary>
    /// Writes key,value rows named by INI constants. LoadOption looks the rows up by key, so their
    /// order does not matter.
    /// </summary>
    public static void SaveOption()
    {
        ArrayList kList = new ArrayList();

        //Value
        kList.Add("Index,Value");
        //Columns
        kList.Add("설정목록,값");

        string row = "";

        row = row + INI.s_Language + "," + MainSystem.myLanguage.ToString();
        kList.Add(row);
        row = "";
        
        row = row + INI.s_BGM + "," + MainSystem.bgmOn.ToString();
        kList.Add(row);
        row = "";

        row = row + INI.s_BGMValue + "," + SoundManager.getInstance.getVolume("BGM").ToString();
        kList.Add(row);
        row = "";

        row = row + INI.s_Fx + "," + MainSystem.fxOn.ToString();
        kList.Add(row);
        row = "";

        row = row + INI.s_FxValue + "," + SoundManager.getInstance.getVolume("Fx").ToString();
        kList.Add(row);
        row = "";		

        CreateText(kList, INI.s_SaveFile);
    }

    public static int getSystemLanguage()
    {
        SystemLanguage systemLanguage = Application.systemLanguage;
        systemLanguage = SystemLanguage.ChineseTraditional;
        int LanguageCode = 0;

        if (systemLanguage == SystemLanguage.ChineseTraditional)
        {
            LanguageCode = 0;
        }

        return LanguageCode;
    }
    /// <summary>
    /// On first launch, with no file, only the language is set before the defaults are saved. Sound
    /// settings are not applied in that case.
    /// </summary>
    public static void LoadOption()
    {
        ArrayList data = LoadText(INI.s_SaveFile);
        Dictionary<string, string> OptionKeyMap = new Dictionary<string, string>();

        //첫접속시 언어를 기기에 맞게 세팅
        if(data.Count == 0)
        {
            MainSystem.myLanguage = getSystemLanguage();

            SaveOption();
            return;
        }

        for (int i=2; i<data.Count; i++)
        {
            string[] words = ((string)data[i]).Split(',');
            // Each row needs at least one comma for words[1]. A repeated key makes Add throw, and
            // a missing key makes the lookups below throw KeyNotFoundException.
            OptionKeyMap.Add(words[0], words[1]);
        }

        MainSystem.myLanguage = int.Parse(OptionKeyMap[INI.s_Language]);
        
        SoundManager.getInstance.setAudio("BGM", bool.Parse(OptionKeyMap[INI.s_BGM]));
        SoundManager.getInstance.setVolume("BGM", float.Parse(OptionKeyMap[INI.s_BGMValue]));

        SoundManager.getInstance.setAudio("Fx", bool.Parse(OptionKeyMap[INI.s_Fx]));
		SoundManager.getInstance.setVolume("Fx", float.Parse(OptionKeyMap[INI.s_FxValue]));
    }

    /// <summary>
    /// Builds one delegate per method name on target. When obj is given, that same object is set as
    /// parameter 0 of every delegate.
    /// </summary>
    public static List<EventDelegate> getEvent(MonoBehaviour target, string[] methods, GameObject obj = null)
    {
        List<EventDelegate> Event = new List<EventDelegate>();

        for (int i = 0; i < methods.Length; i++)
        {
            EventDelegate eventDele = new EventDelegate(target, methods[i]);
            if(obj != null)
            {
                EventDelegate.Parameter EventPara = new EventDelegate.Parameter();
                EventPara.obj = obj;
                EventPara.expectedType = obj.GetType();
                eventDele.parameters[0] = EventPara;
            }
            Event.Add(eventDele);
        }

        return Event;
    }

    /// <summary>
    /// Reports the doll's current total and that total plus one under the key "ToyCnt_" + (id / 100
    /// + 1); for example, id 205 gives "ToyCnt_3". This method does not change the doll counts
    /// itself.
    /// </summary>
    public static void GetDoll(int id)
    {
        Debug.Log("ToyCnt_" + (id / 100 + 1) + " = " + MainSystem.account.dollTotalCount[id]);

        AndroidPluginManager.GetInstance().CallHttpConnection_update(AndroidPluginManager.GetInstance().UpdateMap(
                "ToyCnt_" + (id / 100 + 1), MainSystem.account.dollTotalCount[id].ToString(), (MainSystem.account.dollTotalCount[id] + 1).ToString(),"1", "8", "", "", ""));

        // Starting at 1 counts the doll just obtained on top of the stored counts.
        int count = 1;
        int[] dollList = Table_Stage.getInstance.pDic[MainSystem.curStage].myDolls;

        for (int j = 0; j < dollList.Length; j++)
        {
            count += MainSystem.account.dollCount[dollList[j]];
        }

        // For example, with openRequest 10 and stored counts of 9, count is 10, the stored
        // progress becomes 0, and if curOpen equals the current stage, the next stage opens.
        MainSystem.account.stageDollCount[MainSystem.curStage] = count % Table_Stage.getInstance.pDic[MainSystem.curStage].openRequest;
        Debug.Log("count = " + count);
        if (MainSystem.account.curOpen == MainSystem.curStage && count >= Table_Stage.getInstance.pDic[MainSystem.account.curOpen].openRequest)
        {
            MainSystem.account.curOpen += 1;
            MainSystem.stageOpen = true;
            MainSystem.openNotice = false;
            Debug.Log("스테이지 해금");
            
            Manager_Game.getInstance.setMedal();
        }

        // Every eighth doll resets the shared counter and triggers a DropItem.
        if (++MainSystem.getDoll >= 8)
        {
            MainSystem.getDoll = 0;
            Manager_Game.getInstance.DropItem();
        }

        SaveAccount();
    }

    public static float ViewPortCal(float cur)
    {
        float ResultViewPortVal = 1 * cur;

        return ResultViewPortVal;
    }

    /// <summary>
    /// Fits the camera's normalized rect into a centered area of aspect INI.WindowRatio (width over
    /// height). Taller screens get bands above and below, and wider screens get bands at the sides.
    /// </summary>
    public static Rect getCamRect(Camera cam)
    {
        Rect camPoint = cam.rect;

        float h = Screen.height * INI.WindowRatio;
        float w = Screen.width / INI.WindowRatio;

        Rect rect;

        //세로가 더 긴기기
        if ((float)Screen.width / Screen.height < INI.WindowRatio)
        {
            // For example, with a ratio of 1 on a 1000x2000 screen and a full camera rect, the
            // area height is 1000 pixels, so the result is (0, 0.25, 1, 0.5).
            rect = new Rect(camPoint.x, ((Screen.height - w) / 2 + w * camPoint.y) / Screen.height,
                           camPoint.width, (float)Screen.width / Screen.height * (camPoint.height / INI.WindowRatio));
        }
        else //가로가 더 긴기기
        {
            rect = new Rect(((Screen.width - h) / 2 + h * camPoint.x) / Screen.width, camPoint.y,
                            (float)Screen.height / Screen.width * (camPoint.width * INI.WindowRatio), camPoint.height);
        }

        return rect;
    }
	

    public static void SetIABItem(string _id)
    {
        foreach (var data in Table_Shop.getInstance.pDic.Values)
        {
            if (Application.platform == RuntimePlatform.Android)
			{
				if (data.googleID == _id)
				{
					break;
				}
			}
			else
			{
                if (data.appleID == _id)
				{
					break;
				}
			}
        }

    }

    /// <summary>
    /// Adds the amount to the coin total and saves at once.
    /// </summary>
    public static void setCoin(int coin)
    {
        MainSystem.account.craneCoin += coin;
        SaveAccount();
    }

    /// <summary>
    /// Unknown IDs are ignored. Once every flag in isDollPresent is true, the ending scene loads.
    /// </summary>
    public static void PresentDoll(int id)
    {
        if (MainSystem.account.isDollPresent.ContainsKey(id))
        {
            Debug.Log("----------------------------------doll id : " + id);
            Debug.Log("----------------------------------table id : " + Table_Doll.getInstance.pDic[id].myID);
            MainSystem.account.isDollPresent[id] = true;

            bool isAllPresent = true;

            foreach (var temp in MainSystem.account.isDollPresent.Values)
            {
                if (temp == false)
                {
                    isAllPresent = false;
                    break;
                }
            }

            // The flag is saved before the ending check, so it is kept even if the scene changes.
            SaveAccount();

            if (isAllPresent)
            {
                ScreenFade(true);

                SceneLoad.getInstance.Load(INI.s_EndingScene, UnityEngine.SceneManagement.LoadSceneMode.Single);
                SoundManager.getInstance.PlayBGM(BGMSound.BGM_ENDCREDIT);
            }
        }
    }
}
