/*
 * Keeps session-wide state in static fields: the loaded account, pause flag and game state,
 * language and sound switches, the current scene and stage, and shared UI objects.
 */
using UnityEngine;

public static class MainSystem
{
    public static cAccount account;
    public static bool isPause = false;
    public static INI.GameState gameState = INI.GameState.Wait;

    /// <summary>
    /// Used as the column index into every Table_UI text row, so it must stay below the number of
    /// INI.Language members.
    /// </summary>
    public static int myLanguage = (int)INI.Language.TW;

    public static bool bgmOn = true;
    public static bool fxOn = true;

    public static bool stageOpen = false;
    public static bool openNotice = false;

	public static string curScene = null;
	public static int curStage = 0;

	public static UIRoot GameUIRoot = null;

	public static GameObject objFade = null;

    public static int dollCount = 0;
    public static int getDoll = 0;
}
