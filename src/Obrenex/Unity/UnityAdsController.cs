using UnityEngine;
using System;
using UnityEngine.Advertisements;

namespace Obrenex.Unity
{
    /// <summary>
    /// Starts the video ad service at Awake and passes each ad's result to the caller of ShowAds.
    /// </summary>
    public class UnityAdsController : MonoBehaviour
    {
        private static bool TestMode = false;

        /// <summary>
        /// Global Variable of this Script
        /// </summary>
        public static UnityAdsController _this = null;

        /// <summary>
        /// Options after Show Ads
        /// </summary>
        ShowOptions _ShowAdsOption;

        /// <summary>
        /// Func Call back when finish Ads API
        /// </summary>
        Action<ShowResult> actionCallBack;

        void Awake()
        {
            _this = this;

            string gameid = "YOUR_UNITY_ADS_GAME_ID";
            Advertisement.Initialize(gameid, TestMode);

            _ShowAdsOption = new ShowOptions();
            // One ShowOptions is reused for every ad, so the result always goes through
            // OnAdsCallbackHandler.
            _ShowAdsOption.resultCallback = OnAdsCallbackHandler;
        }

        /// <summary>
        /// Open UnityAds
        /// </summary>
        /// <param name="adsId">Ads id.</param>
        /// <param name="OnComplete">OnComplete.</param>
        /// <param name="OnFail">OnFail.</param>
        public void ShowAds(string adsId, Action<ShowResult> OnComplete, Action OnFail)
        {
            if(Advertisement.IsReady(adsId))
            {
                // Only the latest OnComplete is kept; starting a second ad before the first ends
                // replaces the earlier callback.
                this.actionCallBack = OnComplete;
                Advertisement.Show(adsId, _ShowAdsOption);
            }
            else
                OnFail();
        }

        /// <summary>
        /// Check is there ads for play?
        /// </summary>
        /// <returns><c>true</c>, if an ad is ready, <c>false</c> otherwise.</returns>
        /// <param name="adsId">Ads identifier.</param>
        public bool IsHaveAds(string adsId)
        {
            return Advertisement.IsReady(adsId);
        }

        /// <summary>
        /// When Ads Callback
        /// </summary>
        /// <param name="result">Result type</param>
        void OnAdsCallbackHandler(ShowResult result)
        {
            // Receives the result for the ad started by the last ShowAds call.
            actionCallBack(result);
        }
    }
}
