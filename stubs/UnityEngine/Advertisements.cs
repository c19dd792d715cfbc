// Stand-in for Unity Ads (an ad service): an ad is ready unless the environment variable NO_ADS is
// set or a test says otherwise, and a shown ad prints that it ran and reports Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>Whether an ad can be had; false stands for no connection.</summary>
        public static bool Ready = Environment.GetEnvironmentVariable("NO_ADS") == null;

        public static bool IsReady(string placementId) => Ready;

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("[ad] " + placementId + " shown to the end");
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
