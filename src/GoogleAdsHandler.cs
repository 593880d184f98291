using UnityEngine;

public class GoogleAdsHandler : MonoBehaviour 
{
	private static GoogleAdsHandler instance;
	public GoogleAdsHandler() { }
	/// <summary>
	/// The banner ad unit identifier. Make sure to get your own ad unit id's
	/// for production builds!
	/// </summary>
	private static string BANNER_AD_UNIT_ID = GameConfData.Instance.m_AndroidAdMobBanner;

	/// <summary>
	/// The interstitial ad unit identifier. Make sure to get your own ad unit id's
	/// for production builds!
	/// </summary>
	private static string INTERS_AD_UNIT_ID = GameConfData.Instance.m_AndroidAdMobInter;

	/// <summary>
	/// Banner gravity. The default is Gravity.BOTTOM | Gravity.CENTER
	/// </summary>
	/// 
	private static int bannerGravity = Gravity.BOTTOM | Gravity.CENTER;
	private static bool interstitialLoaded = false;

	private void Awake(){
		instance = this;
	}

	/**
	 * Loads the banner. Call this first before attempting to show the ad.
	 */ 
	public static void LoadBanner() {
		// Static calls do nothing until Awake has set instance.
		if (instance == null) {
			return;
		}

		using (var obj = new AndroidJavaClass("mobi.seldatra.GoogleAds")) {
			obj.CallStatic("loadBanner", BANNER_AD_UNIT_ID);
		}
	}

	/**
	 * Shows the banner. If the ad isn't loaded yet, it will automatically call LoadBanner()
	 */
	public static void ShowBanner() {
		if (instance == null) {
			return;
		}

		// When not ready, only a load is started; the caller must call ShowBanner again.
		if (!CanShowBanner ()) {
			LoadBanner ();
			return;
		}
		
		using (var obj = new AndroidJavaClass("mobi.seldatra.GoogleAds")) {
			// Gravity is set before showing so the banner is placed by it.
			obj.SetStatic<int>("bannerGravity",bannerGravity);
			obj.CallStatic("showBanner", true);
		}
	}

	public static void HideBanner() {
		if (instance == null) {
			return;
		}

		using (var obj = new AndroidJavaClass("mobi.seldatra.GoogleAds")) {
			obj.CallStatic("showBanner", false);
		}
	}

	

	/**
	 * Loads the interstitial ad.
	 * @param first displays the ad after it loads if set to true
	 */
	public static void LoadInterstitialAd(bool first = true) {
		if (instance == null) {
			return;
		}

		using (var obj = new AndroidJavaClass("mobi.seldatra.GoogleAds")){
			Debug.LogWarning("LoadInterstitialAd = " + instance.name);
			// Passes this object's name and, only when first is true, the ShowInterstitialAd
			// method name; otherwise an empty method name.
			obj.CallStatic("loadInterstitialAd", INTERS_AD_UNIT_ID, instance.name, 
				first ? "ShowInterstitialAd" : string.Empty);
		}
		// Set as soon as the load is requested, not when it finishes, so a later ShowInterstitial
		// shows nothing until canShowInterstitial reports ready.
		interstitialLoaded = true;
	}

	/**
	 * Shows the interstitial ad (will only show if it's loaded and ready).
	 */
	public static void ShowInterstitial()
	{
		if (instance == null) {
			return;
		}

		if (!interstitialLoaded) {
			LoadInterstitialAd(true);
		} else {
			if (CanShowInterstitialAd ()) {
				instance.ShowInterstitialAd (string.Empty);
			}
		}
	}

	private void ShowInterstitialAd(string rezult) {
		if (instance == null) {
			return;
		}

		// "closed" loads the next ad without auto-show; any other result, including empty, shows
		// the ad.
		if (rezult == "closed") {
			LoadInterstitialAd (false);
		} else {
			using (var obj = new AndroidJavaClass("mobi.seldatra.GoogleAds")) {
				obj.CallStatic("showInterstitialAd");
			}
		}
	}


	public static bool CanShowInterstitialAd() {
		using (var obj = new AndroidJavaClass("mobi.seldatra.GoogleAds")) {
			return obj.CallStatic<bool>("canShowInterstitial");
		}
	}

	public static bool CanShowBanner() {
		using (var obj = new AndroidJavaClass("mobi.seldatra.GoogleAds")) {
			return obj.CallStatic<bool>("canShowBanner");
		}
	}
}


/// <summary>
/// Values match Android Gravity flags; BOTTOM | CENTER gives 80 | 17 = 81.
/// </summary>
public class Gravity {
	public Gravity() {}
	public static int TOP = 48;
	public static int BOTTOM = 80;
	public static int CENTER = 17;
}
