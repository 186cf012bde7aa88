/*
 * Runs the options panel. Start fills the labels and wires the creator, BGM and Fx buttons to
 * OptionAct, the exit button to Close and both sliders to BarChangeValue, passing the row
 * GameObject so each handler can branch on its name. Volumes and on/off sprites are loaded from
 * SoundManager and MainSystem. Close shuts an open creator popup first, and only otherwise closes
 * the panel and saves the options.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class UI_Option : MonoBehaviour , IUIBasic
{
	GameObject _popup;
	void Start()
	{
		string[] eventMessage = {  "OptionAct" };
		
		transform.Find( "Images/Name" ).GetComponent<UILabel>().text = Table_UI.getInstance.Text( 50 );
		
		GameObject creatorInfo = transform.Find( "Images/Creator" ).gameObject;
		creatorInfo.GetComponentInChildren<UILabel>().text = Table_UI.getInstance.Text( 51 );
		creatorInfo.GetComponentInChildren<UIButton>().onClick = Utillity.getEvent( this , eventMessage , creatorInfo );
		
		GameObject BGM = transform.Find( "Images/BGM" ).gameObject;
		BGM.transform.Find( "Btn" ).GetComponent<UIButton>().onClick = Utillity.getEvent( this , eventMessage , BGM );
		
		GameObject Fx = transform.Find( "Images/Fx" ).gameObject;
		Fx.transform.Find( "Btn" ).GetComponent<UIButton>().onClick = Utillity.getEvent( this , eventMessage , Fx );
		
		string[] mountEventMessage = {  "Close" };
		transform.Find( "Images/Exit" ).GetComponent<UIButton>().onClick = Utillity.getEvent( this , mountEventMessage , null );
		
		string[] barEventMessage = {  "BarChangeValue" };
		
		BGM.GetComponentInChildren<UISlider>().onChange = Utillity.getEvent( this , barEventMessage , BGM );
		Fx.GetComponentInChildren<UISlider>().onChange = Utillity.getEvent( this , barEventMessage , Fx );
		
		// Registers the panel with BackBtn; Close removes it again with CloseUI.
		BackBtn.getinstance.Open( gameObject , null );
		
		BGM.GetComponentInChildren<UISlider>().value = SoundManager.getInstance.getVolume( "BGM" );
		Fx.GetComponentInChildren<UISlider>().value = SoundManager.getInstance.getVolume( "Fx" );
		
		Debug.Log("MainSystem.bgmOn : " + MainSystem.bgmOn);
		Debug.Log("MainSystem.fxOn : " + MainSystem.fxOn);
		
		BGM.transform.Find( "Btn/On" ).GetComponent<UISprite>().enabled = MainSystem.bgmOn;
		Fx.transform.Find( "Btn/On" ).GetComponent<UISprite>().enabled = MainSystem.fxOn;
	}
	
	/// <summary>
	/// Redraws both sliders from their current values; the method name matches the message
	/// OpenScaling sends when given this component.
	/// </summary>
	public void EndOpen()
	{
		transform.Find( "Images/BGM" ).GetComponentInChildren<UISlider>().ForceUpdate();
		transform.Find( "Images/Fx" ).GetComponentInChildren<UISlider>().ForceUpdate();
	}
	
	/// <summary>
	/// _popup is cleared once its close starts, so a second Close call closes the panel itself.
	/// </summary>
	public void Close()
	{
		if( _popup != null )
		{
			BackBtn.getinstance.CloseUI( _popup );
			UIEffect.getInstance.CloseScaling( _popup.transform.Find( "Images" ).gameObject , _popup );
			_popup = null;
		}
		else
		{
			BackBtn.getinstance.CloseUI( gameObject );
			UIEffect.getInstance.CloseScaling( transform.Find( "Images" ).gameObject , gameObject );
			Utillity.SaveOption();
		}
		SoundManager.getInstance.PlayFx( SoundList_KR.FX_IN_CLOSEBUTTON );
	}
	
	//Button Click
	public void OptionAct( GameObject obj )
	{
		string[] eventMessage = {  "Close" };
		
		// Branches on the GameObject name passed from Start, so the row objects must stay named
		// Creator, BGM and Fx.
		switch( obj.name )
		{
		case "Creator":
			Debug.Log("Creator");
			_popup = Instantiate( Resources.Load( INI.p_Creator ) ) as GameObject;
			UIEffect.getInstance.OpenScaling( _popup.transform.Find( "Images" ).gameObject );
			BackBtn.getinstance.Open( _popup , gameObject );
			// The popup's exit button is also wired to Close, which then finds _popup set and
			// closes only the popup.
			_popup.transform.Find( "Images/Exit" ).GetComponent<UIButton>().onClick = Utillity.getEvent( this , eventMessage , null );
			SoundManager.getInstance.PlayFx( 2 );
			break;
		case "BGM":
			// The flag returned by setAudio becomes the On sprite's visibility.
			obj.transform.Find( "Btn/On" ).GetComponent<UISprite>().enabled = SoundManager.getInstance.setAudio( obj.name );
			SoundManager.getInstance.PlayFx( 3 );
			break;
		case "Fx":
			obj.transform.Find( "Btn/On" ).GetComponent<UISprite>().enabled = SoundManager.getInstance.setAudio( obj.name );
			SoundManager.getInstance.PlayFx( 3 );
			break;

		}
		
	}
	
	//Language Click
	public void Language( GameObject obj )
	{
		// The object's name must match an INI.Language name exactly, or Enum.Parse throws
		// ArgumentException before anything changes.
		MainSystem.myLanguage = (int)Enum.Parse( typeof( INI.Language ) , obj.name );
		
		Debug.Log( "Language Change : " + (INI.Language)MainSystem.myLanguage );
		
		SceneLoad.getInstance.Load( INI.s_LogoScene , LoadSceneMode.Single );
		
		SoundManager.getInstance.PlayFx( 4 );
		
		Utillity.SaveOption();
	}
	
	public void BarChangeValue( GameObject obj )
	{
		// The row name, BGM or Fx, is the same channel key that Start passes to getVolume.
		float value = obj.GetComponentInChildren<UISlider>().value;
		SoundManager.getInstance.setVolume( obj.name , value );
	}
	
	Color _activeColor = Color.white;
	Color _deactiveColor = new Color( 1.0f , 1.0f , 1.0f , 0.5f );
}
