using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Client that loads ads. It reports either a failure or a loaded custom native template ad
    /// through events.
    /// </summary>
    public interface IAdLoaderClient
    {
        // Raised when the ad fails to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when a CustomNativeTemplate ad is received.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// The result of the request arrives through one of the two events above, not as a return
        /// value.
        /// </summary>
        void LoadAd(AdRequest request);
    }
}
