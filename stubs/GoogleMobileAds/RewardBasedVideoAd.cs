// Stand-in for the ads plug-in: a loaded video is ready at once; shown, it rewards, then closes.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
    }

    public class RewardBasedVideoAd
    {
        private static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();

        public static RewardBasedVideoAd Instance
        {
            get { return instance; }
        }

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        private bool isLoaded;

        private RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Debug.Log("RewardBasedVideoAd " + adUnitId + ": LoadAd");
            isLoaded = true;
        }

        public bool IsLoaded()
        {
            return isLoaded;
        }

        /// <summary>
        /// Here OnAdRewarded and then OnAdClosed fire inside Show itself; the plug-in raises them
        /// later, as the user watches and then closes the video.
        /// </summary>
        public void Show()
        {
            Debug.Log("RewardBasedVideoAd: Show");
            if(!isLoaded) return;

            isLoaded = false;
            if(OnAdRewarded != null) OnAdRewarded(this, new Reward());
            if(OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }
}
