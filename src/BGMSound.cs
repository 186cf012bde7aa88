using UnityEngine;

/// <summary>
/// Background music indices for SoundManager.PlayBGM.
/// </summary>
public class BGMSound
{
    public const int BGM_ENDCREDIT = 21;
}
