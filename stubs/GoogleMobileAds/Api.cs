/*
 * Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api). No ad network is reached: a
 * request for a non-empty ad unit id fills, one for an empty id fails (with GOOGLE_ADS_NO_FILL=1 in
 * the environment every request fails with "No fill"), and the scripts' handlers are raised at once. Each request it answers is printed; Show prints the ad, which the player
 * closes at once.
 */
using System;
using System.Collections.Generic;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => new MobileAdsClient().Initialize(appId);
    }

    /// <summary>The platform client behind MobileAds: here it only reports the start.</summary>
    public class MobileAdsClient : IMobileAdsClient
    {
        public void Initialize(string appId) => Console.WriteLine("google ads: initialized for " + appId);

        public void SetApplicationVolume(float volume) { }

        public void SetApplicationMuted(bool muted) { }
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";
        public readonly List<string> Keywords = new List<string>();
        public readonly Dictionary<string, string> Extras = new Dictionary<string, string>();
        public bool? TagForChildDirectedTreatment;

        public class Builder
        {
            readonly AdRequest request = new AdRequest();

            /// <summary>No device is tested against: there is no ad network here.</summary>
            public Builder AddTestDevice(string deviceId) => this;

            public Builder AddKeyword(string keyword) { request.Keywords.Add(keyword); return this; }

            public Builder TagForChildDirectedTreatment(bool tag) { request.TagForChildDirectedTreatment = tag; return this; }

            public Builder AddExtra(string key, string value) { request.Extras[key] = value; return this; }

            public AdRequest Build() => request;
        }
    }

    public class AdSize
    {
        public AdSize(int width, int height) { }

        public static readonly AdSize SmartBanner = new AdSize(0, 0);
    }

    public enum AdPosition { Top, Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    /// <summary>What every ad format shares: the load rule, the events and showing.</summary>
    public abstract class Ad
    {
        protected string adUnitId;
        bool loaded;

        protected Ad(string adUnitId) => this.adUnitId = adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
#pragma warning disable CS0067 // the scripts subscribe to it; no player leaves the application here
        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

        protected void Answer(AdRequest request)
        {
            Console.WriteLine($"google ads: {GetType().Name} request for '{adUnitId}', keywords [{string.Join(", ", request.Keywords)}], " +
                $"child-directed {request.TagForChildDirectedTreatment}, extras [{string.Join(", ", request.Extras)}]");
            bool noFill = Environment.GetEnvironmentVariable("GOOGLE_ADS_NO_FILL") == "1";
            loaded = !noFill && !string.IsNullOrEmpty(adUnitId);
            if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = noFill ? "No fill" : "Invalid ad unit id: empty" });
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine($"google ads: showing {GetType().Name} '{adUnitId}'");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() => Console.WriteLine($"google ads: {GetType().Name} '{adUnitId}' destroyed");
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base(adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            Answer(request);
            if (IsLoaded()) Console.WriteLine($"google ads: banner '{adUnitId}' shown");
        }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) : base(adUnitId) { }

        public void LoadAd(AdRequest request) => Answer(request);
    }

    public class NativeExpressAdView : Ad
    {
        public NativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position) : base(adUnitId) { }

        public void LoadAd(AdRequest request) => Answer(request);
    }

    public class RewardBasedVideoAd : Ad
    {
        RewardBasedVideoAd() : base(string.Empty) { }

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            Answer(request);
        }
    }
}
