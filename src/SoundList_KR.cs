using UnityEngine;

/// <summary>
/// Effect sound indices for SoundManager.PlayFx.
/// </summary>
public class SoundList_KR
{
    public const int FX_IN_CLOSEBUTTON = 5;
}
