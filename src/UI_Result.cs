/*
 * Result popup. Result picks a title sprite and sound from the outcome and a static failure streak
 * flag. EndTween shows the stage-open notice once, then releases the result flag and destroys the
 * popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class UI_Result : MonoBehaviour
{
    /// <summary>
    /// Static, so the streak survives across popups. It is set on the first failure and cleared by
    /// any success.
    /// </summary>
    public static bool _isContinuity;

	/// <summary>
	/// The sprite name comes from a Table_UI text entry, not a literal.
	/// </summary>
	public void Result(bool isSuccess, bool isMidway = false)
    {
        UISprite _titleImg = GetComponentInChildren<UISprite>();

        if(isSuccess)
        {
            _titleImg.spriteName = Table_UI.getInstance.Text(400);    // 성공
            _isContinuity = false;
            SoundManager.getInstance.PlayFx(11);
        }
        else
        {
            // Worked case: fail, fail, success gives entries 401 (or 402 when midway), then 403,
            // then 400, with effects 12, 13 and 11.
            if (_isContinuity)
            {
                _titleImg.spriteName = Table_UI.getInstance.Text(403);    // 실패
                SoundManager.getInstance.PlayFx(13);
            }
            else
            {
                _isContinuity = true;
                if (isMidway == true)
                {
                    _titleImg.spriteName = Table_UI.getInstance.Text(402);    // 달성실패
                }
                else
                {
                    _titleImg.spriteName = Table_UI.getInstance.Text(401);    // 다음기회에
                }
                SoundManager.getInstance.PlayFx(12);
            }          
        }
        
    }

    /// <summary>
    /// openNotice guards the notice so it appears only once while stageOpen is set.
    /// </summary>
    public void EndTween()
    {
        if(MainSystem.stageOpen && MainSystem.openNotice == false)
        {
            MainSystem.openNotice = true;
            GameObject notice = Instantiate(Resources.Load(INI.p_OpenNotice)) as GameObject;
            UIEffect.getInstance.OpenScaling(notice.transform.Find("Images").gameObject, null);
            // The notice text is entry 600 plus the stage, for example stage 3 uses entry 603.
            notice.GetComponentInChildren<UILabel>().text = Table_UI.getInstance.Text(600 + MainSystem.curStage);
            SoundManager.getInstance.PlayFx(14);
        }
        Manager_Game.getInstance._resultPopup = false;
        Destroy(gameObject);
    }
}
