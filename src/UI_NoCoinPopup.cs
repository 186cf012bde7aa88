/*
 * Popup with two buttons: the exit button destroys it and plays a close sound, and the ads button
 * swaps it for a coin shop popup that opens with a scaling effect.
 */
using System;
using UnityEngine;

public class UI_NoCoinPopup : MonoBehaviour
{
	/// <summary>
	/// Buttons are found by child path, so renaming or moving those children breaks this setup.
	/// </summary>
	private void Start()
	{
		string[] methods = new string[]
		{
			"Close"
		};
		transform.Find("_Images/Exit").GetComponent<UIButton>().onClick = Utillity.getEvent(this, methods, null);
		methods = new string[]
		{
			"CreatePopup"
		};
		transform.Find("_Images/AdsStart/Ads").GetComponent<UIButton>().onClick = Utillity.getEvent(this, methods, null);
	}

	public void CreatePopup()
	{
		Debug.Log("UI_NoCoinPopup / CreatePopup");
		GameObject shop = UnityEngine.Object.Instantiate(Resources.Load(INI.p_CoinShop)) as GameObject;
		UIEffect.getInstance.OpenScaling(shop.transform.Find("Images").gameObject);
		// This popup is destroyed only after the shop is created, so the shop takes its place.
		UnityEngine.Object.DestroyImmediate(gameObject);
	}

	public void Close()
	{
		UnityEngine.Object.DestroyImmediate(gameObject);
		SoundManager.getInstance.PlayFx(SoundList_KR.FX_IN_CLOSEBUTTON);
	}
}
