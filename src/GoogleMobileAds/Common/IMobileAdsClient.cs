/*
 * Ad clients implement this to start up with an app ID and to control audio.
 */
namespace GoogleMobileAds.Common
{
    public interface IMobileAdsClient
    {
      void Initialize(string appId);

      void SetApplicationVolume(float volume);

      void SetApplicationMuted(bool muted);
    }
}
