using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class GoogleAds : PersistentSingleton<GoogleAds>
{
    public string bannerId;
    public string interstitialId;
    public string videoId;

    BannerView bannerView;
    InterstitialAd interstitial;
    RewardBasedVideoAd rewardBasedVideo;
    Action onRewarded;

    public void ShowBanner()
    {
        if (DataManager.IsRemoveAd)
        {
            return;
        }
        if (bannerView == null)
        {
            bannerView = new BannerView(bannerId, AdSize.Banner, AdPosition.Bottom);
            bannerView.LoadAd(new AdRequest.Builder().Build());
        }
        bannerView.Show();
    }

    public void DestroyBanner()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
            bannerView = null;
        }
    }

    public void RequestInterstitialAds()
    {
        interstitial = new InterstitialAd(interstitialId);
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowInterstitialAds()
    {
        if (DataManager.IsRemoveAd || DataManager.ShowAd == 0 || Time.unscaledTime - Context.timeAd < DataManager.TimeAd || interstitial == null || !interstitial.IsLoaded())
        {
            return;
        }
        Context.isShowAd = true;
        Context.timeAd = Time.unscaledTime;
        interstitial.Show();
    }

    void HandleInterstitialClosed(object sender, EventArgs args)
    {
        Context.isShowAd = false;
        interstitial.Destroy();
        RequestInterstitialAds();
    }

    public void RequestRewardBasedVideo()
    {
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), videoId);
    }

    public bool isVideoRewardReady()
    {
        return rewardBasedVideo != null && rewardBasedVideo.IsLoaded();
    }

    // The video ad is one for the whole app: listen to it only while it shows.
    public void ShowRewardBasedVideo(Action onRewarded)
    {
        this.onRewarded = onRewarded;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        Context.isShowAd = true;
        rewardBasedVideo.Show();
    }

    void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        DataManager.NumberVideoAd++;
        onRewarded();
    }

    void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
        Context.isShowAd = false;
        RequestRewardBasedVideo();
    }
}
