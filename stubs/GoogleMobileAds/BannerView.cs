// Stand-in for the ads plug-in: a banner that logs each call and draws nothing.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// In this stub the constructor, LoadAd, Show and Hide only log; the plug-in's banner requests
    /// an ad and draws it on screen.
    /// </summary>
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize("SmartBanner");

        private readonly string name;

        private AdSize(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public enum AdPosition
    {
        Bottom
    }

    public class BannerView
    {
        private readonly string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            Debug.Log("BannerView " + adUnitId + ": " + adSize + " at " + position);
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("BannerView " + adUnitId + ": LoadAd");
        }

        public void Show()
        {
            Debug.Log("BannerView " + adUnitId + ": Show");
        }

        public void Hide()
        {
            Debug.Log("BannerView " + adUnitId + ": Hide");
        }
    }
}
