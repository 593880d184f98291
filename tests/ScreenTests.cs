/*
 * Drives the built scene through the Game helpers to check screens and windows. The tests cover
 * what the lobby shows on a fresh start, how lobby buttons open windows and how those windows
 * close, and what the back key does in the lobby and on the slots screen. They also cover how
 * ScreenManager loads a screen, keeps it or refuses to replace it. Every test calls Game.Start
 * first, so each begins from a freshly built lobby.
 */
using UnityEngine;
using Xunit;

public class ScreenTests
{
    [Fact]
    public void StartShowsTheLobbyWithThePlayersFigures()
    {
        Game.Start();
        Assert.True(Game.Shown("UI Root/Anchor/lobby"));
        // A fresh install starts at level 1 with 1000 coins and 10 gems, and Start itself shows
        // one interstitial and logs one screen load; the other tests count from these.
        Assert.Equal("1", Game.Text("lobby/level"));
        Assert.Equal("0", Game.Text("lobby/experience"));
        Assert.Equal(0f, Game.Get<UISlider>("lobby/experience_bar").sliderValue);
        Assert.Equal("1000", Game.Text("lobby/money"));
        Assert.Equal("10", Game.Text("lobby/gems"));
        Assert.Equal("ico_scatt_off", Game.Get<UISprite>("scatter_state").spriteName);
        Assert.Equal("ico_wild_off", Game.Get<UISprite>("wild_state").spriteName);
        Assert.Equal("ico_bonus_off", Game.Get<UISprite>("bonus_state").spriteName);
        Assert.Contains("[sound] intro (loop), volume 1", Game.Log);
        Assert.Equal(1, Game.Count("[applovin] interstitial shown"));
        Assert.Equal(1, Game.Count("[analytics] screen loaded"));
        Assert.False(Transition.isActive());
    }

    [Fact]
    public void LobbyButtonsOpenTheirWindowsWhichCloseByButtonAndBackKey()
    {
        Game.Start();
        // Paired by index: button i opens window i.
        string[] buttons = { "buy", "gems", "shop", "settings", "help", "wheel" };
        EGameWindow[] windows = { EGameWindow.wnd_add_found, EGameWindow.wnd_add_gems, EGameWindow.wnd_shop, EGameWindow.wnd_settings, EGameWindow.wnd_help, EGameWindow.wnd_wheel_fortune };
        for (int i = 0; i < buttons.Length; i++)
        {
            Game.Click("lobby/btn_" + buttons[i]);
            Assert.True(Game.Shown(windows[i].ToString()));
            Game.Click(windows[i] + "/btn_close");
            Assert.False(Game.Shown(windows[i].ToString()));

            Game.Click("lobby/btn_" + buttons[i]);
            // Each window also closes with the back key, and WindowManager's list is empty
            // afterwards.
            Game.Back();
            Assert.False(Game.Shown(windows[i].ToString()));
            Assert.Equal(0, WindowManager.count_window_in_list());
        }
        Assert.True(Game.Shown("lobby"));
    }

    [Fact]
    public void BackInTheLobbyShowsABannerOrAnInterstitialThenQuits()
    {
        Game.Start();
        // The first back key in the lobby shows a second interstitial and stays; the second
        // schedules a notification and requests quit.
        Game.Back();
        Assert.Equal(2, Game.Count("[applovin] interstitial shown"));
        Assert.False(Application.quitRequested);
        Game.Back();
        Assert.True(NotificationUtils.scheduled);
        Assert.True(Application.quitRequested);

        Game.Start();
        // With a banner loaded, the back key shows the banner instead; the interstitial count
        // stays at the one from Start and no quit is requested.
        GoogleAdsHandler.LoadBanner();
        Game.Back();
        Assert.Contains("[admob] banner shown, gravity 81", Game.Log);
        Assert.Equal(1, Game.Count("[applovin] interstitial shown"));
        Assert.False(Application.quitRequested);
    }

    [Fact]
    public void PlayShowsTheSlotsOnceWithThePresentAndBackLeavesAutoModeFirst()
    {
        Game.Start();
        // Engine.Click is called directly so that no frame runs before the transition is checked
        // as active; 0.2 s later it has ended.
        Assert.True(Engine.Click("btn_play"));
        Assert.True(Transition.isActive());
        Engine.Run(0.2f);
        Assert.False(Transition.isActive());
        Assert.True(Game.Shown("Anchor/slots"));
        Assert.False(Game.Shown("lobby"));
        Assert.Equal(2, Game.Count("[analytics] screen loaded"));
        Assert.Contains("[sound] slot_theme (loop), volume 0.6", Game.Log);
        Assert.True(Game.Shown("wnd_extra_marks_present"));
        // The first play's present grants 100 wild and 100 bonus extras.
        Assert.Equal(100, World.player.get_extra_wild_count());
        Assert.Equal(100, World.player.get_extra_bonus_count());
        Game.Click("wnd_extra_marks_present/btn_ok");

        UISlotController.instance.SetAutoSpinMode(true);
        // With auto spin on, the back key only turns it off and the slots stay. An immediate
        // second Back also keeps them, and only after 3 more seconds does Back lead to the lobby.
        Game.Back();
        Assert.False(UIAutoSpinButton.AutoMode);
        Assert.True(Game.Shown("slots"));
        Game.Back();
        Assert.True(Game.Shown("slots"));
        Engine.Run(3);
        Game.Back();
        Engine.Run(0.2f);
        Assert.True(Game.Shown("lobby"));

        // With free spins stored, the free spins theme plays, and the wild count is now 99.
        PlayerPrefs.SetInt("free_spins", 2);
        Game.Play();
        Assert.Contains("[sound] freespins (loop), volume 0.6", Game.Log);
        Assert.Equal(100, World.player.get_extra_wild_count() + 1);
    }

    /// <summary>
    /// Reports the slots type and always refuses to close.
    /// </summary>
    class LockedScreen : ScreenBase
    {
        public override EScreen GetScreenType() { return EScreen.slots; }
        public override bool CanCloseScreen() { return false; }
    }

    [Fact]
    public void ScreensLoadOnceRefuseToCloseUnderConfirmAndTheBackKeyGoesToWindowsFirst()
    {
        Game.Start();
        GameObject lobby = ScreenManager.get_current_screen_object();
        // Loading the screen type already showing keeps the same object.
        ScreenManager.load_screen(EScreen.lobby);
        Assert.Same(lobby, ScreenManager.get_current_screen_object());

        Game.Click("btn_help");
        // While a transition is active the back key is ignored. Once it ends, Back closes the help
        // window without the lobby's interstitial.
        Transition.Set(true);
        Game.Back();
        Assert.True(Game.Shown("wnd_help"));
        Transition.Set(false);
        Game.Back();
        Assert.False(Game.Shown("wnd_help"));
        Assert.Equal(1, Game.Count("[applovin] interstitial shown"));

        // current_screen is swapped by reflection for a LockedScreen on the lobby object. With the
        // second argument true its refusal keeps the lobby object; the plain call replaces it
        // anyway.
        Game.Set(Game.Get<ScreenManager>("UI Root"), "current_screen", lobby.AddComponent<LockedScreen>());
        ScreenManager.load_screen(EScreen.lobby, true);
        Assert.Same(lobby, ScreenManager.get_current_screen_object());
        ScreenManager.load_screen(EScreen.lobby);
        Assert.NotSame(lobby, ScreenManager.get_current_screen_object());
    }
}
