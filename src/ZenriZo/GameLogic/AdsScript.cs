/*
 * Loads and shows banner and interstitial ads by falling back between the Facebook Audience
 * Network and Google AdMob. Start caches the age check, initialises AdMob, loads an initial
 * Facebook banner view and asks for a CPM-optimised Facebook interstitial. Each failure callback
 * calls the next request in a fixed order: Facebook CPM, then Google, then Facebook fill, where
 * the chain stops. Shared flags record whether each Facebook ad is registered and loaded, and
 * ShowInterstitial reads them to choose the ad source before sending the game controller to the
 * levels scene.
 */
using System;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using AudienceNetwork;
using UnityEngine;
using UnityEngine.UI;

namespace ZenriZo.GameLogic
{
    public class AdsScript : MonoBehaviour
    {
        /// <summary>
        /// Google banner; RequestGoogleBanner destroys the current one before making a new one, and
        /// OnDestroy destroys the last.
        /// </summary>
        private BannerView bannerView;
        /// <summary>
        /// Replaced on each RequestGoogleInterstitial call; ShowInterstitial shows it only once
        /// IsLoaded reports true.
        /// </summary>
        private GoogleMobileAds.Api.InterstitialAd googleInterstitial;
        /// <summary>
        /// Replaced on each RequestFacebookInterstitial call, after the previous object is
        /// disposed.
        /// </summary>
        private AudienceNetwork.InterstitialAd interstitialFacebookAd;

        /// <summary>
        /// Cleared whenever the Facebook interstitial is disposed, so the replacement object is
        /// registered with the game controller again.
        /// </summary>
        private bool isRegisteredInterstitialFacebookAd;
        /// <summary>
        /// Set by the Facebook interstitial load callback and cleared as soon as that ad is shown,
        /// so one load is shown at most once.
        /// </summary>
        private bool isFbInterestialLoaded;
        /// <summary>
        /// Starts true and is replaced by IsAdult in Start; CreateAdRequest reads it, so a Google
        /// request built before Start uses the adult tags.
        /// </summary>
        private bool isAdult = true;

        /// <summary>
        /// Shared by InitializeFacebookAds and RequestFacebookBanner; each banner request disposes
        /// the current view before creating its own.
        /// </summary>
        private AdView adViewFacebook;
        private bool isRegisteredAdViewFacebook;
        /// <summary>
        /// Tracks the outcome of the latest Facebook banner request: true on load, false on
        /// failure.
        /// </summary>
        private bool isLoadedAdViewFacebook;

        private static string outputMessage = string.Empty;
        /// <summary>
        /// Must be set before Start: its game object is registered with every Facebook ad, and
        /// ShowInterstitial sends it the ShowLevelsScene message.
        /// </summary>
        public GameController gameController;

        private BigEggScript eggScript;

        public static string OutputMessage
        {
            set { outputMessage = value; }
        }

        public void Start()
        {
            // The age result is cached first, so any Google request reached later through the
            // fallbacks gets the matching child-directed tags.
            isAdult = IsAdult();
            // AdMob is initialised here, before either Google fallback can create a banner or
            // interstitial.
            MobileAds.Initialize("YOUR_ADMOB_BANNER_AD_UNIT_ID");
            InitializeFacebookAds();
            // true starts the interstitial chain at the CPM placement; only a failure there
            // reaches Google.
            RequestFacebookInterstitial(true);

        }

        /// <summary>
        /// Loads an initial Facebook banner view whose failure callback starts the banner chain at
        /// the CPM placement. Any exception is caught without logging, and then this method starts
        /// no further banner request.
        /// </summary>
        private void InitializeFacebookAds()
        {
            try
            {
                Log.MyLog("waterfall facebook - initial ads loading... ");
                AudienceNetwork.AdSize size = AudienceNetwork.AdSize.BANNER_HEIGHT_50;

                // Kept in the field as well, so RequestFacebookBanner and OnDestroy can dispose
                // it.
                AudienceNetwork.AdView adView = this.adViewFacebook = new AudienceNetwork.AdView(string.Empty, size);

                adView.Register(this.gameController.gameObject);

                adView.AdViewDidLoad = delegate ()
                {
                    Log.MyLog("waterfall facebook - initial ads AdViewDidLoad ... ");
                };
                adView.AdViewDidFailWithError = delegate (string error)
                {
                    Log.MyLog("waterfall facebook - initial ads AdViewDidFailWithError ... " + error);
                    // A failed initial view hands over to the CPM banner request, which disposes
                    // this view and replaces it.
                    this.RequestFacebookBanner(true);
                };
                adView.AdViewWillLogImpression = delegate ()
                {
                    Log.MyLog("waterfall facebook - initial ads AdViewWillLogImpression... ");
                };
                adView.AdViewDidClick = delegate ()
                {
                    Log.MyLog("waterfall facebook - initial ads AdViewDidClick... ");
                };

                adView.LoadAd();
            }
            catch (System.Exception e)
            {
            }
        }
             

