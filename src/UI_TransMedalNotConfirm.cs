/*
 * Popup shown when a trade lacks dolls. Its Start wires only the Exit button to ClosePop, which
 * closes the popup with the same steps as Close.
 */
using UnityEngine;

public class UI_TransMedalNotConfirm : UI_TransMedalConfirm {
	// Use this for initialization
	void Start () {
	    string[] param2 = { "ClosePop" };
        transform.Find("Images/Exit").GetComponent<UIButton>().onClick = Utillity.getEvent(this, param2);
	}
	
	
    public void ClosePop()
    {
        BackBtn.getinstance.CloseUI(this.gameObject);
        UIEffect.getInstance.CloseScaling(transform.Find("Images").gameObject, gameObject);
        SoundManager.getInstance.PlayFx(SoundList_KR.FX_IN_CLOSEBUTTON);
    }
    

}
