using System;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// A named banner set in the scene. Its banner is made and loaded on the first Show.
/// </summary>
[System.Serializable]
public class AdmobUnit
{
    public string name;
    public string unitId;

    private BannerView banner;

    public void Show()
    {
        if(banner == null)
        {
            banner = new BannerView(unitId, AdSize.SmartBanner, AdPosition.Bottom);
            banner.LoadAd(new AdRequest.Builder().Build());
        }
        banner.Show();
    }

    public void Hide()
    {
        if(banner != null)
        {
            banner.Hide();
        }
    }
}

/// <summary>
/// Persistent singleton for the ads: bottom banners by name, one interstitial and one rewarded
/// video, each loaded again after it is shown.
/// </summary>
public class CustomAdmob : MonoBehaviour
{
    #region PUBLIC_VALUES
    public List<AdmobUnit> units = new List<AdmobUnit>();
    public string interstitialId;
    public string rewardId;
    #endregion

    #region PRIVATE_VALUES
    private static CustomAdmob instance;
    private InterstitialAd interstitial;
    private Action interstitialClosed;
    private Action<bool> rewardFinished;
    private bool isRewarded;
    #endregion

    #region Unity_Methods
    void Awake()
    {
        //Make Singleton
        if(instance == null)
        {
            instance = this;
        }
        else if(instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        if(instance != this)
        {
            return;
        }

        if(!string.IsNullOrEmpty(rewardId))
        {
            RewardBasedVideoAd.Instance.OnAdRewarded += (sender, reward) => isRewarded = true;
            RewardBasedVideoAd.Instance.OnAdClosed += (sender, args) => RewardClosed();
            RequestReward();
        }
        RequestInterstitial();
    }
    #endregion

    #region PUBLIC_METHODS
    public static CustomAdmob Instance
    {
        get
        {
            if(instance == null)
            {
                instance = FindObjectOfType<CustomAdmob>();
                if(instance == null)
                {
                    instance = new GameObject("CustomAdmob").AddComponent<CustomAdmob>();
                }
            }
            return instance;
        }
    }

    public AdmobUnit GetBannerUnit(string unitName)
    {
        for(int i = 0, count = units.Count; i < count; i++)
        {
            if(units[i] != null && units[i].name == unitName)
            {
                return units[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Height in pixels of a smart banner on this screen: 32 dp up to 400 dp of screen height,
    /// 50 dp up to 720 dp, 90 dp above. An unknown dpi counts as 160, one pixel per dp.
    /// </summary>
    public static int GetSmartBannerHeight()
    {
        float dpi = Screen.dpi > 0 ? Screen.dpi : 160f;
        float screenDp = Screen.height * 160f / dpi;
        float bannerDp = screenDp <= 400f ? 32f : (screenDp <= 720f ? 50f : 90f);
        return Mathf.RoundToInt(bannerDp * dpi / 160f);
    }

    /// <summary>
    /// Shows the interstitial and runs onClosed when it closes; without a loaded ad onClosed runs
    /// at once and another is requested.
    /// </summary>
    public void ShowInterstitial(Action onClosed)
    {
        if(interstitial != null && interstitial.IsLoaded())
        {
            interstitialClosed = onClosed;
            interstitial.Show();
            return;
        }

        RequestInterstitial();
        if(onClosed != null)
        {
            onClosed();
        }
    }

    /// <summary>
    /// Shows the rewarded video; onFinished(true) once it closes after a reward, false when it
    /// closes without one or no video is loaded.
    /// </summary>
    public void ShowReward(Action<bool> onFinished)
    {
        if(!string.IsNullOrEmpty(rewardId) && RewardBasedVideoAd.Instance.IsLoaded())
        {
            isRewarded = false;
            rewardFinished = onFinished;
            RewardBasedVideoAd.Instance.Show();
            return;
        }

        RequestReward();
        if(onFinished != null)
        {
            onFinished(false);
        }
    }
    #endregion

    #region PRIVATE_METHODS
    /// <summary>
    /// An interstitial shows only once, so each request makes a new one.
    /// </summary>
    void RequestInterstitial()
    {
        if(string.IsNullOrEmpty(interstitialId))
        {
            return;
        }

        if(interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(interstitialId);
        interstitial.OnAdClosed += (sender, args) => InterstitialClosed();
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    void InterstitialClosed()
    {
        Action onClosed = interstitialClosed;
        interstitialClosed = null;
        RequestInterstitial();

        if(onClosed != null)
        {
            onClosed();
        }
    }

    void RequestReward()
    {
        if(!string.IsNullOrEmpty(rewardId))
        {
            RewardBasedVideoAd.Instance.LoadAd(new AdRequest.Builder().Build(), rewardId);
        }
    }

    void RewardClosed()
    {
        Action<bool> onFinished = rewardFinished;
        rewardFinished = null;
        RequestReward();

        if(onFinished != null)
        {
            onFinished(isRewarded);
        }
    }
    #endregion
}
