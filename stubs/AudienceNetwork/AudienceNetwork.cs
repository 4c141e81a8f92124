/*
 * Stand-in for the Audience Network plug-in. No ad network is reached: a request for a non-empty
 * placement id fills and one for an empty id fails through the DidFailWithError delegate; with
 * AUDIENCE_NETWORK_NO_FILL=1 in the environment every request fails with "No fill". Callbacks are
 * raised at once, and what it loads and shows is printed.
 */
using System;
using System.Collections;
using UnityEngine;

namespace AudienceNetwork
{
    public enum AdSize { BANNER_HEIGHT_50 }

    /// <summary>What every ad format shares: the load rule, registering and disposing.</summary>
    public abstract class Ad
    {
        protected readonly string placementId;
        bool disposed;

        protected Ad(string placementId) => this.placementId = placementId;

        public static implicit operator bool(Ad ad) => ad != null && !ad.disposed;

        /// <summary>Reports the request and returns the error, or null when it fills.</summary>
        protected string Answer()
        {
            Console.WriteLine($"audience network: {GetType().Name} request for '{placementId}'");
            if (Environment.GetEnvironmentVariable("AUDIENCE_NETWORK_NO_FILL") == "1") return "No fill";
            return string.IsNullOrEmpty(placementId) ? "Invalid placement id: empty" : null;
        }

        public void Register(GameObject gameObject) { }

        public void Dispose()
        {
            disposed = true;
            Console.WriteLine($"audience network: {GetType().Name} '{placementId}' disposed");
        }
    }

    public class AdView : Ad
    {
        public Action AdViewDidLoad, AdViewWillLogImpression, AdViewDidClick;
        public Action<string> AdViewDidFailWithError;

        public AdView(string placementId, AdSize size) : base(placementId) { }

        public void LoadAd()
        {
            var error = Answer();
            if (error == null) AdViewDidLoad?.Invoke();
            else AdViewDidFailWithError?.Invoke(error);
        }

        public bool Show(double y)
        {
            Console.WriteLine($"audience network: banner '{placementId}' shown at {y}");
            AdViewWillLogImpression?.Invoke();
            return true;
        }
    }

    public class InterstitialAd : Ad
    {
        public Action InterstitialAdDidLoad, InterstitialAdWillLogImpression, InterstitialAdDidClick;
        public Action<string> InterstitialAdDidFailWithError;

        public InterstitialAd(string placementId) : base(placementId) { }

        public void LoadAd()
        {
            var error = Answer();
            if (error == null) InterstitialAdDidLoad?.Invoke();
            else InterstitialAdDidFailWithError?.Invoke(error);
        }

        public bool Show()
        {
            Console.WriteLine($"audience network: showing interstitial '{placementId}'");
            InterstitialAdWillLogImpression?.Invoke();
            return true;
        }
    }

    public class NativeAd : Ad
    {
        public Action NativeAdDidLoad, NativeAdWillLogImpression, NativeAdDidClick;
        public Action<string> NativeAdDidFailWithError;

        public NativeAd(string placementId) : base(placementId) { }

        public string Title => "Ad " + placementId;
        public string SocialContext => "Sponsored by " + placementId;
        public string CallToAction => "Install";
        public string IconImageURL => "ads/" + placementId + "/icon.png";
        public string CoverImageURL => "ads/" + placementId + "/cover.png";
        public Sprite IconImage { get; private set; }

        public void RegisterGameObjectForImpression(GameObject gameObject, UnityEngine.UI.Button[] extraClickableButtons) { }

        public void LoadAd()
        {
            var error = Answer();
            if (error == null) NativeAdDidLoad?.Invoke();
            else NativeAdDidFailWithError?.Invoke(error);
        }

        /// <summary>The image arrives a frame later, as a download would.</summary>
        public IEnumerator LoadIconImage(string url)
        {
            yield return null;
            IconImage = new Sprite { name = url };
            Console.WriteLine("audience network: icon loaded from " + url);
        }

        public IEnumerator LoadCoverImage(string url)
        {
            yield return null;
            Console.WriteLine("audience network: cover loaded from " + url);
        }
    }
}

namespace AudienceNetwork.Utility
{
    public static class AdUtility
    {
        /// <summary>Pixels to density-independent units; the stand-in's screen has a density of 1.</summary>
        public static double convert(double deviceSize) => deviceSize;
    }
}
