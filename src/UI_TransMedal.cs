/*
 * Shows the selected doll's owned count against the count needed for a medal, re-reading
 * UI_ToggleHandler on RoomTab every frame. The "owned/needed" text is kept in medal_txt so the
 * getters can parse it back.
 */
using UnityEngine;

public class UI_TransMedal : MonoBehaviour {
    private UILabel remain_doll;
    private UISprite img_doll;

    private GameObject roomTab;

    private string medal_txt;
    private string doll_name;


	// Use this for initialization
	void Start () {
        remain_doll = transform.Find("remain_doll").GetComponent<UILabel>();

        img_doll = transform.Find("DollImg").GetComponent<UISprite>();

        roomTab = GameObject.Find("RoomTab");
	}
	
	// Update is called once per frame
	void Update () {
        ShowRemainDolls();
	}
    
    private void ShowRemainDolls()
    {
        // Only an empty dollNeedTrans gives "0/0". The default "0" still looks up dollCount at
        // Doll_index, which starts at 0.
        if (roomTab.GetComponent<UI_ToggleHandler>().dollNeedTrans == "")
        {
            remain_doll.text = "0/0";
        }
        else
        {
            remain_doll.text = MainSystem.account.dollCount[roomTab.GetComponent<UI_ToggleHandler>().Doll_index()]+"/"+roomTab.GetComponent<UI_ToggleHandler>().dollNeedTrans;
        }
        medal_txt = remain_doll.text;
    }

    public int GetRemainMedal()
    {
        // Parses the displayed text back into numbers; "7/5" gives 7 here and 5 in GetNeedMedal.
        return int.Parse(medal_txt.Split('/')[0]);
    }

    public int GetNeedMedal()
    {
        return int.Parse(medal_txt.Split('/')[1]);
    }

    public string GetDollName()
    {
        return img_doll.spriteName;
    }
}
