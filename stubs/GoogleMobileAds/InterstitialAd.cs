// Stand-in for the AdMob interstitial ads service: an ad loads at once and showing it shows
// nothing.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;
        private bool destroyed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public event EventHandler<EventArgs> OnAdLoaded;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // The stand-in shows nothing, so nothing is ever closed or clicked; the game still
        // subscribes to these.
#pragma warning disable 0067
        public event EventHandler<EventArgs> OnAdClosed;

        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore 0067

        /// <summary>Loads at once and raises OnAdLoaded (OnAdFailedToLoad once destroyed).</summary>
        public void LoadAd(AdRequest request)
        {
            if (destroyed)
            {
                EventHandler<AdFailedToLoadEventArgs> failed = OnAdFailedToLoad;
                if (failed != null)
                {
                    failed(this, new AdFailedToLoadEventArgs { Message = "ad was destroyed" });
                }
                return;
            }
            loaded = true;
            EventHandler<EventArgs> handler = OnAdLoaded;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public bool IsLoaded()
        {
            return loaded && !destroyed;
        }

        /// <summary>Shows nothing and prints a line. An ad serves one showing, so it is no longer loaded.</summary>
        public void Show()
        {
            Debug.Log("admob: interstitial " + adUnitId + (IsLoaded() ? " shown" : " not loaded, not shown"));
            loaded = false;
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
        }
    }
}
