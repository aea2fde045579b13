// Stand-in for the ads plug-in: an interstitial is ready once loaded, and closes as soon as shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdClosed;

        private readonly string adUnitId;
        private bool isLoaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("InterstitialAd " + adUnitId + ": LoadAd");
            isLoaded = true;
        }

        public bool IsLoaded()
        {
            return isLoaded;
        }

        /// <summary>
        /// Here OnAdClosed fires inside Show itself; the plug-in raises it later, when the user
        /// closes the full-screen ad.
        /// </summary>
        public void Show()
        {
            Debug.Log("InterstitialAd " + adUnitId + ": Show");
            if(!isLoaded) return;

            isLoaded = false;
            if(OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            Debug.Log("InterstitialAd " + adUnitId + ": Destroy");
            isLoaded = false;
        }
    }
}