        public void Update()
        {

        }

        /// <summary>
        /// optimizeCPM chooses the placement and also the fallback: only the CPM attempt moves on
        /// to Google when it fails, so the fill attempt ends the chain. The callbacks capture
        /// optimizeCPM, so each one logs and branches for the request that created it.
        /// </summary>
        private void RequestFacebookInterstitial(bool optimizeCPM)
        {
            try
            {
                Debug.Log("waterfall facebook - Loading interstitial ad...counter = ");
                // A previous ad is disposed before it is replaced, and the registered flag is
                // cleared so the new object is registered below.
                if (this.interstitialFacebookAd)
                {
                    this.interstitialFacebookAd.Dispose();
                    isRegisteredInterstitialFacebookAd = false;
                }
                if (optimizeCPM)
                {
                    this.interstitialFacebookAd = new AudienceNetwork.InterstitialAd("YOUR_FB_INTERSTITIAL_PLACEMENT_ID_CPM");
                }
                else
                {
                    this.interstitialFacebookAd = new AudienceNetwork.InterstitialAd("YOUR_FB_INTERSTITIAL_PLACEMENT_ID_FILL");
                }


                if (!isRegisteredInterstitialFacebookAd)
                {
                    this.interstitialFacebookAd.Register(this.gameController.gameObject);
                    isRegisteredInterstitialFacebookAd = true;
                }

                
                // Set delegates to get notified on changes or when the user interacts with the ad.
                this.interstitialFacebookAd.InterstitialAdDidLoad = delegate ()
                {
                    if (optimizeCPM)
                    {
                        Debug.Log("waterfall facebook Interstitial optimizeCPM ad loaded.");
                    }
                    else
                    {
                        Debug.Log("waterfall facebook Interstitial optimize to Fill ad loaded.");
                    }

                    // Lets ShowInterstitial and ShowFacebookInterstitial choose this ad ahead of
                    // Google.
                    isFbInterestialLoaded = true;
                };
                this.interstitialFacebookAd.InterstitialAdDidFailWithError = delegate (string error)
                {
                    if (optimizeCPM)
                    {
                        Debug.Log("waterfall facebook Interstitial optimizeCPM ad failed to load with error: " + error);
                    }
                    else
                    {
                        Debug.Log("waterfall facebook Interstitial optimize to Fill ad failed to load with error: " + error);
                    }

                    // Facebook CPM failure goes to Google; a Google failure then calls back here
                    // with false, and that fill attempt calls nothing further when it fails.
                    if (optimizeCPM)
                        RequestGoogleInterstitial();
                };
                this.interstitialFacebookAd.InterstitialAdWillLogImpression = delegate ()
                {
                    if (optimizeCPM)
                    {
                        Debug.Log("waterfall facebook Interstitial optimizeCPM ad logged impression.");
                    }
                    else
                    {
                        Debug.Log("waterfall facebook Interstitial optimize to Fill ad logged impression.");
                    }
                };
                this.interstitialFacebookAd.InterstitialAdDidClick = delegate ()
                {
                    if (optimizeCPM)
                    {
                        Debug.Log("waterfall facebook Interstitial optimizeCPM ad clicked.");
                    }
                    else
                    {
                        Debug.Log("waterfall facebook Interstitial optimize to Fill ad clicked.");
                    }
                };

                this.interstitialFacebookAd.LoadAd();

            }
            catch (System.Exception e)
            {
                // Any exception while building, registering or loading the ad ends up here.
                Debug.Log("waterfall facebook - " + e);
                
                // The Google fallback runs whichever placement was asked for, not just the CPM
                // one.
                RequestGoogleInterstitial();
            }
            
        }
       
        /// <summary>
        /// Shows only the Facebook interstitial: there is no Google fallback and no scene change,
        /// unlike ShowInterstitial.
        /// </summary>
        public void ShowFacebookInterstitial()
        {
            if (isFbInterestialLoaded)
            {
                this.interstitialFacebookAd.Show();
                isFbInterestialLoaded = false;
            }
            else
            {
                Debug.Log("waterfall facebook - Ad not loaded. Click load to request an ad.");
            }
        }

