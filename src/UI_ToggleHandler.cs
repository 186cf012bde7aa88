/*
 * Records which doll a toggle picked. When a toggle turns on, it copies the toggle's label and
 * doll sprite into the ShowDolls display and looks up the doll index and the needed count in
 * Table_Doll. UI_TransMedal and UI_TransMedalConfirm read these results.
 */
using UnityEngine;
using System.Collections;

public class UI_ToggleHandler : MonoBehaviour {
    private UISprite _sprite;
    public string dollRemain;

    public string dollNeedTrans = "0";

    private int doll_index;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnChangeToggle()
    {
        UIToggle toggle =UIToggle.current;

        // Only the toggle being switched on is handled.
        if (toggle.value == false)
        {
            return;
        }


        dollRemain = toggle.gameObject.transform.Find("Label").GetComponent<UILabel>().text;


        _sprite = GameObject.Find("ShowDolls").transform.Find("DollImg").GetComponent<UISprite>();
        _sprite.spriteName = toggle.transform.Find("Doll").GetComponent<UISprite>().spriteName;


        // The third '_' part of the sprite name is split on 'V', and the number after it is
        // 1-based. A part "V3" gives (3-1)*100 = 200.
        string[] dollInfo = _sprite.spriteName.Split('_')[2].Split('V');

        doll_index = (int.Parse(dollInfo[1]) - 1) * 100;

        dollNeedTrans = Table_Doll.getInstance.pDic[doll_index].NeedTrans.ToString();

        // Shows the Inventory mask for half a second.
        StartCoroutine(waiting_toggle());




        UnityEngine.Debug.Log("dollRemain = " + dollRemain);
        UnityEngine.Debug.Log("dollNeedTrans = " + dollNeedTrans);
    }

    IEnumerator waiting_toggle()
    {
        GameObject.Find("Inventory_mask").transform.Find("mask").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        GameObject.Find("Inventory_mask").transform.Find("mask").gameObject.SetActive(false);
    }

    public int Doll_index()
    {
        return doll_index;
    }

}
