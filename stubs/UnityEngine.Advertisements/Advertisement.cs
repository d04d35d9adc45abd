// Stand-in for Unity Ads (UnityEngine.Advertisements), headless: not supported here, no ad is ever ready, a show answers Failed.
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
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isSupported
        {
            get { return false; }
        }

        /// <summary>
        /// Initialize ignores both arguments and does nothing; Unity Ads starts its service with
        /// them.
        /// </summary>
        public static void Initialize(string gameId, bool testMode)
        {
        }

        public static bool IsReady()
        {
            return false;
        }

        public static bool IsReady(string placementId)
        {
            return false;
        }

        public static void Show(ShowOptions options)
        {
            Show(null, options);
        }

        //没有广告可播: 回答失败
        public static void Show(string placementId, ShowOptions options)
        {
            if (options.resultCallback != null)
            {
                options.resultCallback(ShowResult.Failed);
            }
        }
    }
}
