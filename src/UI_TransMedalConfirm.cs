/*
 * Confirm dialog for trading dolls for a medal. Start wires No and Exit to Close and Yes to
 * Confirm, and finds the ShowDolls display, the RoomTab toggle handler and LobbyManager by name.
 * Confirm deducts the needed dolls, reports the trade, refreshes the room UI, saves and closes. If
 * there are not enough dolls, it opens the not-confirmed popup instead.
 */
using UnityEngine;

public class UI_TransMedalConfirm : MonoBehaviour
{
    private UI_TransMedal transMedal;
    private UI_ToggleHandler t_handler;
    private LobbyScene lobby;

    private void Start()
    {
        string[] param2 = { "Close" };
        transform.Find("Images/btn_no").GetComponent<UIButton>().onClick = Utillity.getEvent(this, param2);
        transform.Find("Images/Exit").GetComponent<UIButton>().onClick = Utillity.getEvent(this, param2);


        string[] param = { "Confirm" };
        transform.Find("Images/btn_yes").GetComponent<UIButton>().onClick = Utillity.getEvent(this, param);

        transMedal = GameObject.Find("ShowDolls").GetComponent<UI_TransMedal>();
        t_handler = GameObject.Find("RoomTab").GetComponent<UI_ToggleHandler>();
        lobby = GameObject.Find("LobbyManager").GetComponent<LobbyScene>();
    }

    public void Close()
    {
        BackBtn.getinstance.CloseUI(this.gameObject);
        UIEffect.getInstance.CloseScaling(transform.Find("Images").gameObject, gameObject);
        SoundManager.getInstance.PlayFx(SoundList_KR.FX_IN_CLOSEBUTTON);
    }

    public void Confirm(GameObject obj)
    {
        Debug.Log(transMedal.GetRemainMedal() + "/" + transMedal.GetNeedMedal());

        // Checking NeedMedal > 0 first avoids dividing by zero. Integer division of at least 1
        // means owned ≥ needed: 7/5 = 1 passes and 4/5 = 0 fails.
        if (transMedal.GetNeedMedal() > 0 && transMedal.GetRemainMedal() / transMedal.GetNeedMedal() >= 1)
        {
            MainSystem.account.dollCount[t_handler.Doll_index()] -= transMedal.GetNeedMedal();

            // Sends the current medal value and one more, the doll number as index+1 and the count
            // of dolls spent.
            AndroidPluginManager.GetInstance().CallHttpConnection_update(
                AndroidPluginManager.GetInstance().UpdateMap(
                    "Medal",
                    MainSystem.account.craneMedal.ToString(),
                    (MainSystem.account.craneMedal + 1).ToString(),
                    "1",
                    "9",
                    (t_handler.Doll_index()+1).ToString(),
                    transMedal.GetNeedMedal().ToString(),"")
                );

            // Refreshes the room's doll UI and saves the account before closing.
            lobby.setRoomDollUI();
            Utillity.SaveAccount();
            Close();
        }
        else
        {
            // Opens a separate popup and leaves this dialog open behind it.
            GameObject go = Instantiate(Resources.Load("GamePrefabs/UI/Lobby/TransMedal_notConfirmed")) as GameObject;

            UIEffect.getInstance.OpenScaling(go.transform.Find("Images").gameObject);

        }

    }
}
