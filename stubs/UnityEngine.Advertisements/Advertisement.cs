// Stand-in for the Unity Ads video service (legacy API): ready once initialised; showing an ad
// shows nothing and answers Finished at once.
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
        /// <summary>Called with the result when the ad ends.</summary>
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static bool initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
            Debug.Log("ads: initialized game " + gameId + (testMode ? " in test mode" : ""));
        }

        /// <summary>True once Initialize has been called.</summary>
        public static bool IsReady(string placementId)
        {
            return initialized;
        }

        /// <summary>Shows nothing; calls back Finished at once (Failed before Initialize).</summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = initialized ? ShowResult.Finished : ShowResult.Failed;
            Debug.Log("ads: show " + placementId + " -> " + result);
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(result);
            }
        }
    }
}
