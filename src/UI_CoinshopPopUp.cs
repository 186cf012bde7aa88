/*
 * Runs the coin shop popup. Start wires the exit button, the coupon button and one purchase button
 * per shop table entry to handlers by name through Utillity.getEvent. PaymentBtn is a two-step
 * handler shared by the shop buttons and the confirm popup's Enter button: the first step records
 * selectID and opens a payment popup, and the second passes the platform's product ID to
 * IABManager. CallBackIAB then switches the popup to its result panel and credits coins at most
 * once per purchase request, guarded by _payEnd. AdsEnd closes the payment popup after a success
 * and also closes the shop.
 */
using UnityEngine;

public class UI_CoinshopPopUp : MonoBehaviour
{




	/// <summary>
	/// Static, so every instance shares one selection; -1 means nothing is selected, and any other
	/// value blocks a second shop press while a choice is pending.
	/// </summary>
	static int selectID = -1;
	GameObject _paymentPopup;
    /// <summary>
    /// AdsEnd reads _paySuccess to decide whether to close the payment popup; _payEnd stops
    /// CallBackIAB from crediting coins twice for one BuyProductID call.
    /// </summary>
    bool _paySuccess = false;
    bool _payEnd = false;
	void Start ()
	{
		string[] param1 = { "Close" };
		transform.Find ("Images/Exit").GetComponent<UIButton> ().onClick = Utillity.getEvent (this, param1);
     
		Debug.Log("payment button setting");
		// The button count follows the shop table size, so children must be named INAPP_0 up to
		// INAPP_(count-1). With 5 entries that is INAPP_0 to INAPP_4, and a missing child throws.
		UIButton[] inAppbtns = new UIButton[Table_Shop.getInstance.pDic.Count];
		string[] param = { "PaymentBtn" };
		for (int i = 0; i < inAppbtns.Length; i++) {
			inAppbtns [i] = transform.Find ("Images/INAPP_" + i).GetComponentInChildren<UIButton>();
			// PaymentBtn splits this object's name, so the button object must keep its INAPP_n
			// name.
			inAppbtns [i].onClick = Utillity.getEvent (this, param, inAppbtns [i].gameObject);

		}
		string[] param2 = { "ShowCouponView" };
		transform.Find ("Images/Coupon").gameObject.GetComponent<UIButton> ().onClick = Utillity.getEvent (this, param2);

	}

	public void Close ()
	{
        BackBtn.getinstance.CloseUI(this.gameObject);
		UIEffect.getInstance.CloseScaling (transform.Find ("Images").gameObject, gameObject);
		SoundManager.getInstance.PlayFx (SoundList_KR.FX_IN_CLOSEBUTTON);
	}

	public void ShowCouponView()
	{
		AndroidPluginManager.GetInstance().CallKPOpenCustom("1006");
	}

	public void CoinshopAct (GameObject obj)
	{
		switch (obj.name) {
		case "INAPP_3":
			break;
		case "INAPP_4":
			break;
		case "INAPP_5":
			break;
		case "INAPP_6":
			break;
		case "INAPP_7":
			break;
		default:
			break;
		}
	}

