// Stand-in for the ads plug-in: arguments of a loaded custom native ad, which never loads here.
using System;

namespace GoogleMobileAds.Api
{
    public class CustomNativeEventArgs : EventArgs
    {
    }
}
