/*
 * Lobby screen. It shows an interstitial on start, and its play button loads the slots screen.
 * Back shows a banner when one is allowed. Otherwise the first press shows an interstitial and a
 * later press schedules a notification and quits.
 */
using UnityEngine;

public class ScreenLobby : ScreenBase
{
    private bool AdsShow = false;
    public override EScreen GetScreenType()
    {
        return EScreen.lobby;
    }

    public override void Start()
    {
        base.Start();
        AppLovin.ShowInterstitial();
    }

    private void on_button_play()
    {
        ScreenManager.load_screen(EScreen.slots);
    }

    /// <summary>
    /// AdsShow is set once and never reset on this object. After the first interstitial, every back
    /// press with no banner available quits the app.
    /// </summary>
    public override void OnBack()
    {
        if (BannerController.CanShowBanner())
        {
            BannerController._instance.ShowBanner();
        }
        else
        {

            if (!AdsShow)
            {
                AppLovin.ShowInterstitial();
                AdsShow = true;
            }
            else
            {
                NotificationUtils.StartNotification();
                Application.Quit();
            }
        }
    }

    public override string GetBackGroungClipName()
    {
        return "intro";
    }

    public override float GetBackGroungVolume()
    {
        return 1;
    }

}
