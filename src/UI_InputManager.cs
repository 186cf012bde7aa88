/*
 * Drives the nickname popup: a main panel with an input field and three overlay panels for
 * confirm, name taken and nothing typed. Every button routes to switchPopup, which branches on the
 * clicked object's name, and submitting the input stores its text in nick through getMessage.
 * Pressing yes sends nick to a name-check call on AndroidPluginManager. IsAlreadyNick receives the
 * result string: on "0" it registers the nickname and starts the game, and on "1" it shows the
 * taken panel.
 */
using UnityEngine;

public class UI_InputManager : MonoBehaviour {
	private GameObject _inputObj;
	private GameObject _mainObj;
	private GameObject _checkObj;
	private GameObject _haveObj;
	private GameObject _noTypeObj;

	UIInput uiInput;
	string nick;

	void Awake(){
		// Cached in Awake so Start and the handlers can find the panels under this object.
		_inputObj = this.gameObject;
	}

	// Use this for initialization
	void Start () {
		
		_mainObj = _inputObj.transform.Find ("Images").gameObject;
		_checkObj = _inputObj.transform.Find ("Check").gameObject;
		_haveObj = _inputObj.transform.Find ("Already_have").gameObject;
		_noTypeObj = _inputObj.transform.Find ("No_type").gameObject;

		UnityEngine.Debug.Log ("container done");

		string[] param = { "switchPopup" };

		_mainObj.transform.Find ("ok_main").GetComponent<UIButton>().onClick = Utillity.getEvent(this,param,_mainObj.transform.Find ("ok_main").gameObject);
		_checkObj.transform.Find ("yes").GetComponent<UIButton>().onClick = Utillity.getEvent(this,param,_checkObj.transform.Find ("yes").gameObject);
		_checkObj.transform.Find ("no").GetComponent<UIButton>().onClick = Utillity.getEvent(this, param, _checkObj.transform.Find ("no").gameObject);
		_haveObj.transform.Find ("ok_have").GetComponent<UIButton>().onClick = Utillity.getEvent(this,param,_haveObj.transform.Find ("ok_have").gameObject);
		_noTypeObj.transform.Find ("ok_type").GetComponent<UIButton>().onClick = Utillity.getEvent(this,param,_noTypeObj.transform.Find ("ok_type").gameObject);
		UnityEngine.Debug.Log ("button done");

		string[] param2 = { "getMessage" };
		uiInput = _mainObj.transform.Find ("Input").GetComponent<UIInput> ();
		uiInput.onSubmit = Utillity.getEvent (this, param2);
		UnityEngine.Debug.Log ("input done");

		// All overlays start hidden, leaving only the main panel visible.
		_checkObj.SetActive (false);
		_haveObj.SetActive (false);
		_noTypeObj.SetActive (false);
		UnityEngine.Debug.Log ("setoff done");
		nick = "";
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void switchPopup(GameObject obj){
		switch (obj.name) {
			case "ok_main":
				// nick changes only on submit, so text that was typed but not submitted still
				// counts as empty.
				if (nick == "") {
					_noTypeObj.SetActive (true);
				} else {
					_checkObj.SetActive (true);
					_checkObj.transform.Find ("text").GetComponent<UILabel> ().text = "確定使用該昵稱嗎？" + "\n" + nick ;
				}
				// The input's collider is disabled while any overlay is open; no, ok_have and
				// ok_type turn it back on.
				_mainObj.transform.Find("Input").GetComponent<BoxCollider>().enabled = false;	
				break;
			case "yes":
				// The confirm panel stays open here; the answer arrives later through
				// IsAlreadyNick.
				AndroidPluginManager.GetInstance ().CallHttpConnection_regist_askname (nick);
				break;
			case "no":
				_checkObj.SetActive (false);
				_mainObj.transform.Find("Input").GetComponent<BoxCollider>().enabled = true;					
				break;
			case "ok_have":
			_checkObj.SetActive (false);
			_haveObj.SetActive (false);
			_mainObj.transform.Find("Input").GetComponent<BoxCollider>().enabled = true;	
				break;
			case "ok_type":
			_noTypeObj.SetActive (false);
			// This is the same Input object as the main panel's, reached by its path from the
			// root.
			_inputObj.transform.Find("Images/Input").GetComponent<BoxCollider>().enabled = true;

				break;
			default:
				break;
		}
	}

	public void getMessage(){
		nick = uiInput.label.text;
		print (nick);
	}
	public void IsAlreadyNick(string result)
	{
		Debug.Log ("Unity_UI_inputmanager_IsAlreadyNick!");
		// Any result other than "0" or "1" does nothing, and the input stays disabled.
		switch (result) {
		case "0":  //可用
			Debug.Log ("can use nick!");
       			AndroidPluginManager.GetInstance().CallHttpConnection_regist(nick);
				MainSystem.account.userNick = nick;
				GameObject.Find ("LobbyManager").GetComponent<LobbyScene> ().StartBtn ();
				_inputObj.SetActive (false);
				break;
				
		case "1":   //not avalible
				Debug.Log ("can not use nick!");   
				// The taken panel opens over the confirm panel, and ok_have closes both.
				transform.Find("Already_have").gameObject.SetActive(true);
				break;          							
		}
	}
}
