/*
 * A persistent singleton that runs back-navigation. Code that opens a popup calls Open to push it
 * onto a stack, and CloseUI removes it again. Escape or the Exit button calls Close. Close shuts
 * the most recent popup, or when none is open it shows or hides a confirm dialog. Outside the game
 * scene that dialog quits the application, and in the game scene it returns to the lobby.
 * SceneLoad clears the stack after each load.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackBtn : MonoBehaviour, IUIBasic
{
    /// <summary>
    /// Created on first access to getinstance; Init reads it, so the getter must have run before
    /// Init.
    /// </summary>
    private static BackBtn instance;
    private GameObject _Images;
    /// <summary>
    /// Static and created in Init, so Init must run before Open, Close or Clear; calling Init again
    /// drops every recorded popup.
    /// </summary>
    private static List<GameObject> _myStack;                   // 열린 UI를 스택처럼 담는곳
    /// <summary>
    /// Keyed by the same objects as _myStack, mapping each to the object whose IUIBasic.Close runs
    /// when Escape closes it.
    /// </summary>
    private static Dictionary<GameObject, GameObject> _myDic;	// 스택인 _myStack의 키에 맞는 오브젝트를 담음 키가다름 두개가

    public static BackBtn getinstance
    {
        get
        {
            if (instance == null)
            {
                GameObject backBtnObj = new GameObject();
                backBtnObj.name = "BackBtn";
                DontDestroyOnLoad(backBtnObj);
                instance = backBtnObj.AddComponent<BackBtn>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Creates empty stores and the hidden dialog, parented under the singleton's own object.
    /// </summary>
    public void Init()
    {
        _myStack = new List<GameObject>();
        
        _myDic = new Dictionary<GameObject, GameObject>();
        if (_Images == null)
        {
            _Images = Instantiate(Resources.Load(INI.p_BackBtn), instance.transform) as GameObject;
        }
        // The Exit button is bound to Close, so clicking it behaves exactly like pressing Escape.
        UIButton closeBtn = _Images.transform.Find("Images/Exit").GetComponent<UIButton>();
        closeBtn.onClick = Utillity.getEvent(this, new string[] { "Close" });
        _Images.SetActive(false);
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
        }
    }

    public void Clear()
    {
        _myStack.Clear();
        _myDic.Clear();
    }

    /// <summary>
    /// When msgObj is omitted the popup closes itself. Registering the same uiStack twice makes
    /// Dictionary.Add throw and leaves a duplicate entry in the list.
    /// </summary>
    public void Open(GameObject uiStack, GameObject msgObj = null)
    {

        if (msgObj == null)
        {
            msgObj = uiStack;
        }
		
        _myStack.Add(uiStack);

        _myDic.Add(uiStack, msgObj);

    }

    /// <summary>
    /// Close pops the most recently opened popup, or toggles the confirm dialog when the stack is
    /// empty.
    /// </summary>
    public void Close()
    {
        
        
        if (_myStack.Count != 0) // 현재 열린 팝업 창이 있을때
        {
            GameObject key = _myStack[_myStack.Count-1];
            GameObject value = _myDic[key];
            // Removing the entry first is harmless if the popup's own Close also calls CloseUI,
            // because List.Remove and Dictionary.Remove just return false for a missing key.
            CloseUI(key);
            value.GetComponent<IUIBasic>().Close();
        }
        else
        {
            // If the dialog is showing, Escape hides it and play resumes.
            if (_Images != null && _Images.activeSelf)
            {
                UIEffect.getInstance.CloseScaling(_Images.transform.Find("Images").gameObject, _Images);
                MainSystem.isPause = false;
                SoundManager.getInstance.PlayFx(SoundList_KR.FX_IN_CLOSEBUTTON);
                MainSystem.gameState = INI.GameState.GamePlaying;
            }
            else
            {
                
                // Otherwise it opens the dialog, pauses the game and rebinds the buttons each
                // time, because the Enter action depends on the current scene.
                MainSystem.gameState = INI.GameState.Pause;
                if (_Images == null)
                {
                    _Images = Instantiate(Resources.Load(INI.p_BackBtn), instance.transform) as GameObject;
                }
                _Images.SetActive(true);
                UIEffect.getInstance.OpenScaling(_Images.transform.Find("Images").gameObject, null);
                MainSystem.isPause = true;
                
                UIButton enterBtn = _Images.transform.Find("Images/Enter").GetComponent<UIButton>();
                
                // Outside the game scene the label uses table entry 301 and Enter quits; inside it
                // uses entry 300 and Enter returns to the lobby.
                if (MainSystem.curScene != INI.s_GameScene)
                { 
                    _Images.transform.Find("Images/window/Label").GetComponent<UILabel>().text = Table_UI.getInstance.Text(301);
                    enterBtn.onClick = Utillity.getEvent(this, new string[] { "ExitGame" });
                }
                else
                {
                    _Images.transform.Find("Images/window/Label").GetComponent<UILabel>().text = Table_UI.getInstance.Text(300);
                    enterBtn.onClick = Utillity.getEvent(this, new string[] { "ReturnLobby" });
                }

                UIButton closeBtn = _Images.transform.Find("Images/Exit").GetComponent<UIButton>();
                closeBtn.onClick = Utillity.getEvent(this, new string[] { "Close" });
                
                
                SoundManager.getInstance.PlayFx(SoundList_KR.FX_IN_CLOSEBUTTON);
                
            }

        }
    }
    
	/// <summary>
	/// Removes a popup without calling its Close, for popups that close themselves.
	/// </summary>
	public void CloseUI(GameObject key)
    {
        _myStack.Remove(key);
        _myDic.Remove(key);
    }

    public void ExitGame()
    {
        SoundManager.getInstance.PlayFx(4);
        Debug.Log("ExitGame");
        Application.Quit();
    }

    /// <summary>
    /// Hides the dialog directly and leaves the scene change to SceneLoad, whose completion clears
    /// this stack.
    /// </summary>
    public void ReturnLobby()
    {
        SoundManager.getInstance.PlayFx(4);
        _Images.SetActive(false);
        SceneLoad.getInstance.Load(INI.s_LobbyScene, LoadSceneMode.Single);
    }

}
