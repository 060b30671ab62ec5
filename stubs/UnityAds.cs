// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that can't be had here. An ad
// is always ready; showing one prints the placement and reports the result that `result` holds.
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
        // What the next view reports: a finished view unless a test sets another.
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady(string placementId) { return true; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("[ad] " + placementId + ": " + result);
            showOptions.resultCallback(result);
        }
    }
}
