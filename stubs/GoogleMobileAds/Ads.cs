// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): a request loads at once, Show raises opening
// then closed (a rewarded video: opening, started, rewarded, closed), Destroy ends the ad, and each step
// writes a line "[ads] ..." to standard output. Not the real ad service.
using System;

#pragma warning disable CS0067 // OnAdFailedToLoad and OnAdLeavingApplication never happen here.

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Console.WriteLine("[ads] initialized " + appId);

        public static void SetiOSAppPauseOnBackground(bool pause) => Console.WriteLine("[ads] pause on background " + (pause ? "on" : "off"));
    }

    public sealed class AdRequest
    {
        AdRequest()
        {
        }

        public sealed class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public sealed class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Top
    }

    public sealed class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public sealed class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public sealed class BannerView
    {
        readonly string adUnitId;
        bool destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            if (destroyed) return;
            Console.WriteLine("[ads] banner " + adUnitId + " loaded");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            if (destroyed) return;
            destroyed = true;
            Console.WriteLine("[ads] banner " + adUnitId + " destroyed");
        }
    }

    public sealed class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded, destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            if (destroyed) return;
            loaded = true;
            Console.WriteLine("[ads] interstitial " + adUnitId + " loaded");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded && !destroyed;

        /// <summary>Shows the loaded ad, which is used up by it.</summary>
        public void Show()
        {
            if (!IsLoaded()) return;
            loaded = false;
            Console.WriteLine("[ads] interstitial " + adUnitId + " opening");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            Console.WriteLine("[ads] interstitial " + adUnitId + " closed");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            if (destroyed) return;
            destroyed = true;
            Console.WriteLine("[ads] interstitial " + adUnitId + " destroyed");
        }
    }

    /// <summary>The one rewarded-video object of the service.</summary>
    public sealed class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        /// <summary>The ad unit's reward, paid when a video has been watched.</summary>
        public string RewardType = "coins";
        public double RewardAmount = 10;

        string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            loaded = true;
            Console.WriteLine("[ads] rewarded video " + adUnitId + " loaded");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        /// <summary>Shows the loaded video, which is used up by it: IsLoaded is false until the next LoadAd.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[ads] rewarded video " + adUnitId + " opening");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            Console.WriteLine("[ads] rewarded video " + adUnitId + " started");
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            Console.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "[ads] rewarded video {0} rewarded {1} {2}", adUnitId, RewardType, RewardAmount));
            OnAdRewarded?.Invoke(this, new Reward { Type = RewardType, Amount = RewardAmount });
            Console.WriteLine("[ads] rewarded video " + adUnitId + " closed");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
