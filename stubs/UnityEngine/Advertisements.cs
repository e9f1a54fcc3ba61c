// Stand-in for the Unity ads service (not Unity): no ad network. An ad is ready, and showing one
// plays nothing and reports "finished"; only a test's own call sets another result or makes it not
// ready.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>Test-only.</summary>
        public static bool testReady = true;

        /// <summary>Test-only.</summary>
        public static ShowResult testResult = ShowResult.Finished;

        public static bool IsReady(string placementId) => testReady;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Advertisement shown: " + testResult);
            showOptions.resultCallback(testResult);
        }
    }
}
