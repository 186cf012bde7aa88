// Stand-in for Unity Ads' Advertisement: ads are not supported here, so nothing is ever shown.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isSupported { get { return false; } }
        public static bool isShowing { get { return false; } }

        public static void Initialize(string gameId, bool testMode)
        {
            Debug.Log("Advertisement: not supported here (gameId " + gameId + ").");
        }
    }
}
