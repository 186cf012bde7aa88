/*
 * Shows the account's crane medal count as "X n"; calling ShowMedalCount again refreshes it.
 */
using UnityEngine;

public class UI_MedalCountInit : MonoBehaviour {

	
	void Start () {
        ShowMedalCount();
	}
	
    public void ShowMedalCount()
    {
        GetComponent<UILabel>().text = "X " + MainSystem.account.craneMedal.ToString();
    }



    
}
