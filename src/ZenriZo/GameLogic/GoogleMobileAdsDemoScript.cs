using System;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using UnityEngine;

namespace ZenriZo.GameLogic
{
    public class GoogleMobileAdsDemoScript : MonoBehaviour
    {
        public GameObject LevelsManager;

        private BannerView bannerView;
        private InterstitialAd interstitial;
        private NativeExpressAdView nativeExpressAdView;

        private float deltaTime = 0.0f;
        private static string outputMessage = string.Empty;
        private string openScene = string.Empty;

        public static string OutputMessage
        {
            set { outputMessage = value; }
        }

        public void Start()
        {
        }

        public void Update()
        {
            deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        }

        bool IsAdult()
        {
            int birthYear = PlayerPrefs.GetInt("UserBirthYearKey");
            if (birthYear > 0)
            {
                var curr = DateTime.Now;

                return ((curr.Year - birthYear) > 18) ? true : false;
            }
            else
            {
                return false;
            }
        }

        // Returns an ad request with custom ad targeting.
        private AdRequest CreateAdRequest()
        {
            if (IsAdult())
            {
                return new AdRequest.Builder()
                    .AddTestDevice(AdRequest.TestDeviceSimulator)
                    .AddTestDevice("0E08C7CF311F8EA9BC84BE7BCEA442CE")  //240
                    .AddTestDevice("988674453650513039") //EMU 770*875
                    .AddTestDevice("3244273D220ECA18")  //S3 720*1280
                    .AddTestDevice("CB5A299R0V") //LGK10 -- 540*842
                    .AddTestDevice("CB5A299R0VD6503") //LGK10 -
                    .AddTestDevice("3DFC84B58045804E")  //Samsung_Galaxy_Grand_Duos - 480*752
                    .AddKeyword("game")
                    .TagForChildDirectedTreatment(false)
                    .Build();
            }
            else
            {
                return new AdRequest.Builder()
                    .AddTestDevice(AdRequest.TestDeviceSimulator)
                    .AddTestDevice("0E08C7CF311F8EA9BC84BE7BCEA442CE")  //240
                    .AddTestDevice("988674453650513039") //EMU 770*875
                    .AddTestDevice("3244273D220ECA18")  //S3 720*1280
                    .AddTestDevice("CB5A299R0V") //LGK10 -- 540*842
                    .AddTestDevice("CB5A299R0VD6503") //LGK10 -
                    .AddTestDevice("3DFC84B58045804E")  //Samsung_Galaxy_Grand_Duos - 480*752
                    .AddKeyword("game")
                    .TagForChildDirectedTreatment(true)
                    .AddExtra("is_designed_for_families", "true")
                    .Build();
            }
        }

        // the function to destroy the banner view
        public void DestroyBanner()
        {
            this.bannerView.Destroy();
        }

        // function to display the banner view
        public void RequestBanner()
        {
            string adUnitId = "YOUR_DEMO_ADMOB_BANNER_AD_UNIT_ID";

            // Create a smart banner at the bottom of the screen.
            this.bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);

            // Called when an ad request has successfully loaded.
            this.bannerView.OnAdLoaded += this.HandleAdLoaded;
            // Called when an ad request failed to load.
            this.bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
            // Called when an ad is clicked.
            this.bannerView.OnAdOpening += this.HandleAdOpened;
            // Called when the user returned from the app after an ad click.
            this.bannerView.OnAdClosed += this.HandleAdClosed;
            // Called when the ad click caused the user to leave the application.
            this.bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;

            // Load the banner with the request.
            this.bannerView.LoadAd(this.CreateAdRequest());
        }

        // Request an interstitial ad.
        public void RequestInterstitial()
        {
            string adUnitId = "YOUR_DEMO_ADMOB_INTERSTITIAL_AD_UNIT_ID";

            // Create an interstitial.
            this.interstitial = new InterstitialAd(adUnitId);

            // Called when an ad request has successfully loaded.
            this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
            // Called when an ad request failed to load.
            this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
            // Called when an ad is shown.
            this.interstitial.OnAdOpening += this.HandleInterstitialOpened;
            // Called when the ad is closed.
            this.interstitial.OnAdClosed += this.HandleInterstitialClosed;
            // Called when the ad click caused the user to leave the application.
            this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

            // Load the interstitial with the request.
            this.interstitial.LoadAd(this.CreateAdRequest());
        }

