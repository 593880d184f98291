/*
 * Slot machine screen. The music depends on free spins. Start does the base steps itself, then
 * updates the play counter; on the first play it grants 100 extra wild and bonus marks and shows a
 * present window. Back first leaves auto-spin mode, and otherwise returns to the lobby only while
 * the reels are idle.
 */
using UnityEngine;

public class ScreenSlots : ScreenBase
{
    public override string GetBackGroungClipName()
    {
        // Any remaining free spins switch the music to "freespins".
        return World.player.get_free_spins_count() == 0 ? "slot_theme" : "freespins";
    }

    public override float GetBackGroungVolume()
    {
        return 0.6f;
    }

    public override EScreen GetScreenType()
    {
        return EScreen.slots;
    }

    public override void Init(object init_params)
    {
    }

    /// <summary>
    /// These repeat ScreenBase.Start rather than calling it, so changes to the base Start do not
    /// reach this screen.
    /// </summary>
    public override void Start()
    {
        SoundManager.PlayBackgroundMusic();
        ScreenManager.ScreenIsLoaded(GetScreenType());

        World.player.update_play_times();

        // The grant runs only when play_times() reports exactly 1 after the update.
        if (World.player.play_times() == 1)
        {
            //adding wild and bonus count 1st-time
            World.player.update_extra_wild_count(100);
            World.player.update_extra_bonus_count(100);
            WindowManager.show_window(EGameWindow.wnd_extra_marks_present, null, null);
        }
    }

    /// <summary>
    /// Loads the prefab, parents it under this screen at a fixed local position, and resets the
    /// scale to one after parenting.
    /// </summary>
    void ShowFirstPayButton()
    {
        GameObject prefab = Resources.Load("prefabs/first_pay_button") as GameObject;
        GameObject first_pay_button = GameObject.Instantiate(prefab) as GameObject;
        first_pay_button.transform.parent = transform;
        first_pay_button.transform.localPosition = new Vector3(-574f, 254f, -2f);
        first_pay_button.transform.localScale = Vector3.one;
    }

    private void on_button_lobby()
    {
        ScreenManager.load_screen(EScreen.lobby, null, true);
    }

    /// <summary>
    /// One back press while auto-spinning only turns auto mode off. Back while a spin is playing
    /// does nothing, and back while idle leaves for the lobby.
    /// </summary>
    public override void OnBack()
    {
        if (UIAutoSpinButton.AutoMode)
        {
            UISlotController.instance.SetAutoSpinMode(false);
        }
        else if (!UISlotController.isPlaying)
        {
            on_button_lobby();
        }
    }
}
