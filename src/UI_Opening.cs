/*
 * Opening screen. Init stores a finish callback and binds the Skip button, and skipping or
 * EndOpening hands this object to that callback.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class UI_Opening : MonoBehaviour
{
    private Action<GameObject> callBackEvent ;
    /// <summary>
    /// Existing handlers are cleared first, so repeated Init calls leave exactly one Skip binding.
    /// </summary>
    public void Init(Action<GameObject> _action)
    {
        callBackEvent = _action;
        UIButton _skipbtn = gameObject.transform.Find("Panel/Skip").GetComponent<UIButton>();
        _skipbtn.onClick.Clear();
        _skipbtn.onClick = Utillity.getEvent(this, new string[] { "Skip" }, _skipbtn.gameObject);
    }

    /// <summary>
    /// Clearing the handlers first means a second tap cannot run EndOpening again.
    /// </summary>
    public void Skip(GameObject _btn)
    {
        _btn.GetComponent<UIButton>().onClick.Clear();

        Debug.Log("Skip Sound");
        SoundManager.getInstance.PlayFx(2);
        EndOpening(); 
    }

    /// <summary>
    /// Init must run first, or the callback is null.
    /// </summary>
    public void EndOpening()
    {
        callBackEvent(gameObject);
    }

}
