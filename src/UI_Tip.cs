/*
 * Tip popup that shows a random tip, pauses play on start, and resumes it on Close.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class UI_Tip : IPopupBasic , IUIBasic
{
	void Start ()
    {
        // Random.Range with ints excludes the maximum, so a Tip_Count of 5 gives entries 500 to
        // 504.
        Init(500 + Random.Range(0, INI.Tip_Count));
        SoundManager.getInstance.PlayFx(3);
        MainSystem.gameState = INI.GameState.Pause;
    }

    /// <summary>
    /// Adds a sound and resumes the game state on top of what the base Close does.
    /// </summary>
    public void Close()
    {
        BackBtn.getinstance.CloseUI(gameObject);
        UIEffect.getInstance.CloseScaling(transform.Find("Images").gameObject, gameObject);
        SoundManager.getInstance.PlayFx(4);
        MainSystem.gameState = INI.GameState.GamePlaying;
    }

}
