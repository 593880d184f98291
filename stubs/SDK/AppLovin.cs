// Stand-in for the AppLovin ads SDK: an interstitial is asked for and logged.
using UnityEngine;

public static class AppLovin
{
    public static void ShowInterstitial() { Debug.Log("[applovin] interstitial shown"); }
}
