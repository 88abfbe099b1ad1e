/*
 * xUnit tests that run the Ads and analytics services inside the battle scene and check both the
 * values they return and the text captured by BattleScene.Capture. Ads are expected to show only
 * after being requested, to report each finish through Ads.OnAdsFinished, and to load again once
 * closed.
 */
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit runs tests in the same collection one at a time, so the shared static Ads state is not
/// touched by two tests at once.
/// </summary>
[Collection("Battle scene")]
public class ServiceTests
{
    [Fact]
    public void InterstitialAndRewardedVideoShowOnlyOnceLoadedAndReportTheirEnd()
    {
        var finished = new List<string>();
        // An empty argType leaves two spaces, e.g. "interstitial  0".
        Ads.OnAdsFinished = (type, argType, amount) => finished.Add(type + " " + argType + " " + amount);
        RewardBasedVideoAd.Instance.RewardType = "gems";
        RewardBasedVideoAd.Instance.RewardAmount = 3;
        string output = BattleScene.Capture(() =>
        {
            // Before any request, showing is expected to fail for both types.
            Assert.False(Ads.ShowAds(Ads.AdsType.interstitial));
            Assert.False(Ads.ShowAds(Ads.AdsType.rewardVideo));
            Ads.RequestAds(Ads.AdsType.interstitial);
            Ads.RequestAds(Ads.AdsType.rewardVideo);
            Assert.True(Ads.IsLoad(Ads.AdsType.interstitial));
            Assert.True(Ads.ShowAds(Ads.AdsType.interstitial));
            Assert.True(Ads.ShowAds(Ads.AdsType.rewardVideo));
        });
        // The rewarded video is expected to report twice: first the reward "gems 3", then its
        // close with an empty type and 0.
        Assert.Equal(new[] { "interstitial  0", "rewardVideo gems 3", "rewardVideo  0" }, finished);
        // Each closed ad is requested again at once.
        Assert.True(Ads.IsLoad(Ads.AdsType.interstitial));
        Assert.True(Ads.IsLoad(Ads.AdsType.rewardVideo));
        Assert.Contains("[ads] rewarded video YOUR_REWARDED_VIDEO_AD_UNIT_ID rewarded gems 3", output);
    }

    [Fact]
    public void ADestroyedBannerIsNoLongerLoadedAndIsNotDestroyedAgain()
    {
        Ads.ShowAds(Ads.AdsType.banner);
        Ads.DestoryAds(Ads.AdsType.banner);
        Assert.False(Ads.IsLoad(Ads.AdsType.banner));
        // Showing again after the banner is destroyed must not log a second destroy.
        Assert.DoesNotContain("destroyed", BattleScene.Capture(() => Ads.ShowAds(Ads.AdsType.banner)));
    }

    [Fact]
    public void TheAnalyticsDemoEnablesCollectionAndLogsItsButtonsEvents()
    {
        string output = BattleScene.Capture(() =>
        {
            var demo = new GameObject("Analytics").AddComponent<FirebaseAnalyticsDemo>();
            BattleScene.Step();
            BattleScene.Step();
            Host.PressGUIButton("Log Level Up");
            BattleScene.Step();
            demo.AnalyticsScore();
            GameObject.Destroy(demo.gameObject);
            BattleScene.Step();
        });
        Assert.Contains("Enabling data collection.", output);
        Assert.Contains("[analytics] collection enabled", output);
        Assert.Contains("[analytics] event level_up level=5 character=mrspoon hit_accuracy=3.14", output);
        Assert.Contains("[analytics] event post_score score=42", output);
    }
}
