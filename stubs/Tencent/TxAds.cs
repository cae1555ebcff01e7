// Stand-in for the Tencent ad network behind the app's Java helper TxAdsHelper: an ad service, not rebuilt. A
// loaded rewarded video plays to its end, and a later frame answers the game as the helper does, by a message
// to the QPaySDK object's txAdsCallback with the result code: 0 watched, 1 error (a test's FailVideos).
using UnityEngine;

namespace Tencent
{
    public static class TxAds
    {
        /// <summary>Set by a test: the videos fail to load.</summary>
        public static bool FailVideos;

        internal static void LoadAds()
        {
            PlayerLoop.NextFrame(() => GameObject.Find("QPaySDK")?.SendMessage("txAdsCallback", FailVideos ? "1" : "0"));
        }
    }
}
