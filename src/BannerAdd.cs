/*
 * Creates an Audience Network banner 50 units high when the object wakes. It shows the banner once
 * it loads and logs load failures, impressions and clicks. The banner is disposed of when the
 * object is destroyed. NextScene switches to the scene named NativeAdScene.
 */
using UnityEngine;
using AudienceNetwork; // important for accessing the Audience Network plugin
using UnityEngine.SceneManagement;

public class BannerAdd : MonoBehaviour
{
		private AdView adView;

		void Awake ()
		{
			// An exception thrown while creating, registering or loading the banner is only
			// logged. Awake then finishes, and adView stays unset if the constructor itself threw.
			try {
		
			
				// create a banner ad object
				AdView aAdView = new AdView ("YOUR_PLACEMENT_ID", AdSize.BANNER_HEIGHT_50);
			adView = aAdView;

			// register the event receiver object for callbacks below.
			adView.Register (this.gameObject);

			// specify the methods that the bridge will call upon loading, failing, and logging impressions/clicks
			adView.AdViewDidLoad = delegate () {
				Debug.Log ("3waterfall facebook banner - Ad view loaded.");
				// The banner is shown only from the load callback, so nothing appears until
				// loading succeeds.
				adView.Show(100);

			};
			aAdView.AdViewDidFailWithError = delegate (string error) {
				Debug.Log ("3waterfall facebook banner - Ad view failed to load with error: " + error);
			};
			aAdView.AdViewWillLogImpression = delegate () {
				
				Debug.Log ("3waterfall facebook - Ad view logged impression.");
			};
			aAdView.AdViewDidClick = delegate () {
				Debug.Log ("3waterfall facebook banner - Ad view clicked.");
			};
				
			// initiate load of the ad
				aAdView.LoadAd ();
			} catch (System.Exception e) {
				Debug.Log ("3waterfall facebook banner" +e.Message);
			}
		}

		void OnDestroy ()
		{
			// dispose of the banner ad to free up resources
			if (adView) {
					// Only runs if Awake managed to create the banner.
					adView.Dispose ();
				}

			Debug.Log ("AdViewTest banner was destroyed!");
		}
		public void NextScene(){
		SceneManager.LoadScene("NativeAdScene");
	}
}
