using AudienceNetwork;
using UnityEngine;
using UnityEngine.UI;

namespace ZenriZo.GameLogic
{
    /// <summary>
    /// Loads, displays and registers clicks for a native ad.
    /// </summary>
    [RequireComponent(typeof(CanvasRenderer))]
    [RequireComponent(typeof(RectTransform))]
    public class FBNativeAd : MonoBehaviour
    {
        [Header("Text:")]
        public Text title;
        public Text socialContext;
        public Transform panelFbNatve;
        public Image iconImage;

        [Header("Buttons:")]
        public Text callToAction;
        public Button callToActionButton;
        public GameController gameController;

        NativeAd nativeAd;

        void Awake()
        {
            Log("Native ad ready to load.");
        }

        void OnGUI()
        {
            if (nativeAd != null && nativeAd.IconImage != null)
            {
                iconImage.sprite = nativeAd.IconImage;
            }
        }

        public void OnDestroy()
        {
            if (this.nativeAd)
            {
                // Dispose the native ad when finished to free native resources.
                this.nativeAd.Dispose();
            }

            Debug.Log("NativeAdTest was destroyed!");
        }

        // Call this to start loading the ad.
        public void LoadAd(bool optimizeForCPM)
        {
            try
            {                
                if (optimizeForCPM)
                    this.nativeAd = new NativeAd("YOUR_FB_BANNER_PLACEMENT_ID_CPM");
                else
                    this.nativeAd = new NativeAd("YOUR_FB_BANNER_PLACEMENT_ID_FILL");

                // Register the native ad view with the native ad instance.
                // Whole Unity object will be clickable.
                // The call-to-action button is passed as an additional clickable area.
                this.nativeAd.RegisterGameObjectForImpression(this.gameObject, new[] { this.callToActionButton });

                // You can unsubscribe later by setting them to null.
                // You don't need to subscribe to any of the events.
                this.nativeAd.NativeAdDidLoad = delegate ()
                {
                    this.Log("waterfall -  Native ad loaded.");

                    // Use the ad as you normally would, e.g. display on screen within your visible area.
                    Debug.Log("waterfall - Loading images...");
                    this.StartCoroutine(this.nativeAd.LoadIconImage(this.nativeAd.IconImageURL));
                    this.StartCoroutine(this.nativeAd.LoadCoverImage(this.nativeAd.CoverImageURL));
                    Debug.Log("waterfall - Images loaded.");

                    this.title.text = this.nativeAd.Title;
                    this.socialContext.text = this.nativeAd.SocialContext;
                    this.callToAction.text = this.nativeAd.CallToAction;
                    
                    this.panelFbNatve.gameObject.SetActive(true);
                };
                this.nativeAd.NativeAdDidFailWithError = delegate (string error)
                {
                    this.Log("waterfall - Native ad failed to load with error: " + error);
                    this.gameController.SendMessage("FailedToLoadFBBanner");
                };
                this.nativeAd.NativeAdWillLogImpression = delegate ()
                {
                    this.Log("waterfall - Native ad logged impression.");
                };
                this.nativeAd.NativeAdDidClick = delegate ()
                {
                    this.Log("waterfall - Native ad clicked.");
                };

                // Initiate a request to load an ad.
                this.nativeAd.LoadAd();
                this.Log("waterfall - Native ad loading...");
            }
            catch (System.Exception e)
            {
                Debug.Log("waterfall - Native ad error: " + e.Message);
            }
        }

        void Log(string s)
        {
            Debug.Log(s);
        }
    }
}
