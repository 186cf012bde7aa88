/*
 * Builds an event or reward popup's button wiring when it starts, and handles those buttons'
 * clicks. Start passes the popup's own object to Init. Init picks a branch from the popup's name
 * and binds the board buttons' onClick, through Utillity.getEvent, to SelectSynthEvent or
 * SelectReward by name, then binds Exit to Close. SelectSynthEvent shows a detail tab and binds
 * the tab's close button to CloseTap. SelectReward shows an ads panel and grants coins through
 * CoinRefill.
 */
using UnityEngine;
using System;

public class EventManager : MonoBehaviour
{
	bool is_tap_on;

	/// <summary>
	/// Gives the popup to BackBtn.CloseUI, runs the close scaling effect on the Images child with
	/// the popup as the second argument, and plays the close sound; Init binds it to the Exit
	/// button.
	/// </summary>
	public void Close()
	{
		BackBtn.getinstance.CloseUI(this.gameObject);
		UIEffect.getInstance.CloseScaling(transform.Find("Images").gameObject, this.gameObject);
		SoundManager.getInstance.PlayFx(SoundList_KR.FX_IN_CLOSEBUTTON);
	}

	void Start()
	{
		Init(this.gameObject);
	}

	void Init(GameObject evt)
	{
		string[] Event = {"SelectSynthEvent"};
		string[] reward = {"SelectReward"};

		// Only the part before any "(" is matched, so an instance named "Reward(Clone)" still
		// selects the Reward case; a name with no "(" is used whole. dailyCheck and Ranking only
		// log, and an unmatched name binds nothing here but still reaches the Exit binding below.
		switch(evt.name.Split('(')[0])
		{
			case "synthEvent":

			// If a Find path is missing under this popup, Find returns null and .gameObject
			// throws; the found object is passed to getEvent so SelectSynthEvent can switch on its
			// name.
			GameObject dailyEvent = transform.Find("Images/Board/DailyEvent").gameObject;
			dailyEvent.GetComponentInChildren<UIButton>().onClick
			= Utillity.getEvent(this, Event,dailyEvent);

			GameObject achieve = transform.Find("Images/Board/Achieve").gameObject;
			achieve.GetComponentInChildren<UIButton>().onClick
			= Utillity.getEvent(this, Event,achieve);

			GameObject chargeEvent = transform.Find("Images/Board/ChargeEvent").gameObject;
			chargeEvent.GetComponentInChildren<UIButton>().onClick
			= Utillity.getEvent(this, Event,chargeEvent);
			
			GameObject consumeEvent = transform.Find("Images/Board/ConsumeEvent").gameObject;
			consumeEvent.GetComponentInChildren<UIButton>().onClick
			= Utillity.getEvent(this, Event,consumeEvent);
			
			break;
			
			case "dailyCheck":
			Debug.Log("dailyCheck 진입");
			break;
			case "Ranking":
			Debug.Log("Ranking 진입");
			break;
			case "Reward":
			
			GameObject ads1 = transform.Find("Images/Board/ads_1").gameObject;
			ads1.GetComponentInChildren<UIButton>().onClick = Utillity.getEvent(this,reward,ads1);
			
			GameObject ads2 = transform.Find("Images/Board/ads_2").gameObject;
			ads2.GetComponentInChildren<UIButton>().onClick = Utillity.getEvent(this,reward,ads2);

			GameObject ads3 = transform.Find("Images/Board/ads_3").gameObject;
			ads3.GetComponentInChildren<UIButton>().onClick = Utillity.getEvent(this,reward,ads3);

			GameObject ads4 = transform.Find("Images/Board/ads_4").gameObject;
			ads4.GetComponentInChildren<UIButton>().onClick = Utillity.getEvent(this,reward,ads4);

			GameObject ads5 = transform.Find("Images/Board/ads_5").gameObject;
			ads5.GetComponentInChildren<UIButton>().onClick = Utillity.getEvent(this,reward,ads5);


			GameObject ads_bonus = transform.Find("Images/Board/ads_bonus").gameObject;
			ads_bonus.GetComponentInChildren<UIButton>().onClick = Utillity.getEvent(this,reward,ads_bonus);

			break;

		}

		string[] close = {"Close"};
		// Bound after the switch so every popup, matched or not, gets its close button;
		// GetComponent looks on Exit itself, not its children.
		transform.Find("Images/Exit").GetComponent<UIButton>().onClick = Utillity.getEvent(this, close);
	}

