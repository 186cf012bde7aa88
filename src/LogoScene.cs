/*
 * Boots the game from the logo scene: loads the UI, doll, stage and shop tables and the saved
 * account and options, and starts Google Play Games sign-in. After a wait and a fade it loads the
 * opening scene, then sets up in-app purchases from the shop product IDs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class LogoScene : MonoBehaviour
{
	bool haveUserID;

    IEnumerator Start()
    {

		Table_UI.getInstance.Load();
		Table_Doll.getInstance.Load();
		Table_Stage.getInstance.Load();
		Table_Shop.getInstance.Load();

		Utillity.LoadAccount();
		Utillity.LoadOption();

		// "_" marks an account with no stored user ID; a stored ID is sent to the plugin now, and
		// haveUserID keeps the sign-in callback from starting the plugin login.
		if(MainSystem.account.userID != "_")
		{
			haveUserID = true;
			AndroidPluginManager.GetInstance().CallUserid(MainSystem.account.userID);
		}

		BackBtn.getinstance.Init();		// 백키 이벤트

		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
			.EnableSavedGames()
			.RequestEmail()
			.Build();
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();
 
		// Success and failure both fall back to the plugin login only when no user ID is known.
		Social.localUser.Authenticate((bool result) => {
			if(result)
			{
				Debug.Log("GPGS Login Success!");

				if(MainSystem.account.userID.Equals("_") && !haveUserID)
				{
					AndroidPluginManager.GetInstance().CallKPGPGSLogin();
				}

				Debug.Log("email is " + ((PlayGamesLocalUser)Social.localUser).Email);
			}
			else
			{
				Debug.Log("GPGS Login Failure!");

				if(MainSystem.account.userID.Equals("_") && !haveUserID)
				{
					AndroidPluginManager.GetInstance().CallKPGPGSLogin();
				}
			}
		});

		Debug.Log("MainSystem.account.userID = " + MainSystem.account.userID);
		
		// Two seconds of logo plus a one-second fade, three seconds in all, before the opening
		// scene load.
		yield return new WaitForSeconds(2);
		
		Utillity.ScreenFade(true);
		
		yield return new WaitForSeconds(1);
		
		SceneLoad.getInstance.Load(INI.s_OpeningScene);
		SoundManager.getInstance.PlayBGM(0);

		// IAP 초기화
		List<string> productIdList = new List<string>();
		// Takes one ID per shop entry: googleID on Android, appleID on every other platform.
		foreach (var item in Table_Shop.getInstance.pDic.Values)
		{
			if(Application.platform == RuntimePlatform.Android)
			{
				productIdList.Add(item.googleID);

			}
			else
			{
				productIdList.Add(item.appleID);
			}
		}
		
		IABManager.getInstance.OnInit(productIdList);
    }
}
