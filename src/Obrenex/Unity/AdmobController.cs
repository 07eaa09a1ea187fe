/*
 * Keeps one AdMob interstitial ad loaded and shows it on request. The component publishes itself
 * through a static field in Awake, then builds and loads the ad in Start. After each close it
 * destroys the ad and builds a fresh one. Load failures are only logged, while a show attempt on
 * an unloaded ad requests another load and reports failure.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

namespace Obrenex.Unity
{
	public class AdmobController : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake and cleared in OnDestroy, so it is null outside the component's lifetime.
		/// </summary>
		public static AdmobController _This;

		private InterstitialAd _Interstitial;

		void Awake()
		{
			_This = this;
		}

		private void Start()
		{
			Initialize();
		}

		void OnDestroy()
		{
			if (_Interstitial != null)
				_Interstitial.Destroy();
            _This = null;
		}

		private void Initialize()
		{
            string interstitialId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

			this._Interstitial = new InterstitialAd(interstitialId);
            this._Interstitial.OnAdLoaded += HandleOnAdLoaded;
            this._Interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
            this._Interstitial.OnAdClosed += HandleOnAdClosed;
			this._Interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;

			this.LoadInterstitialAds();
		}

        void LoadInterstitialAds(Action callback = null)
		{
			// LoadAd only starts the request, so the callback runs before the ad has loaded.
			this._Interstitial.LoadAd(new AdRequest.Builder().Build());

			if (callback != null)
				callback();
		}

        public void ShowInterstitialAds(Action onComplete = null, Action onFail = null)
        {
            if (this._Interstitial.IsLoaded())
            {
                // onComplete runs before Show, when the ad is about to appear rather than after it
                // closes.
                if (onComplete != null)
                    onComplete();
                
                this._Interstitial.Show();
            }
            else
            {
                // The last request failed or is still out; a new one is asked for the next show.
                this.LoadInterstitialAds();
                if (onFail != null)
                    onFail();
            }
        }

        private void HandleOnAdLeavingApplication(object sender, EventArgs e)
        {
            Debug.Log("<>===### On Interstitial Player Clicked ###===<>");
        }

        private void HandleOnAdClosed(object sender, EventArgs e)
        {
            // The closed ad is destroyed and dropped before Initialize builds a new instance with
            // its own handlers and load request.
            if (this._Interstitial != null)
            {
                this._Interstitial.Destroy();
                this._Interstitial = null;
            }

            this.Initialize();
            Debug.Log("<>===### On Interstitial Closed ###===<>");
        }

        private void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            Debug.Log("<>===### On Interstitial Failed ###===<>: " + e.Message);
        }

        private void HandleOnAdLoaded(object sender, EventArgs e)
        {
            Debug.Log("<>===### On Interstitial Loaded successfully ###===<>");
        }
    }
}
