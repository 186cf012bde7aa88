/*
 * Runs one stage of the crane game. Init, called from ControlBtn.Awake, sets up ads, UI
 * references, button bindings, the crane texture and the preview camera, then starts the
 * doll-spawn coroutine. While the state is GamePlaying, FixedUpdate counts the turn timer during
 * Wait, forces a drop at the limit, calls the controller's MyUpdate, checks for running out of
 * coins and refreshes the UI. Skill buttons spend turn time. Dolls are spawned at random drop
 * points with names that ExitCheck parses back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class Manager_Game : MonoBehaviour
{
    //for singleton
    private static Manager_Game instance;
    /// <summary>
    /// Creates the singleton on a new GameObject named Manager the first time it is read.
    /// </summary>
    public static Manager_Game getInstance
    {
        get
        {
            if (instance == null)
            {
                // 인스턴스가 없다면 생성
                instance = new GameObject("Manager").AddComponent<Manager_Game>();
            }
            return instance;
        }
    }

    private ControlBtn _controller;

    //Animation
    private GameObject _AdsObj;

    /// <summary>
    /// Set by ControlBtn and ExitCheck when a result popup opens. While it is true, CoinExhaust
    /// does not leave for the lobby.
    /// </summary>
    public bool _resultPopup;

    private float _adsTime;
    private bool _isPopup;

    //Doll
    private GameObject[] _dollprefabs;
    private Transform[] _dollPos;

    //Wall
    private GameObject startWall;

    //Doll Num
    private int[] slotDoll;
    /// <summary>
    /// NextlevelDoll counts the slot-1 dolls chosen in DollInit. dollSpawnIndex walks slotDoll
    /// across all DropDoll calls.
    /// </summary>
    private int NextlevelDoll;
    private int dollSpawnIndex;

    //UI
    private float _curTime;
    private bool _playSound;
    private UIProgressBar _timeAttack;
    private UIProgressBar _goalUI;
    private UILabel _coinUI;
    //PaymentPopup

    GameObject _paymentPopup;
    private bool _paySuccess;
    private bool _payEnd;

    private GameObject coinExhaust;
    private bool _ToLobby;

    private UISprite _camLine;
    private Camera _previewCam;

    public void Init()
    {
        //광고 초기화
        if (Advertisement.isSupported)
        {
            string gameId = INI.Ads_GameID_AN;
            Debug.Log("Is Android Ads Initialize");
            // The second argument is Unity Ads test mode, taken from INI.IsDebug.
            Advertisement.Initialize(gameId, INI.IsDebug);
        }

        

        // GetComponentsInChildren includes DollDropPos itself at index 0, which is why the random
        // picks below start at 1.
        _dollPos = GameObject.Find("DollDropPos").GetComponentsInChildren<Transform>();
        MainSystem.GameUIRoot = GameObject.Find("UI Root").GetComponent<UIRoot>();

        _controller = MainSystem.GameUIRoot.transform.Find("Controller/Control").GetComponentInChildren<ControlBtn>();
        startWall = GameObject.Find("BG/BackGrounds/StartWall");

        _timeAttack = MainSystem.GameUIRoot.transform.Find("Info/TimeAttack").GetComponent<UIProgressBar>();
        _goalUI = MainSystem.GameUIRoot.transform.Find("Info/Goal").GetComponent<UIProgressBar>();

        _coinUI = MainSystem.GameUIRoot.transform.Find("Info/Coin").GetComponentInChildren<UILabel>();

        setMedal();
        // 앤드 기어입히기
        Texture[] textures = Resources.LoadAll<Texture>(INI.t_Crane);
        Texture[] texturesSorted = new Texture[textures.Length];
        // Sorts by the third underscore-separated part of each texture name, read as 1-based, so a
        // name like "x_y_3" lands at index 2. The texture at the current stage index is then set
        // on the shared crane material.
        for (int i = 0; i < textures.Length; i++)
        {
            int index = int.Parse(textures[i].name.Split('_')[2]);
            index--;
            texturesSorted[index] = textures[i];
        }
        Resources.Load<Material>(INI.m_Crane).SetTexture("_MainTex", texturesSorted[MainSystem.curStage]);


        string[] _backStr = { "Close" };
        // Each button's onClick comes from Utillity.getEvent with a method name. SkillBtn and
        // CreatePopup receive the button object and switch on its name.
        MainSystem.GameUIRoot.transform.Find("Etc/GameEnd").GetComponent<UIButton>().onClick = Utillity.getEvent(BackBtn.getinstance, _backStr);
        string[] _CreatePopupStr = { "CreatePopup" };
        GameObject _help = MainSystem.GameUIRoot.transform.Find("Etc/Help").gameObject;
        _help.GetComponent<UIButton>().onClick = Utillity.getEvent(this, _CreatePopupStr, _help);

        string[] _SkillStr = { "SkillBtn" };
        {
            GameObject _windmill = MainSystem.GameUIRoot.transform.Find("Controller/Skill_Storm").gameObject;
            _windmill.GetComponent<UIButton>().onClick = Utillity.getEvent(this, _SkillStr, _windmill);

            GameObject _moveSkill = MainSystem.GameUIRoot.transform.Find("Controller/Skill_Move").gameObject;
            _moveSkill.GetComponent<UIButton>().onClick = Utillity.getEvent(this, _SkillStr, _moveSkill);

            GameObject _moveSkill_hor = MainSystem.GameUIRoot.transform.Find("Controller/Skill_Move_hor").gameObject;
            _moveSkill_hor.GetComponent<UIButton>().onClick = Utillity.getEvent(this, _SkillStr, _moveSkill_hor);
        }
        //Camera Line Setting
        {
            _camLine = MainSystem.GameUIRoot.transform.Find("Camera_Line").GetComponent<UISprite>();
            _previewCam = GameObject.Find("Crane/Line/Bone001/Camera").GetComponent<Camera>();
            _previewCam.rect = Utillity.getCamRect(_previewCam);

            _camLine.enabled = false;
            // The preview camera starts hidden, and UpdateUI decides when it shows.
            _previewCam.enabled = false;
        }


        _ToLobby = false;

        StartCoroutine(DollInit());
        UpdateUI();

        MyUI();
    }

    //Init Doll

    IEnumerator DollInit()
    {
        // Picks a prefab slot (0 or 1) for each doll, then spawns the dolls in batches over time
        // and finally starts play.
        MainSystem.dollCount = 0;
        int stageDollsCount = Table_Stage.getInstance.pDic[MainSystem.curStage].dollCount;

        slotDoll = new int[stageDollsCount];

        for (int i = 0; i < stageDollsCount; i++)
        {
            // At most stageDollsCount / 5 dolls get slot 1. The check runs before each pick, so
            // once the cap is met the current slot is set to 0 and the loop stops, leaving later
            // slots at their default 0. With 20 dolls the cap is 4; with fewer than 5 it is 0 and
            // every slot is 0.
            if (NextlevelDoll >= (stageDollsCount / 5))
            { //Infinite Loop 방지

                slotDoll[i] = 0;
                break;
            }

            slotDoll[i] = Random.Range(0, 2);

            if (slotDoll[i] == 1)
                NextlevelDoll++;
        }

        // n회 도는 인형
        for (int i = 0; i < (stageDollsCount / INI.Doll_Count); i++)//인형
        {
            // Full batches of INI.Doll_Count drop 0.7 s apart, followed by the remainder. If
            // Doll_Count were 5, 23 dolls would drop as four batches of 5 and one of 3.
            DropDoll(MainSystem.curStage, INI.Doll_Count);

            yield return new WaitForSeconds(0.7f);
        }
        DropDoll(MainSystem.curStage, stageDollsCount % INI.Doll_Count);//나머지
        yield return new WaitForSeconds(0.5f);

        // Play starts only from StageIn, so a state set in the meantime is not overwritten.
        if (MainSystem.gameState == INI.GameState.StageIn)
            MainSystem.gameState = INI.GameState.GamePlaying;
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed step, so the turn timer and all of
    /// ControlBtn's motion advance by that step.
    /// </summary>
    void FixedUpdate()
    {
        switch (MainSystem.gameState)
        {
            case INI.GameState.GamePlaying:
                if (startWall.activeSelf)
                {
                    startWall.SetActive (false);
                    SoundManager.getInstance.PlayFx(INI.FxSoundType.restart);
                }
                    

                //Time
                if (_controller.isState(ControlBtn.DownState.Wait))
                {
                    // The turn timer runs only while the claw waits. A warning sound plays once in
                    // the last 2 seconds, and at the limit the drop is forced through DownBtn,
                    // which still requires a coin.
                    _curTime += Time.deltaTime;

                    if (_curTime > INI.StageTimeLimit[MainSystem.curStage] - 2.0f && !_playSound)
                    {
                        _playSound = true;
                        SoundManager.getInstance.PlayFx(INI.FxSoundType.Time);
                    }

                    if (_curTime > INI.StageTimeLimit[MainSystem.curStage])
                    {
                        Debug.Log("Time limit");
                        _curTime = 0.0f;
                        _controller.DownBtn();
                    }
                }
                else if (_controller.isState(ControlBtn.DownState.Reset))
                {
                    // Reset clears the timer and the warning flag so the next turn starts fresh.
                    _playSound = false;
                    _curTime = 0.0f;
                }

                _controller.MyUpdate();

                CoinExhaust();

                MyUI();

                break;
            case INI.GameState.Pause:
                break;

        }
        // UpdateUI also runs while paused or before play, so the preview camera is hidden then.
        UpdateUI();
    }

    void DropDoll(int grade, int count)
    {
        // The prefab list is built once, on the first call, from that grade's doll IDs and reused
        // afterwards.
        int[] dollIDs = Table_Stage.getInstance.pDic[grade].myDolls;

        if (_dollprefabs == null)
        {
            _dollprefabs = new GameObject[dollIDs.Length];

            for (int i = 0; i < _dollprefabs.Length; i++)
            {
                _dollprefabs[i] = Resources.Load(Table_Doll.getInstance.pDic[dollIDs[i]].prefabPos) as GameObject;
            }
        }


        bool[] checkDollPos = new bool[_dollPos.Length];

        for (int i = 0; i < count; i++)
        {
            int posIndex = 0;
            // Each position is used at most once per call. count must not exceed _dollPos.Length -
            // 1, or the do/while has no free index left to find.
            do
            {
                posIndex = Random.Range(1, _dollPos.Length);
            } while (checkDollPos[posIndex]);
            checkDollPos[posIndex] = true;

            // slotDoll picks index 0 or 1 in the prefab list, so the stage needs at least two doll
            // IDs.
            GameObject prefab = _dollprefabs[slotDoll[dollSpawnIndex]];

            GameObject newDoll = Instantiate<GameObject>(prefab, _dollPos[posIndex].position, Quaternion.LookRotation(Random.insideUnitSphere), GameObject.Find("BG/Dolls").transform);
            // The name ends in "_" plus the running dollCount, which ExitCheck reads back as the
            // doll's serial. dollCount is also the live count that ExitCheck decrements.
            newDoll.name = prefab.name + "_" + MainSystem.dollCount;
            MainSystem.dollCount++;

            dollSpawnIndex++;
        }
    }

    public void DropItem()
    {
        // Picks a random point from the same drop positions, skipping index 0; it may coincide
        // with a doll's position.
        int posIndex = Random.Range(1, _dollPos.Length);

        Instantiate(Resources.Load(INI.p_GoldItem),
            _dollPos[posIndex].position, 
            Quaternion.LookRotation(Random.insideUnitSphere), 
            GameObject.Find("BG/Items").transform);
    }

    void MyUI()
    {
        {
            // The time bar shows the fraction of the turn left: with a 30 s limit and _curTime at
            // 12, it reads 18 / 30 = 0.6. A skill's price pulls it down at once.
            float timeLeft = INI.StageTimeLimit[MainSystem.curStage] - _curTime;
            _timeAttack.value = timeLeft / INI.StageTimeLimit[MainSystem.curStage];
        }

        {
            // Sums the account's counts of this stage's dolls, keeps the remainder by openRequest
            // and stores it back into the account. For example, 13 dolls with openRequest 10 give
            // 3, a bar of 0.3 and the label "3/10".
            int sum = 0;
            int[] dolls = Table_Stage.getInstance.pDic[MainSystem.curStage].myDolls;
            for (int i = 0; i < dolls.Length; i++)
            {
                sum += MainSystem.account.dollCount[dolls[i]];
            }

            MainSystem.account.stageDollCount[MainSystem.curStage] = sum % Table_Stage.getInstance.pDic[MainSystem.curStage].openRequest; 
            float goalValue = (float)MainSystem.account.stageDollCount[MainSystem.curStage] / Table_Stage.getInstance.pDic[MainSystem.curStage].openRequest;
            _goalUI.value = goalValue;
            _goalUI.GetComponentInChildren<UILabel>().text = MainSystem.account.stageDollCount[MainSystem.curStage] + "/" + Table_Stage.getInstance.pDic[MainSystem.curStage].openRequest;

        }

        _coinUI.text = MainSystem.account.craneCoin.ToString();
    }

    void UpdateUI()
    {
        // The preview camera shows only while the claw waits during play and sits beyond Camera_X
        // in x or below Camera_Z in z. It is then turned to look straight down, with +z as screen
        // up.
        if ((_previewCam.transform.position.x > INI.Camera_X) || (_previewCam.transform.position.z < INI.Camera_Z))
        {
            if (MainSystem.gameState == INI.GameState.GamePlaying && _controller.isState(ControlBtn.DownState.Wait))
            {
                _camLine.enabled = true;
                _previewCam.enabled = true;
                _previewCam.transform.rotation = Quaternion.LookRotation(Vector3.down, Vector3.forward);
            }
            else
            {
                _camLine.enabled = false;
                _previewCam.enabled = false;
            }
        }
        else
        {
            _camLine.enabled = false;
            _previewCam.enabled = false;
        }
    }

    public void SkillBtn(GameObject obj)
    {
        // Skills work only during play while the claw waits. The storm always charges
        // Windmill_Price seconds of turn time; a move skill charges MoveSkill_Price only when
        // MoveSkillBtn reports that it started.
        if (MainSystem.gameState == INI.GameState.GamePlaying && _controller.isState(ControlBtn.DownState.Wait))
        {
            switch (obj.name)
            {
                case "Skill_Storm":
                    _curTime += INI.Windmill_Price;
                    _controller.WindmillBtn();
                    break;
                case "Skill_Move":
                    if (_controller.MoveSkillBtn(false))
                        _curTime += INI.MoveSkill_Price;
                    break;
                case "Skill_Move_hor":
                    if (_controller.MoveSkillBtn(true))
                        _curTime += INI.MoveSkill_Price;
                    break;
            }
        }
    }

    public void ReturnMain()
    {
        // The flag makes the lobby load run once, even though CoinExhaust can call this every
        // fixed step.
        if (!_ToLobby)
        {
            SceneLoad.getInstance.Load(INI.s_LobbyScene, LoadSceneMode.Single);
            _ToLobby = true;
        }
    }

    public void CreatePopup(GameObject obj)
    {
        string address = null;

        // Only "Option" and "Help" open a popup; any other name does nothing.
        switch (obj.name)
        {
            case "Option":
                address = INI.p_Option;
                break;
            case "Help":
                address = INI.p_Help;
                break;
        }

        if (address != null)
        {
            GameObject popup = Instantiate(Resources.Load(address)) as GameObject;
            BackBtn.getinstance.Open(popup);
        }
    }

    public void setMedal()
    {
        int curOpen = MainSystem.account.curOpen;
        // curOpen is capped at the last stage, then each block of four stages picks a medal sprite
        // from 4 to 7. For example, curOpen 9 gives 6, so the sprite is s_Medal + "6". Values
        // outside 0 to 15 keep 4.
        if (curOpen >= INI.Stage_Count)
            curOpen = INI.Stage_Count - 1;

        int medal = 4;

        if (curOpen >= 0 && curOpen < 4)
        {
            medal = 4;
        }
        else if (curOpen >= 4 && curOpen < 8)
        {
            medal = 5;
        }
        else if (curOpen >= 8 && curOpen < 12)
        {
            medal = 6;
        }
        else if (curOpen >= 12 && curOpen < 16)
        {
            medal = 7;
        }

        MainSystem.GameUIRoot.transform.Find("Etc/Medal").GetComponent<UISprite>().spriteName = INI.s_Medal + medal;
    }

    void CoinExhaust()
    {
        // Returns to the lobby once the claw waits with no coins, no result popup open and no ad
        // showing.
        if (!_resultPopup && _controller.isState(ControlBtn.DownState.Wait) && 
            MainSystem.account.craneCoin <= 0 && !Advertisement.isShowing && _AdsObj == null 
            && MainSystem.account.craneCoin <= 0)
        {
            ReturnMain();
        }
    }
}
