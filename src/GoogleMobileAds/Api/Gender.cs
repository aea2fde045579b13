/*
 * Defines the Gender values Unknown, Male and Female in GoogleMobileAds.Api.
 */
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}
