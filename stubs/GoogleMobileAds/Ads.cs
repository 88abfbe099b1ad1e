// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): ads load at once, show, reward and close, each step a line "[ads] ...". Not the real ad service.
using System;
using System.Globalization;

#pragma warning disable CS0067 // OnAdFailedToLoad and OnAdLeavingApplication never happen here.

namespace GoogleMobileAds.Api;

public static class MobileAds
{
    public static void Initialize(string appId) => Console.WriteLine("[ads] initialized " + appId);
    public static void SetiOSAppPauseOnBackground(bool pause) => Console.WriteLine("[ads] pause on background " + (pause ? "on" : "off"));
}

public sealed class AdRequest
{
    AdRequest() { }

    public sealed class Builder
    {
        public AdRequest Build() => new();
    }
}

public sealed class AdSize
{
    public static readonly AdSize Banner = new();
}

public enum AdPosition { Top }

public sealed class AdFailedToLoadEventArgs : EventArgs { }

public sealed class Reward : EventArgs
{
    public string Type { get; set; }
    public double Amount { get; set; }
}

public abstract class Ad
{
    internal string kind, adUnitId;
    internal bool loaded, destroyed;

    public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
    public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

    internal void Step(string what) => Console.WriteLine("[ads] " + kind + " " + adUnitId + " " + what);

    /// <summary>
    /// Loading finishes within this call and raises OnAdLoaded at once, unlike the Google Mobile
    /// Ads plugin, which loads over the network and raises it later.
    /// </summary>
    internal void Load()
    {
        if (destroyed) return;
        loaded = true;
        Step("loaded");
        OnAdLoaded?.Invoke(this, EventArgs.Empty);
    }

    // Showing uses the loaded ad up.
    internal void Show(Action playing)
    {
        // Opening, the rewarded playback and closing all run within this one call, unlike the
        // plugin, where OnAdClosed comes only when the user dismisses the ad.
        if (!loaded || destroyed) return;
        loaded = false;
        Step("opening");
        OnAdOpening?.Invoke(this, EventArgs.Empty);
        playing?.Invoke();
        Step("closed");
        OnAdClosed?.Invoke(this, EventArgs.Empty);
    }

    public void Destroy()
    {
        if (destroyed) return;
        destroyed = true;
        Step("destroyed");
    }
}

public sealed class BannerView : Ad
{
    public BannerView(string adUnitId, AdSize adSize, AdPosition position) { kind = "banner"; this.adUnitId = adUnitId; }
    public void LoadAd(AdRequest request) => Load();
}

public sealed class InterstitialAd : Ad
{
    public InterstitialAd(string adUnitId) { kind = "interstitial"; this.adUnitId = adUnitId; }
    public void LoadAd(AdRequest request) => Load();
    public bool IsLoaded() => loaded && !destroyed;
    public void Show() => Show(null);
}

// The service's one rewarded-video object; RewardType and RewardAmount are the ad unit's reward.
public sealed class RewardBasedVideoAd : Ad
{
    public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
    public string RewardType = "coins";
    public double RewardAmount = 10;

    public event EventHandler<EventArgs> OnAdStarted;
    public event EventHandler<Reward> OnAdRewarded;

    RewardBasedVideoAd() { kind = "rewarded video"; }

    public void LoadAd(AdRequest request, string adUnitId)
    {
        this.adUnitId = adUnitId;
        Load();
    }

    public bool IsLoaded() => loaded;

    public void Show() => Show(() =>
    {
        Step("started");
        OnAdStarted?.Invoke(this, EventArgs.Empty);
        Step(string.Format(CultureInfo.InvariantCulture, "rewarded {0} {1}", RewardType, RewardAmount));
        OnAdRewarded?.Invoke(this, new Reward { Type = RewardType, Amount = RewardAmount });
    });
}
