// Stand-in for UnityEngine.Advertisements.Advertisement (Unity Ads). No ads are rebuilt here:
// Initialize reaches no service, so no ad is ever ready or shown.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Initialize(string gameId, bool testMode)
        {
        }

        public static bool IsReady()
        {
            return false;
        }
    }
}
