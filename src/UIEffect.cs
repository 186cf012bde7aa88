/*
 * Provides a shared, lazily created helper that pops UI panels open by scaling from zero with an
 * overshoot curve, and closes them by reversing that same tween. CloseScaling relies on the
 * TweenScale that OpenScaling added, so a panel must be opened through OpenScaling first.
 */
using UnityEngine;

public class UIEffect
{
	//UIEffect
	
	private static UIEffect instance;
	public static UIEffect getInstance
	{
		get
		{
			if( instance == null )
			{
				instance = new UIEffect();
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Rises to 1.2 at 70% of the tween, then settles back to 1.0.
	/// </summary>
	AnimationCurve openCurve = new AnimationCurve(
		new Keyframe( 0.0f , 0.0f , 0 , 1 ) ,
		new Keyframe( 0.7f , 1.2f , 1 , 1 ) ,
		new Keyframe( 1.0f , 1.0f , 1 , 0 ) );
	public void OpenScaling( GameObject obj , MonoBehaviour messageObj = null )
	{
		obj.transform.localScale = Vector3.zero;
		
		TweenScale tweenScale = TweenScale.Begin( obj , 0.3f , Vector3.one );
		tweenScale.duration = 0.3f;
		tweenScale.delay = 0.1f;
		tweenScale.ignoreTimeScale = false;
		tweenScale.animationCurve = openCurve;
		
		if( messageObj != null )
		{
			string[] mountEventMessage = {  "EndOpen" };
			tweenScale.onFinished = Utillity.getEvent( messageObj , mountEventMessage , null );
		}
	}
	
	public void CloseScaling( GameObject uiObj , GameObject removeObj = null )
	{
		uiObj.GetComponent<TweenScale>().PlayReverse();
		
		if( removeObj != null )
		{
			GameObject.Destroy( removeObj , 0.4f );
		}
	}
}
