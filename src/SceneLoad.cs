/*
 * A persistent singleton that loads scenes. Load fades the screen, waits two seconds and loads
 * asynchronously. NextScene can queue one follow-up scene, which is loaded the same way when the
 * first finishes. After the final load it updates MainSystem.curScene, clears the BackBtn stack
 * and picks background music from the previous and current scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoad : MonoBehaviour
{
    private static SceneLoad instance = null;
    
    /// <summary>
    /// _prevScene is what decides the music after loading and whether the lobby restarts its
    /// buttons.
    /// </summary>
    private string _prevScene = null;
    private string _curScene = null;
    private LoadSceneMode _curSceneMode;

    private string _nextScene = null;
    private LoadSceneMode _nextSceneMode;

    private bool _isLoading = false;

    public static SceneLoad getInstance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = new GameObject();
                obj.name = "Manager_SceneLoad";
                instance = obj.AddComponent<SceneLoad>();
                DontDestroyOnLoad(obj);
            }
            return instance;
        }
    }

    /// <summary>
    /// The coroutine is started by name, so LoadingScene must keep that exact name.
    /// </summary>
    public void Load(string sceneName, LoadSceneMode sceneMode = LoadSceneMode.Single)
    {
        _prevScene = _curScene;
        _curScene = sceneName;
        _curSceneMode = sceneMode;
        StartCoroutine("LoadingScene");
    }

    /// <summary>
    /// Only one follow-up is held; a second call before loading finishes overwrites the first.
    /// </summary>
    public void NextScene(string sceneName, LoadSceneMode sceneMode)
    {
        _nextScene = sceneName;
        _nextSceneMode = sceneMode;
    }

    IEnumerator LoadingScene()
    {
        _isLoading = true;
        Utillity.ScreenFade(true);

        yield return new WaitForSeconds(2);

        AsyncOperation async = SceneManager.LoadSceneAsync(_curScene, _curSceneMode);

        while (!async.isDone)
        {
            yield return true;
        }

        if (async.isDone)
        {
            Debug.Log(_curScene + " loading is done");
            // A queued scene starts a fresh coroutine, with another fade and two-second wait.
            // _isLoading stays true until the last scene is done.
            if(_nextScene != null)
            {
                Debug.Log(_nextScene + " is nextscene");
                _prevScene = _curScene;
                _curScene = _nextScene;
                _curSceneMode = _nextSceneMode;
                _nextScene = null;
                StartCoroutine("LoadingScene");
                yield break;
            }
            _isLoading = false;
            // The lobby's buttons restart only when arriving from the game scene.
            if (_curScene == INI.s_LobbyScene && _prevScene == INI.s_GameScene)
            {
                GameObject.Find("LobbyManager").GetComponent<LobbyScene>().StartBtns();
            }

            MainSystem.curScene = _curScene;
            BackBtn.getinstance.Clear();

            // This test comes first, so moving from the game scene to the game scene again plays
            // track 0.
            if (_prevScene == INI.s_GameScene)
            {
                SoundManager.getInstance.PlayBGM(0);
            }
            else if (_curScene == INI.s_GameScene)
            {
                // Stages whose remainder mod 8 is 4 to 7 get track 20; for example stage 13 gives
                // 5, so track 20, while stage 10 gives 2, so track 15.
                if (MainSystem.curStage % 8 > 3)
                {
                    SoundManager.getInstance.PlayBGM(20);
                    
                }
                else
                {
                    SoundManager.getInstance.PlayBGM(15);
                }
            }
        }
        yield return async;
    }

    public bool isLoading()
    {
        Debug.Log("IsLoading : " + _isLoading);
        return _isLoading;
    }

    public string currentScene()
    {
        return _curScene;
    }
}
