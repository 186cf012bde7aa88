/*
 * Survives scene loads and, in the lobby once the plugin reports it ready, asks the plugin to open
 * its notice after half a second, then destroys itself when the plugin reports the notice done.
 */
using UnityEngine;
using System.Collections;


public class KPOpenNotice : MonoBehaviour
{
	#region private method
	private void Awake()
	{
		DontDestroyOnLoad(this);
	}

	void Start()
	{
	}
	
	void FixedUpdate()
	{
		if(SceneLoad.getInstance.currentScene() == INI.s_LobbyScene)
		{
			if(AndroidPluginManager.GetInstance().is_lobbyInit)
				StartCoroutine(notice());
			
			if(AndroidPluginManager.GetInstance().is_NoticeOut)
				DestroyImmediate(this);
		}
	}
	IEnumerator notice()
	{
		yield return new WaitForSeconds(0.5f);

		// Rechecked after the delay, so coroutines started on earlier steps stop calling once
		// is_NoticeOut is set.
		if(!AndroidPluginManager.GetInstance().is_NoticeOut)
			AndroidPluginManager.GetInstance().CallKPOpenNotice();
	}
	#endregion private method
}
