/*
 * Defines NativeAdType, whose only value is CustomTemplate.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate
    }
}
