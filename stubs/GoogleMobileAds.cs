// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api), not the plug-in itself: no ad
// service is reached. Loading marks an ad loaded; showing one shows it and closes it at once, raising
// the events in the order an ad raises them. Each load, show, close and destroy prints a line.
using System;

#pragma warning disable CS0067 // the stand-in never fails to load nor leaves the application

namespace GoogleMobileAds.Api
{
    public enum Gender { Unknown, Male, Female }

    public enum AdPosition { Top }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            /// <summary>
            /// Each builder method here ignores its argument and Build returns an empty request,
            /// unlike the plug-in, whose builder keeps the test devices, keywords, extras and
            /// gender for the request.
            /// </summary>
            public Builder AddTestDevice(string deviceId) => this;
            public Builder AddKeyword(string keyword) => this;
            public Builder AddExtra(string key, string value) => this;
            public Builder SetGender(Gender gender) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public class Reward : EventArgs
    {
        public double Amount;
    }

    public class BannerView
    {
        readonly string id;
        public BannerView(string adUnitId, AdSize size, AdPosition position) { id = adUnitId; }
        public void LoadAd(AdRequest request) => Console.WriteLine("banner loaded: " + id);
        public void Show() => Console.WriteLine("banner shown: " + id);
        public void Destroy() => Console.WriteLine("banner destroyed: " + id);
    }

    public class InterstitialAd
    {
        readonly string id;
        bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { id = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Console.WriteLine("interstitial loaded: " + id);
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("interstitial shown: " + id);
            Console.WriteLine("interstitial closed: " + id);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        string id;
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdFailedToLoad, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            id = adUnitId;
            loaded = true;
            Console.WriteLine("rewarded video loaded: " + id);
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("rewarded video shown: " + id);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            // The reward amount is always 1 here, whereas the plug-in reports the amount set for
            // the ad unit.
            OnAdRewarded?.Invoke(this, new Reward { Amount = 1 });
            Console.WriteLine("rewarded video closed: " + id);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
