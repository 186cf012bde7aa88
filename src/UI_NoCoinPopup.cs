using System;
using UnityEngine;

public class UI_NoCoinPopup : MonoBehaviour
{
	private void Start()
	{
		string[] array = new string[]
		{
			"Close"
		};
		// Buttons invoke methods by name, so renaming Close or CreatePopup breaks them silently.
		base.transform.Find("_Images/Exit").GetComponent<UIButton>().onClick = Utillity.getEvent(this, array, null);
		array = new string[]
		{
			"CreatePopup"
		};
		base.transform.Find("_Images/AdsStart/Ads").GetComponent<UIButton>().onClick = Utillity.getEvent(this, array, null);
	}

	public void CreatePopup()
	{
		Debug.Log("UI_NoCoinPopup / CreatePopup");
		MonoBehaviour monoBehaviour = null;
		string text = INI.p_CoinShop;
		if (text != null)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load(text)) as GameObject;
			UIEffect.getInstance.OpenScaling(gameObject.transform.Find("Images").gameObject, monoBehaviour);
		}
		// The popup is destroyed only after the shop is built, so the shop replaces it in the same
		// frame.
		UnityEngine.Object.DestroyImmediate(base.gameObject);
	}

	public void Close()
	{
		// The sound plays after DestroyImmediate, so SoundManager must not depend on this object.
		UnityEngine.Object.DestroyImmediate(base.gameObject);
		SoundManager.getInstance.PlayFx(SoundList_KR.FX_IN_CLOSEBUTTON);
	}
}
