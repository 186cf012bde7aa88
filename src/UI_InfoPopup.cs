/*
 * Fills the stage info popup for MainSystem.curStage using Table_Stage entries and Table_UI text
 * keys: the stage name, explanation, goal progress and a scrolling row of doll entries. Start
 * builds everything at once and registers the popup with BackBtn; Close unregisters it and plays
 * the closing scale effect and sound.
 */
using UnityEngine;

public class UI_InfoPopup : MonoBehaviour
    , IUIBasic
{
    // Use this for initialization
    void Start()
    {
        transform.Find("Images/StageName").GetComponent<UILabel>().text = Table_UI.getInstance.Text(Table_Stage.getInstance.pDic[MainSystem.curStage].myName);
        transform.Find("Images/Explain/Label").GetComponent<UILabel>().text = Table_UI.getInstance.Text(Table_Stage.getInstance.pDic[MainSystem.curStage].myExplain);
        transform.Find("Images/Explain/Goal").GetComponent<UILabel>().text = Table_UI.getInstance.Text(LobbyTextKey._000);
        transform.Find("Images/Dolls/Label").GetComponent<UILabel>().text = Table_UI.getInstance.Text(LobbyTextKey._001);
        foreach (UILabel label in transform.Find("Images/Machine").GetComponentsInChildren<UILabel>())
        {
            label.text = Table_UI.getInstance.Text(Table_Stage.getInstance.pDic[MainSystem.curStage].myName);
        }
        transform.Find("Images/Machine").GetComponent<UISprite>().spriteName = INI.ImgName_Machine + MainSystem.curStage.ToString();

        string[] param2 = { "Close" };
        transform.Find("Images/Exit").GetComponent<UIButton>().onClick = Utillity.getEvent(this, param2);

        int[] myDolls = Table_Stage.getInstance.pDic[MainSystem.curStage].myDolls;
        // Shows the account's doll count for this stage against openRequest. For example, 3 owned
        // and 10 required gives "3/10".
        transform.Find("Images/Explain/Goal/text").GetComponent<UILabel>().text = MainSystem.account.stageDollCount[MainSystem.curStage] +
            "/" + Table_Stage.getInstance.pDic[MainSystem.curStage].openRequest;
        UnityEngine.Transform tmpTr = transform.Find("Images/Dolls/DollScroll/Grid");
        int index = 1;
        for (int i = 0; i < myDolls.Length; i++)
        {
           
            // Creates one prefab per doll ID, named after that ID and placed 160 units apart along
            // x inside the grid.
            GameObject go = Instantiate(Resources.Load(INI.p_DollInfo)) as GameObject;
            go.name = "DollInfo_" + myDolls[i].ToString();
            go.transform.parent = tmpTr;
            go.transform.localPosition = new Vector3(160 * i, 0, 0);
            go.transform.localScale = Vector3.one;
            UISprite _sprite = go.transform.Find("Img").GetComponent<UISprite>();
            // The name combines curStage+index, where index starts at 1 and grows per doll, with
            // "_0" and the ID's last two digits. On stage 2, the second doll with ID 105 gives the
            // prefix + "4_05", and ID 112 gives "_012".
            _sprite.spriteName = INI.ImgName_Doll + (MainSystem.curStage+index).ToString() +"_0" +myDolls[i]%100;
            _sprite.MakePixelPerfect();
            index++;
        }
        
        // Called after all children are added, so the scroll view's bounds include them.
        transform.Find("Images/Dolls/DollScroll").GetComponent<UIScrollView>().ResetPosition();
        BackBtn.getinstance.Open(this.gameObject);
        
    }

	public void Close ()
	{
        BackBtn.getinstance.CloseUI(this.gameObject);
        UIEffect.getInstance.CloseScaling (transform.Find ("Images").gameObject,gameObject);	
		SoundManager.getInstance.PlayFx (SoundList_KR.FX_IN_CLOSEBUTTON);
	}

	

	
	
}
