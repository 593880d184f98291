// Stand-in for the Java class mobi.seldatra.GoogleAds, the AdMob plugin that GoogleAdsHandler reaches
// through AndroidJavaClass. Ads load at once; a loaded interstitial calls the named object's method
// back with "loaded", and with "closed" once it has been shown.
using UnityEngine;

namespace mobi.seldatra
{
    public static class GoogleAds
    {
        public static int bannerGravity;
        static bool bannerLoaded, interstitialLoaded;
        static string callbackObject, callbackMethod;

        public static void loadBanner(string adUnitId) { bannerLoaded = true; Debug.Log("[admob] banner " + adUnitId + " loaded"); }
        public static bool canShowBanner() { return bannerLoaded; }
        public static void showBanner(bool show) { Debug.Log("[admob] banner " + (show ? "shown, gravity " + bannerGravity : "hidden")); }

        public static void loadInterstitialAd(string adUnitId, string objectName, string methodName)
        {
            interstitialLoaded = true;
            callbackObject = objectName;
            callbackMethod = methodName;
            Debug.Log("[admob] interstitial " + adUnitId + " loaded");
            CallBack("loaded");
        }

        public static bool canShowInterstitial() { return interstitialLoaded; }

        public static void showInterstitialAd()
        {
            if (!interstitialLoaded) return;
            interstitialLoaded = false;
            Debug.Log("[admob] interstitial shown");
            CallBack("closed");
        }

        static void CallBack(string result)
        {
            GameObject receiver = GameObject.Find(callbackObject ?? string.Empty);
            if (receiver != null && !string.IsNullOrEmpty(callbackMethod)) receiver.SendMessage(callbackMethod, result);
        }
    }
}