        // Request a NativeExpress ad.
        private void RequestNativeExpressAdView()
        {
            string adUnitId = string.Empty;

            // Create a 320x150 native express ad at the top of the screen.
            this.nativeExpressAdView = new NativeExpressAdView(adUnitId, new AdSize(320, 150), AdPosition.Top);

            // Called when an ad request has successfully loaded.
            this.nativeExpressAdView.OnAdLoaded += this.HandleNativeExpressAdLoaded;
            // Called when an ad request failed to load.
            this.nativeExpressAdView.OnAdFailedToLoad += this.HandleNativeExpresseAdFailedToLoad;
            // Called when an ad is clicked.
            this.nativeExpressAdView.OnAdOpening += this.HandleNativeExpressAdOpened;
            // Called when the user returned from the app after an ad click.
            this.nativeExpressAdView.OnAdClosed += this.HandleNativeExpressAdClosed;
            // Called when the ad click caused the user to leave the application.
            this.nativeExpressAdView.OnAdLeavingApplication += this.HandleNativeExpressAdLeftApplication;

            // Load the banner with the request.
            this.nativeExpressAdView.LoadAd(this.CreateAdRequest());
        }

        // Request a rewarded video ad.
        public void RequestRewardBasedVideo(RewardBasedVideoAd rewardBasedVideo)
        {
            string adUnitId = "YOUR_DEMO_ADMOB_REWARDED_AD_UNIT_ID";
            rewardBasedVideo.LoadAd(this.CreateAdRequest(), adUnitId);

            if (LevelsManager == null)
                LevelsManager = GameObject.FindGameObjectWithTag("_Manager");
        }

        // Show the interstitial ad.
        public void ShowInterstitial(string sceneToOpen)
        {
            openScene = sceneToOpen;

            if (this.interstitial != null && this.interstitial.IsLoaded())
            {
                this.interstitial.Show();
            }
            else
            {
                SceneManager.LoadScene(openScene);
                print("Interstitial is not ready yet");
            }
        }

        // Show the Rewarded Video ad.
        public void ShowRewardBasedVideo(RewardBasedVideoAd rewardBasedVideo)
        {
            if (rewardBasedVideo.IsLoaded())
            {
                rewardBasedVideo.Show();
            }
            else
            {
                Debug.Log("Reward based video ad is not ready yet");
            }
        }


        #region Banner callback handlers

        public void HandleAdLoaded(object sender, EventArgs args)
        {
            print("HandleAdLoaded event received");
        }

        public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            print("HandleFailedToReceiveAd event received with message: " + args.Message);
        }

        public void HandleAdOpened(object sender, EventArgs args)
        {
            print("HandleAdOpened event received");
        }

        public void HandleAdClosed(object sender, EventArgs args)
        {
            print("HandleAdClosed event received");
        }

        public void HandleAdLeftApplication(object sender, EventArgs args)
        {
            print("HandleAdLeftApplication event received");
        }

        #endregion

        #region Interstitial callback handlers

        public void HandleInterstitialLoaded(object sender, EventArgs args)
        {
            print("HandleInterstitialLoaded event received");
    }

        public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
        }

        public void HandleInterstitialOpened(object sender, EventArgs args)
        {
            print("HandleInterstitialOpened event received");
        }

        public void HandleInterstitialClosed(object sender, EventArgs args)
        {
            print("HandleInterstitialClosed event received");

            if (openScene != string.Empty)
                SceneManager.LoadScene(openScene);
        }

        public void HandleInterstitialLeftApplication(object sender, EventArgs args)
        {
            print("HandleInterstitialLeftApplication event received");
        }

        #endregion

        #region NativeExpress ad callback handlers

        public void HandleNativeExpressAdLoaded(object sender, EventArgs args)
        {
            print("HandleNativeExpressAdAdLoaded event received");
        }

        public void HandleNativeExpresseAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            print("HandleNativeExpressAdFailedToReceiveAd event received with message: " + args.Message);
        }

        public void HandleNativeExpressAdOpened(object sender, EventArgs args)
        {
            print("HandleNativeExpressAdAdOpened event received");
        }

        public void HandleNativeExpressAdClosed(object sender, EventArgs args)
        {
            print("HandleNativeExpressAdAdClosed event received");
        }

        public void HandleNativeExpressAdLeftApplication(object sender, EventArgs args)
        {
            print("HandleNativeExpressAdAdLeftApplication event received");
        }

        #endregion
    }
}
