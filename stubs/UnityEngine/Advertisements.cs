// Stand-in for UnityEngine.Advertisements (Unity Ads; engine stand-in written from the callers the game's
// UnityAdsManager needs). A rewarded video is ready (unless a test says not); Show plays it at once and reports Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isSupported { get { return true; } }
        /// <summary>Whether a video is ready; a test may set it false (no ad to show).</summary>
        public static bool ready = true;
        public static bool IsReady(string placementId) { return ready; }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Unity Ads: showing video " + (placementId ?? "(default placement)"));
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