        bool IsAdult()
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, which falls to the not-adult branch.
            int birthYear = PlayerPrefs.GetInt("UserBirthYearKey");
            if (birthYear > 0)
            {
                var curr = DateTime.Now;

                // Compares whole years with a strict greater-than: a difference of 18 gives false
                // and 19 gives true, whatever the birth month.
                return ((curr.Year - birthYear) > 18) ? true : false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Both branches add the same test devices and keyword; only the child-directed tag and,
        /// for non-adults, the is_designed_for_families extra differ. It reads the cached isAdult,
        /// so a birth year saved after Start does not change the tags.
        /// </summary>
        private AdRequest CreateAdRequest()
        {
            if (isAdult)
            {
                return new AdRequest.Builder()
                    .AddTestDevice(AdRequest.TestDeviceSimulator)
                    .AddTestDevice("TA929066FI")
                    .AddTestDevice("988674453650513039") //EMU 770*875
                    .AddTestDevice("CB5A299R0V") //LGK10 -- 540*842
                    .AddKeyword("game")
                    .TagForChildDirectedTreatment(false)
                    .Build();
            }
            else
            {
                return new AdRequest.Builder()
                    .AddTestDevice(AdRequest.TestDeviceSimulator)
                    .AddTestDevice("TA929066FI")
                    .AddTestDevice("988674453650513039") //EMU 770*875
                    .AddTestDevice("CB5A299R0V") //LGK10 -- 540*842
                    .AddKeyword("game")
                    .TagForChildDirectedTreatment(true)
                    .AddExtra("is_designed_for_families", "true")
                    .Build();
            }
        }


        /// <summary>
        /// Releases the Facebook banner view, the Google banner and the Facebook interstitial when
        /// the component is destroyed.
        /// </summary>
        void OnDestroy()
        {
            if (this.adViewFacebook)
            {
                this.adViewFacebook.Dispose();
            }

            if (this.bannerView != null)
            {
                this.bannerView.Destroy();
            }

            if (this.interstitialFacebookAd)
            {
                this.interstitialFacebookAd.Dispose();
                Debug.Log("waterfall facebook - InterstitialAdTest was destroyed!");
            }

        }


        #region FacebookAdsBannerBanner

        /// <summary>
        /// Replaces the Facebook banner view with a CPM or fill placement. Only the CPM attempt
        /// falls back to Google when it fails, and Google's failure calls back here with false, so
        /// the fill attempt ends the chain. Unlike the interstitial request, nothing here catches
        /// exceptions.
        /// </summary>
        private void RequestFacebookBanner(bool optimizeCPM)
        {
            // On the first call this disposes the view that InitializeFacebookAds created.
            if (this.adViewFacebook)
            {
                this.adViewFacebook.Dispose();
                isRegisteredAdViewFacebook = false;
            }
            if (optimizeCPM)
            {
                this.adViewFacebook = new AdView("YOUR_FB_BANNER_PLACEMENT_ID_CPM", AudienceNetwork.AdSize.BANNER_HEIGHT_50);
            }
            else
            {
                this.adViewFacebook = new AdView("YOUR_FB_BANNER_PLACEMENT_ID_FILL", AudienceNetwork.AdSize.BANNER_HEIGHT_50);
            }


            // Register the ad view for logging impressions. Optionally,
            // pass in an array of UI elements as the second parameter.
            // These UI elements will be used as clickable areas on the ad.
            if (!isRegisteredAdViewFacebook)
            {
                this.adViewFacebook.Register(this.gameController.gameObject);
                isRegisteredAdViewFacebook = true;

            }


            // Computed once per request and captured by the load callback below.
            double height = AudienceNetwork.Utility.AdUtility.convert(Screen.height);

            // You can unsubscribe later by setting them to null.
            // You don't need to subscribe to any of the events.
            this.adViewFacebook.AdViewDidLoad = delegate ()
            {
                isLoadedAdViewFacebook = true;

                if (optimizeCPM)
                {
                    Debug.Log("waterfall facebook banner loaded - optimizeCPM.");
                }
                else
                {
                    Debug.Log("waterfall facebook banner loaded - optimize to fill.");

                }

                // Subtracting the banner's 50 height from the converted screen height places the
                // banner along the bottom edge.
                adViewFacebook.Show(height - 50);

            };
            this.adViewFacebook.AdViewDidFailWithError = delegate (string error)
            {
                isLoadedAdViewFacebook = false;

                Debug.Log("waterfall facebook banner failed to load with error: " + error);

                // Only the CPM attempt falls back to Google; a failed fill banner stops the chain.
                if (optimizeCPM)
                    this.RequestGoogleBanner();

            };
            this.adViewFacebook.AdViewWillLogImpression = delegate ()
            {
                Debug.Log("waterfall facebook banner logged impression.");
            };
            this.adViewFacebook.AdViewDidClick = delegate ()
            {
                Debug.Log("waterfall facebook banner clicked.");
            };

            // Initiate a request to load an ad.
            this.adViewFacebook.LoadAd();

        }

        // FBNativeAd sends this when its ad fails to load: the banner falls back to Google.
        public void FailedToLoadFBBanner()
        {
            this.RequestGoogleBanner();
        }

        #endregion
        
        #region GoogleAds

        /// <summary>
        /// Reached from a failed Facebook CPM banner or from FailedToLoadFBBanner. The old banner
        /// is destroyed first, so there is at most one Google banner. A failed load moves on to the
        /// Facebook fill banner, while an exception is only logged and ends the chain.
        /// </summary>
        public void RequestGoogleBanner()
        {
            try
            {
                if (this.bannerView != null)
                    this.bannerView.Destroy();
                this.bannerView = new BannerView("YOUR_ADMOB_BANNER_AD_UNIT_ID", GoogleMobileAds.Api.AdSize.SmartBanner, AdPosition.Bottom);
                    Debug.Log("surprise __ created banner");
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
            catch (Exception e)
            {
                Debug.Log("surprise __" + e.Message);
            }
            
        }


        
        /// <summary>
        /// Reached when the Facebook CPM interstitial fails or throws; a failed load asks for the
        /// Facebook fill interstitial. Each call replaces the field with a new ad and new handlers.
        /// </summary>
        public void RequestGoogleInterstitial()
        {
            try
            {
                string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";


                // Initialize an InterstitialAd.
                this.googleInterstitial = new GoogleMobileAds.Api.InterstitialAd(adUnitId);
                    // Called when an ad request has successfully loaded.
                    this.googleInterstitial.OnAdLoaded += this.HandleInterstitialLoaded;
                    // Called when an ad request failed to load.
                    this.googleInterstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
                    // Called when an ad is shown.
                    this.googleInterstitial.OnAdOpening += this.HandleInterstitialOpened;
                    // Called when the ad is closed.
                    this.googleInterstitial.OnAdClosed += this.HandleInterstitialClosed;
                    // Called when the ad click caused the user to leave the application.
                    this.googleInterstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

                    // Load the interstitial with the request.
                    this.googleInterstitial.LoadAd(this.CreateAdRequest());
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
            
        }

        

        /// <summary>
        /// Prefers a loaded Facebook interstitial, then a loaded Google one, and otherwise shows
        /// nothing. ShowLevelsScene is sent straight after in every branch, without waiting for any
        /// close callback; an exception before that call skips the scene change.
        /// </summary>
        public void ShowInterstitial()
        {
            try
            {
                if (isFbInterestialLoaded)
                {
                    interstitialFacebookAd.Show();
                    isFbInterestialLoaded = false;
                }
                else
                {
                    if (this.googleInterstitial != null && this.googleInterstitial.IsLoaded())
                    {
                        this.googleInterstitial.Show();
                    }
                    else
                    {
                        Debug.Log("waterfall - Interstitial Ad not loaded.");
                    }
                }
                // Sent whether or not an ad appeared, so the levels scene opens even when neither
                // network has an ad ready.
                this.gameController.SendMessage("ShowLevelsScene");
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }
        

        #region Banner callback handlers

        public void HandleAdLoaded(object sender, EventArgs args)
        {
            Debug.Log("surprise  HandleAdLoaded event received");
        }

        public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            Debug.Log("surprise  HandleFailedToReceiveAd event received with message: " + args.Message);
            // A Google banner failure moves to the Facebook fill banner, whose own failure does
            // not return to Google.
            this.RequestFacebookBanner(false);
        }

        public void HandleAdOpened(object sender, EventArgs args)
        {
            Debug.Log("surprise   HandleAdOpened event received");
        }

        public void HandleAdClosed(object sender, EventArgs args)
        {
            Debug.Log("surprise  HandleAdClosed event received");
        }

        public void HandleAdLeftApplication(object sender, EventArgs args)
        {
            Debug.Log("surprise  HandleAdLeftApplication event received");
        }

        #endregion

        #region Interstitial callback handlers

        public void HandleInterstitialLoaded(object sender, EventArgs args)
        {
            print("waterfall HandleInterstitialLoaded event received");
        }

        public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            print("waterfall HandleInterstitialFailedToLoad event received with message: "+ args.Message);
            // A Google interstitial failure moves to the Facebook fill interstitial, whose failure
            // callback does not return to Google.
            this.RequestFacebookInterstitial(false);
        }

        public void HandleInterstitialOpened(object sender, EventArgs args)
        {
            print("waterfall HandleInterstitialOpened event received");
        }

        public void HandleInterstitialClosed(object sender, EventArgs args)
        {
            print("waterfall HandleInterstitialClosed event received");
        }

        public void HandleInterstitialLeftApplication(object sender, EventArgs args)
        {
            print("waterfall HandleInterstitialLeftApplication event received");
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
#endregion
    }
}
