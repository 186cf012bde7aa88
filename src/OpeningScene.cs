/*
 * Plays the opening cutscene, or the ending when isOpening is false, and once UI_Opening reports
 * the end, fades for a second and loads the lobby.
 */
using UnityEngine;
using System.Collections;

public class OpeningScene : MonoBehaviour
{
	public bool isOpening = true;

	void Start()
	{

		Utillity.ScreenFade(false);

		string opening = INI.p_Opening;
		
		if(!isOpening) opening = INI.p_Ending;
		
		GameObject op = Instantiate(Resources.Load(opening)) as GameObject;
		// Resets the name to the prefab's, dropping the "(Clone)" suffix Instantiate adds.
		op.name = Resources.Load(opening).name;
		op.GetComponent<UI_Opening>().Init(CutsceneEnd);
	}

	public void CutsceneEnd(GameObject obj)
	{
		
		Debug.Log("CutsceneEnd");
		StartCoroutine(EndCoroutine(obj));
	}

	IEnumerator EndCoroutine(GameObject obj)
	{
		Utillity.ScreenFade(true);
		yield return new WaitForSeconds(1);
		SceneLoad.getInstance.Load(INI.s_LobbyScene);
	}

}