	// * 탭(동작 설명) 닫기
	public void CloseTap(GameObject tap)
	{
		tap.gameObject.SetActive(false);
		SoundManager.getInstance.PlayFx(SoundList_KR.FX_IN_CLOSEBUTTON);
	}
	
	// * SelectEvent상호작용 func

	public void SelectSynthEvent(GameObject obj)
	{
		Debug.Log("obj.name = " + obj.name);
		Debug.Log("select event1 / tap = " + is_tap_on);
		string[] tap = {"CloseTap"};

		// Unlike Init, the name must match exactly. Each case shows child 0 as the tab and binds
		// the button under that tab's child 2 to CloseTap with the tab, so pressing it hides the
		// tab again; other names do nothing.
		switch(obj.name)
		{
			case "DailyEvent":
			GameObject daily = obj.transform.GetChild(0).gameObject;
			Debug.Log(daily.name);
			daily.SetActive(true);
			daily.transform.GetChild(2).gameObject.GetComponentInChildren<UIButton>().onClick
			= Utillity.getEvent(this, tap, daily);
			break;
			
			case "Achieve":
			GameObject achieve = obj.transform.GetChild(0).gameObject;
			Debug.Log(achieve.name);
			achieve.SetActive(true);
			achieve.transform.GetChild(2).gameObject.GetComponentInChildren<UIButton>().onClick
			= Utillity.getEvent(this, tap, achieve);
			break;
			
			case "ChargeEvent":
			GameObject chargeEvent = obj.transform.GetChild(0).gameObject;
			Debug.Log(chargeEvent.name);
			chargeEvent.SetActive(true);
			chargeEvent.transform.GetChild(2).gameObject.GetComponentInChildren<UIButton>().onClick
			= Utillity.getEvent(this, tap, chargeEvent);
			break;
			
			case "ConsumeEvent":
			GameObject consumeEvent = obj.transform.GetChild(0).gameObject;
			Debug.Log(consumeEvent.name);
			consumeEvent.SetActive(true);
			consumeEvent.transform.GetChild(2).gameObject.GetComponentInChildren<UIButton>().onClick
			= Utillity.getEvent(this, tap, consumeEvent);
			break;
		}
	}
	
	public void SelectReward(GameObject obj)
	{
		string[] tap = {"CloseTap"};
		string[] coins = {"CoinRefill"};

		switch(obj.name)
		{
			// Each ads_1 to ads_5 click shows the panel's first child and grants coins at once, so
			// three clicks on ads_2 add 30.
			case "ads_1":
			GameObject ads1 = obj.transform.GetChild(0).gameObject;
			Debug.Log(ads1.name);
			ads1.SetActive(true);
			CoinRefill();
			break;
			
			case "ads_2":
			GameObject ads2 = obj.transform.GetChild(0).gameObject;
			Debug.Log(ads2.name);
			ads2.SetActive(true);
			CoinRefill();
			break;
			
			case "ads_3":
			GameObject ads3 = obj.transform.GetChild(0).gameObject;
			Debug.Log(ads3.name);
			ads3.SetActive(true);
			CoinRefill();
			break;

			case "ads_4":
			GameObject ads4 = obj.transform.GetChild(0).gameObject;
			Debug.Log(ads4.name);
			ads4.SetActive(true);
			CoinRefill();
			break;
			
			case "ads_5":
			GameObject ads5 = obj.transform.GetChild(0).gameObject;
			Debug.Log(ads5.name);
			ads5.SetActive(true);
			CoinRefill();
			break;

			// ads_bonus grants nothing on this click; it binds the button under its first child to
			// CoinRefill instead.
			case "ads_bonus":
			GameObject ads_bonus = obj.transform.GetChild(0).gameObject;
			ads_bonus.GetComponentInChildren<UIButton>().onClick
			= Utillity.getEvent(this, coins);
			break;
		}
	}

	public void CoinRefill()
	{
		// Adds 10 per call with no upper limit applied here.
		MainSystem.account.craneCoin +=10;
	}
}
