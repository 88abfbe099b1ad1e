/*
 * Wraps the Google Mobile Ads SDK behind static calls for three ad kinds. The first static call
 * creates one hidden Ads object, which initializes the SDK and wires handlers onto the shared
 * reward video object once. Banner and interstitial objects are rebuilt on each request: the
 * previous one is destroyed and fresh handlers are attached. Interstitial and reward video must be
 * requested and finish loading before ShowAds can return true. After either is closed,
 * OnAdsFinished listeners are told and the next ad is requested at once, so the following show can
 * find one ready.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class Ads
{
    public enum AdsType
    {
        banner = 0,
        interstitial,
        rewardVideo,
    }

    /// <summary>
    /// Signature for OnAdsFinished. argType and argAmount are filled only by the reward event.
    /// Close events use the defaults null and 0, so a listener can tell a granted reward from a
    /// plain close of the same video.
    /// </summary>
    public delegate void AdsFinished(AdsType _type, string argType = null, double argAmount = 0);

    /// <summary>
    /// Every raise site checks this for null first, so having no listener is allowed.
    /// </summary>
    public static AdsFinished OnAdsFinished;

    private static Ads _instance;
    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;

    /// <summary>
    /// Starts loading an ad of the given type without showing it. A later ShowAds for interstitial
    /// or reward video succeeds only after that load completes.
    /// </summary>
    public static void RequestAds(AdsType type)
    {
        switch (type)
        {
            case AdsType.banner:
                {
                    Instance.RequestBanner();
                    break;
                }
            case AdsType.interstitial:
                {
                    Instance.RequestInterstitial();
                    break;
                }
            case AdsType.rewardVideo:
                {
                    Instance.RequestRewardVideo();
                    break;
                }
        }
    }

    /// <summary>
    /// Returns whether something was shown. For banner it calls RequestBanner, which builds and
    /// loads a new top banner and always returns true. For the other two it shows only an ad
    /// already loaded, and returns false otherwise.
    /// </summary>
    public static bool ShowAds(AdsType type)
    {
        switch (type)
        {
            case AdsType.banner:
                {
                    return Instance.RequestBanner();
                }
            case AdsType.interstitial:
                {
                    return Instance.ShowInterstitial();
                }
            case AdsType.rewardVideo:
                {
                    return Instance.ShowRewardVideo();
                }
            default:
                {
                    return false;
                }
        }
    }

    /// <summary>
    /// Destroys and clears the banner or interstitial if present. Reward video is left untouched;
    /// its object is the shared instance whose handlers were bound in init.
    /// </summary>
    public static void DestoryAds(AdsType type)
    {
        switch (type)
        {
            case AdsType.banner:
                {
                    if (Instance.bannerView != null)
                    {
                        Instance.bannerView.Destroy();
                        Instance.bannerView = null;
                    }
                    break;
                }
            case AdsType.interstitial:
                {
                    if (Instance.interstitial != null)
                    {
                        Instance.interstitial.Destroy();
                        Instance.interstitial = null;
                    }
                    break;
                }
            case AdsType.rewardVideo:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// For banner this reports only that a banner object exists, not that its ad finished loading.
    /// The other two ask the SDK whether a loaded ad is ready.
    /// </summary>
    public static bool IsLoad(AdsType type)
    {
        switch (type)
        {
            case AdsType.banner:
                {
                    return Instance.bannerView != null;
                }
            case AdsType.interstitial:
                {
                    return Instance.interstitial != null && Instance.interstitial.IsLoaded();
                }
            case AdsType.rewardVideo:
                {
                    return Instance.rewardBasedVideo != null && Instance.rewardBasedVideo.IsLoaded();
                }

            default:
                {
                    return false;
                }
        }
    }

    /// <summary>
    /// Lazily creates the single instance and runs init once, on first use by any static method.
    /// </summary>
    private static Ads Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Ads();

                _instance.init();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Reward video handlers are attached here, not per request, because the same object is reused
    /// for every load; adding them per request would stack duplicate calls.
    /// </summary>
    private void init()
    {
        string appId = "YOUR_ADMOB_APP_ID";

        MobileAds.SetiOSAppPauseOnBackground(true);

        MobileAds.Initialize(appId);

        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;
    }

    AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
                .Build();
    }

    /// <summary>
    /// Destroys any existing banner so at most one banner object is kept, then subscribes handlers
    /// to the new one and starts its load.
    /// </summary>
    private bool RequestBanner()
    {
        string adId = "YOUR_BANNER_AD_UNIT_ID";

        if (this.bannerView != null)
        {
            this.bannerView.Destroy();
        }

        this.bannerView = new BannerView(adId, AdSize.Banner, AdPosition.Top);

        this.bannerView.OnAdLoaded += this.HandleAdLoaded;
        this.bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
        this.bannerView.OnAdOpening += this.HandleAdOpened;
        this.bannerView.OnAdClosed += this.HandleAdClosed;
        this.bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;

        AdRequest request = this.CreateAdRequest();

        this.bannerView.LoadAd(request);

        return true;
    }

    /// <summary>
    /// Same replace-then-load pattern as the banner. It is used both by RequestAds and after an
    /// interstitial closes.
    /// </summary>
    private void RequestInterstitial()
    {
        string adId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        if (this.interstitial != null)
        {
            this.interstitial.Destroy();
        }

        this.interstitial = new InterstitialAd(adId);

        this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
        this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
        this.interstitial.OnAdOpening += this.HandleInterstitialOpened;
        this.interstitial.OnAdClosed += this.HandleInterstitialClosed;
        this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

        AdRequest request = this.CreateAdRequest();

        this.interstitial.LoadAd(request);
    }

    /// <summary>
    /// A null or still-loading interstitial gives false.
    /// </summary>
    private bool ShowInterstitial()
    {
        if (this.interstitial != null && this.interstitial.IsLoaded())
        {
            this.interstitial.Show();

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Reloads into the shared reward video object; no new object or handlers are created.
    /// </summary>
    private void RequestRewardVideo()
    {
        string adId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

        AdRequest request = this.CreateAdRequest();

        this.rewardBasedVideo.LoadAd(request, adId);
    }

    private bool ShowRewardVideo()
    {
        if (this.rewardBasedVideo != null && this.rewardBasedVideo.IsLoaded())
        {
            this.rewardBasedVideo.Show();
            return true;
        }
        else
        {
            return false;
        }
    }

    #region Banner callback handlers

    private void HandleAdLoaded(object sender, EventArgs args)
    {
    }

    private void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    private void HandleAdOpened(object sender, EventArgs args)
    {
    }

    private void HandleAdClosed(object sender, EventArgs args)
    {
        if (OnAdsFinished != null)
        {
            OnAdsFinished(AdsType.banner);
        }
    }

    private void HandleAdLeftApplication(object sender, EventArgs args)
    {
    }

    #endregion

    #region Interstitial callback handlers

    private void HandleInterstitialLoaded(object sender, EventArgs args)
    {
    }

    private void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    private void HandleInterstitialOpened(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Notifies listeners, then requests a replacement, which destroys this closed interstitial and
    /// builds a new one.
    /// </summary>
    private void HandleInterstitialClosed(object sender, EventArgs args)
    {
        if (OnAdsFinished != null)
        {
            OnAdsFinished(AdsType.interstitial);
        }

        this.RequestInterstitial();
    }

    private void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
    }


    #endregion

    #region RewardBasedVideo callback handlers

    private void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
    }

    private void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    private void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
    }

    private void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// The close event carries no reward data, so listeners get the defaults. A new reward video
    /// load starts right after.
    /// </summary>
    private void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        if (OnAdsFinished != null)
        {
            OnAdsFinished(AdsType.rewardVideo);
        }

        this.RequestRewardVideo();
    }

    /// <summary>
    /// Passes the reward's type and amount through. For one watched video, listeners can get this
    /// call and then the close call.
    /// </summary>
    private void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        if (OnAdsFinished != null)
        {
            OnAdsFinished(AdsType.rewardVideo, args.Type, args.Amount);
        }
    }

    private void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }

    #endregion
}
