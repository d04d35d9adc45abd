// Stand-in for the Google Mobile Ads Unity plugin (AdMob), headless: no network, every request answers "no fill", nothing ever loads.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);

        public AdSize(int width, int height) { }
    }

    public enum AdPosition
    {
        Bottom,
        Center
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            NoFill.Answer(this, OnAdFailedToLoad);
        }

        //没有广告, 显示和隐藏都无事可做
        public void Show()
        {
        }

        public void Hide()
        {
        }

        public void Destroy()
        {
        }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            NoFill.Answer(this, OnAdFailedToLoad);
        }

        public bool IsLoaded()
        {
            return false;
        }

        public void Show()
        {
        }

        public void Destroy()
        {
        }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            NoFill.Answer(this, OnAdFailedToLoad);
        }

        public bool IsLoaded()
        {
            return false;
        }

        public void Show()
        {
        }
    }
}

namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    /// <summary>
    /// 没有网络: 每个广告请求都回答"无广告"
    /// </summary>
    public class NoFill
    {
        /// <summary>
        /// The failure event is raised synchronously inside LoadAd, before it returns, while the
        /// real plugin reports load results later, once the request has been answered.
        /// </summary>
        public static void Answer(object ad, EventHandler<AdFailedToLoadEventArgs> onAdFailedToLoad)
        {
            if (onAdFailedToLoad != null)
            {
                onAdFailedToLoad(ad, new AdFailedToLoadEventArgs());
            }
        }
    }
}
