/*
 * Clear popup that uses id 303 and resets MainSystem.stageOpen on close.
 */
using UnityEngine;

public class UI_ClearPopup : IPopupBasic
{
	private void Start()
	{
		Init(303);
	}

	public override void Close()
	{
		base.Close();
		MainSystem.stageOpen = false;
	}
}
