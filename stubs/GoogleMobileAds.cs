// Stands in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Api, its old BannerView /
// InterstitialAd / RewardBasedVideoAd API) behind the game's GoogleAds wrapper. No ads: a load
// succeeds, a shown ad closes at once (a rewarded video rewards first), and each thing asked of
// it is printed through Host.Print.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class Reward : EventArgs
    {
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Host.Print("[ads] banner loaded");
        }

        public void Show()
        {
            Host.Print("[ads] banner shown");
        }

        public void Destroy()
        {
            Host.Print("[ads] banner destroyed");
        }
    }

    public class InterstitialAd
    {
        bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Host.Print("[ads] interstitial loaded");
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Destroy()
        {
            Host.Print("[ads] interstitial destroyed");
        }

        public void Show()
        {
            Host.Print("[ads] interstitial shown");
            loaded = false;
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }
    }

    public class RewardBasedVideoAd
    {
        static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();
        bool loaded;

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public static RewardBasedVideoAd Instance
        {
            get { return instance; }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Host.Print("[ads] rewarded video loaded");
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            Host.Print("[ads] rewarded video shown");
            loaded = false;
            if (OnAdRewarded != null)
            {
                OnAdRewarded(this, new Reward());
            }
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }
    }
}
