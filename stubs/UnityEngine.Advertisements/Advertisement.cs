// Stand-in for the ads service (it can't be had here): an ad is ready and watched to the end unless a test says
// otherwise; nothing is shown.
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
        /// <summary>Test-only: whether an ad is ready, and how the next one ends.</summary>
        public static bool TestReady = true;
        public static ShowResult TestResult = ShowResult.Finished;

        public static bool IsReady(string placementId) => TestReady;

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Ad '" + placementId + "': " + TestResult);
            options?.resultCallback?.Invoke(TestResult);
        }
    }
}
