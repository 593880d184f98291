/*
 * Keeps the last awakened instance in _instance and passes both banner calls to GoogleAdsHandler's
 * static methods.
 */
using UnityEngine;

public class BannerController : MonoBehaviour
{
    public static BannerController _instance;

    private void Awake()
    {
        _instance = this;
    }

    public static bool CanShowBanner()
    {
        return GoogleAdsHandler.CanShowBanner();
    }

    public void ShowBanner()
    {
        GoogleAdsHandler.ShowBanner();
    }
}
