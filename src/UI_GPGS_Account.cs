/*
 * Shows a blank label for an authenticated Social user and "Guest User" otherwise, until
 * SetAccountText overwrites it.
 */
using UnityEngine;

public class UI_GPGS_Account : MonoBehaviour {
	void Start () {
		if (Social.localUser.authenticated)
			GetComponent<UILabel>().text = "";
		else
			GetComponent<UILabel>().text = "Guest User";
	}

	public void SetAccountText(string acc){
		GetComponent<UILabel>().text = acc;
	}
	

}
