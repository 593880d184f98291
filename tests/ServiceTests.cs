/*
 * Checks the services around the game: music and sound settings and how they persist, the ad
 * choice every twenty spins, the AdMob calls, the lines the native tracker writes to standard
 * output, and how sound effects live and loop. Results are read from the log, from PlayerPrefs,
 * and from the SoundManager object and its audio sources.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ServiceTests
{
    /// <summary>
    /// In these tests source 0 plays the background music and source 1 the long effects.
    /// </summary>
    static AudioSource[] SoundManagerSources() { return GameObject.Find("SoundManager").GetComponents<AudioSource>(); }

    [Fact]
    public void SettingsStartFromTheSavedOnesAndSwitchMusicAndSound()
    {
        Game.Start();
        Game.Click("btn_settings");
        Assert.True(Game.Get<UICheckbox>("music").isChecked);
        // Unchecking music stores 0 and stops the music source; checking it again restarts the
        // intro, which logs a second intro line.
        Game.Click("music");
        Assert.Equal(0, PlayerPrefs.GetInt("ENABLE_MUSIC"));
        Assert.False(SoundManagerSources()[0].isPlaying);
        Game.Click("music");
        Assert.True(SoundManagerSources()[0].isPlaying);
        Assert.Equal(2, Game.Count("[sound] intro (loop)"));

        // With sound off, PlayFX creates no effect object.
        Game.Click("sound");
        SoundManager.PlayFX("cash");
        Assert.Null(GameObject.Find("cash"));

        // Start(false) keeps PlayerPrefs, so the settings window shows the saved state: music on,
        // sound off.
        Game.Start(false);
        Game.Click("btn_settings");
        Assert.True(Game.Get<UICheckbox>("music").isChecked);
        Assert.False(Game.Get<UICheckbox>("sound").isChecked);
    }

    [Fact]
    public void EveryTwentySpinsAnAdSourceIsPickedAndAdMobWorksThroughThePlugin()
    {
        Game.Start();
        // Start already logged one interstitial; only the twentieth AddSpin adds another.
        for (int i = 0; i < 19; i++) SpinCounter.AddSpin();
        Assert.Equal(1, Game.Count("[applovin] interstitial shown"));
        SpinCounter.AddSpin();
        Assert.Equal(2, Game.Count("[applovin] interstitial shown"));

        // A promo file in PromoController's folder makes the next twentieth spin open the promo
        // window instead of an interstitial; the file is deleted right after the spins.
        string promo = Path.Combine(PromoController.FullPath, "promo" + PromoController.Extension);
        File.WriteAllText(promo, "");
        for (int i = 0; i < 20; i++) SpinCounter.AddSpin();
        File.Delete(promo);
        Assert.True(Game.Shown("wnd_promo"));
        Assert.Equal(2, Game.Count("[applovin] interstitial shown"));

        GoogleAdsHandler.ShowInterstitial();
        Assert.Contains("[admob] interstitial interstitial-ad-unit loaded", Game.Log);
        Assert.Equal(1, Game.Count("[admob] interstitial shown"));

        // The first ShowBanner shows nothing but makes CanShowBanner true; only the second call
        // shows the banner.
        Assert.False(BannerController.CanShowBanner());
        BannerController._instance.ShowBanner();
        Assert.Equal(0, Game.Count("[admob] banner shown"));
        Assert.True(BannerController.CanShowBanner());
        BannerController._instance.ShowBanner();
        Assert.Contains("[admob] banner shown, gravity 81", Game.Log);
        GoogleAdsHandler.HideBanner();
        Assert.Contains("[admob] banner hidden", Game.Log);
    }

    [Fact]
    public void TheNativeTrackerMeasuresTheSessionLevelUpsAndPurchases()
    {
        // The tracker writes to the process's standard output, not to Unity's log, so NativeOutput
        // captures its lines; Start emits the setup calls in this order.
        string start = Game.NativeOutput(() => Game.Start());
        Assert.Contains("[mat] initNativeCode(advertiser-id, conversion-key)\n[mat] setPackageName(com.example.slots)\n[mat] setDebugMode(false)\n" +
            "[mat] setSiteId(site-id)\n[mat] measureSession()\n[mat] measureAction(login)", start);

        // 450 experience from level 1 is exactly one level up, reported as level 2.
        string level = Game.NativeOutput(() => World.player.update_experience(450));
        Assert.Contains("[mat] setEventLevel(2)\n[mat] measureAction(level_achieved)", level);

        // Start resets PayForTests to false; switched on here, the purchase goes through and is
        // reported with its item and revenue.
        OnePF.OpenIAB.PayForTests(true);
        string purchase = Game.NativeOutput(() => OpenIABSlots.purchaseProduct("coins_medium"));
        Assert.Contains("[mat] setPayingUser(true)\n[mat] measureActionWithEventItems(purchase, 1 items, refId '', revenue 2.99 USD, state 0, receipt (null), signature (null))\n" +
            "[mat]   item coins_medium x1 at 2.99, revenue 2.99", purchase);
    }

    [Fact]
    public void EffectsPlayOnTheirOwnObjectsForTheirLengthAndLongEffectsLoop()
    {
        Game.Start();
        // The cash effect object is still there after 0.9 s and gone by 1.1 s.
        SoundManager.PlayFX("cash");
        Assert.True(GameObject.Find("cash").GetComponent<AudioSource>().isPlaying);
        Engine.Run(0.9f);
        Assert.NotNull(GameObject.Find("cash"));
        Engine.Run(0.2f);
        Assert.Null(GameObject.Find("cash"));

        // Played with false and 3, win is gone between 0.4 and 0.6 s and, unlike cash, is not kept
        // in fx_cache.
        SoundManager.PlayFX("win", false, 3f);
        Engine.Run(0.4f);
        Assert.NotNull(GameObject.Find("win"));
        Engine.Run(0.2f);
        Assert.Null(GameObject.Find("win"));
        Dictionary<string, AudioClip> cache = (Dictionary<string, AudioClip>)Game.Field(GameObject.Find("SoundManager").GetComponent<SoundManager>(), "fx_cache");
        Assert.Equal(new[] { "cash" }, cache.Keys);

        // A long effect still plays after 5 s until StopLongFX.
        SoundManager.PlayLongFX("reels_spin");
        Engine.Run(5);
        Assert.True(SoundManagerSources()[1].isPlaying);
        SoundManager.StopLongFX();
        Assert.False(SoundManagerSources()[1].isPlaying);

        // StopFX removes the effect object within one frame.
        SoundManager.PlayFX("wheel_fortune_spin");
        SoundManager.StopFX("wheel_fortune_spin");
        Engine.Step(1 / 30f);
        Assert.Null(GameObject.Find("wheel_fortune_spin"));

        // Asking for the track already playing only sets the volume to 0.3; no new intro line is
        // logged.
        SoundManager.PlayBgMusic("intro", 0.3f);
        Assert.Equal(0.3f, SoundManagerSources()[0].volume);
        Assert.Equal(1, Game.Count("[sound] intro"));
    }
}