	public void PaymentBtn(GameObject obj)
	{
		// A leftover selection only counts while a payment popup exists; otherwise it is reset so
		// the first press is not blocked.
		if (_paymentPopup == null)
			selectID = -1;
		Debug.Log ("PaymentBtn 진입");
		// "INAPP_3" splits into ["INAPP","3"] and selects entry 3, while the confirm button named
		// "Enter" splits into ["Enter"] and takes the purchase branch.
		string[] tmpArr = obj.name.Split('_');
		ShopData shopData = null;
		Debug.Log (tmpArr [0]);

		switch (tmpArr [0]) {
		case "INAPP":	// コイン
			if (selectID != -1)
				return;
			
			selectID = int.Parse (tmpArr [1]);
			Debug.Log ("selectID : " + selectID);
			
			// The dictionary is keyed by the button's index, so every INAPP number must exist as a
			// key.
			shopData = Table_Shop.getInstance.pDic [selectID];
			Debug.Log ("paymentBtn : " + selectID);

			_paymentPopup = Instantiate (Resources.Load (INI.p_Payment) as GameObject);
			UIEffect.getInstance.OpenScaling (_paymentPopup.transform.Find ("Images").gameObject);
			string str = Table_UI.getInstance.Text(shopData.nameID) + "\n" + Table_UI.getInstance.Text(PopUpKey.Question);
			_paymentPopup.transform.Find ("Images/Prev").GetComponentInChildren<UILabel> ().text = str;
			_paymentPopup.transform.Find ("Images/After").gameObject.SetActive (false);
			string[] param = { "PaymentBtn" };
			UIButton _enter = _paymentPopup.transform.Find ("Images/Prev/Enter").GetComponentInChildren<UIButton> ();
			// Routes the confirm button back into this same method, where its name "Enter" selects
			// the second case.
			_enter.onClick = Utillity.getEvent (this, param, _enter.gameObject);
			
			
			break;
		case "Enter":	
			if (selectID != -1)
			{
                Debug.Log (selectID + " is select");
                _paySuccess = false;

                shopData = Table_Shop.getInstance.pDic[selectID];
                string productID = "";

                // Android uses googleID and every other platform uses appleID.
                if (Application.platform == RuntimePlatform.Android)
					productID = shopData.googleID;
				else
					productID = shopData.appleID;
                Debug.Log (productID + " is product");

                _payEnd = false;
                // CallBackIAB looks the entry up by this value, so myID must match the entry's
                // dictionary key.
                IABManager.getInstance.m_ItemID = shopData.myID;

                IABManager.getInstance.BuyProductID(productID, CallBackIAB);
                // The selection is cleared as soon as the request is sent, so a new shop press is
                // accepted again.
                selectID = -1;
                break;	
            }
            else
                Debug.Log("is not select");
                break;
		default:
			break;		


		}
	}
	
    /// <summary>
    /// Hides IABManager's Root object and swaps the Prev panel for the After panel. Coins
    /// (shopData.count) are added only when the purchase succeeded and _payEnd is still false. A
    /// failure shows the error text and leaves the After panel's Exit button unchanged.
    /// </summary>
    void CallBackIAB(bool _isPurchase)
    {

        IABManager.getInstance.transform.Find("Root").gameObject.SetActive(false);
        _paymentPopup.transform.Find("Images/After").gameObject.SetActive(true);
        _paymentPopup.transform.Find("Images/Prev").gameObject.SetActive(false);
        int ID = IABManager.getInstance.m_ItemID;
        ShopData shopData = Table_Shop.getInstance.pDic[ID];
        if (_isPurchase == true&& _payEnd==false)
        {
            _paymentPopup.transform.Find("Images/After").GetComponentInChildren<UILabel>().text = Table_UI.getInstance.Text(shopData.nameID) + Table_UI.getInstance.Text(PopUpKey.Complete);
            string[] param2 = { "AdsEnd" };
            _paymentPopup.transform.Find("Images/After/Exit").GetComponentInChildren<UIButton>().onClick = Utillity.getEvent(this, param2);
            _paySuccess = true;
            _payEnd = true;
            Utillity.setCoin(shopData.count);
        }
        else
        {
            _paymentPopup.transform.Find("Images/After").GetComponentInChildren<UILabel>().text = Table_UI.getInstance.Text(PopUpKey.Error);
        }

    }
	
	/// <summary>
	/// Closes the payment popup only after a successful purchase, then always closes the shop and
	/// returns the game state to GamePlaying.
	/// </summary>
	public void AdsEnd ()
	{
		if (_paymentPopup != null)
		{
			if(_paySuccess)
				_paymentPopup.GetComponent<IPopupBasic> ().Close ();
		}
		UIEffect.getInstance.CloseScaling (transform.Find ("Images").gameObject, gameObject);
		MainSystem.gameState = INI.GameState.GamePlaying;
		SoundManager.getInstance.PlayFx (8);
	}


	
	
	
}
