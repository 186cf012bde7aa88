// Stand-in for the Mintegral ads plugin: ads are not supported here, so requests only log.
using UnityEngine;

public static class Mintegral
{
    public static void requestRewardedVideo(string unitId)
    {
        Debug.Log("Mintegral: rewarded video " + unitId + " not requested; ads are not supported here.");
    }
}
