/*
 * Keeps the lobby HUD in step with the player. Start subscribes to five static Player events and
 * then copies the current level, experience, gems, money and extra-mark states into the widgets.
 * After that, each event updates only its own widgets, tweening numbers over 0.8 seconds. Every
 * widget is optional and is null-checked before use, so a HUD may leave any of them unassigned.
 * Button handlers open windows through WindowManager, and OnDestroy removes all five
 * subscriptions.
 */
using UnityEngine;
using System;

public class LobbyHudHandler : MonoBehaviour
{
    public UILabel labelLevel;
    public UILabel labelExpirience;
    public UILabel labelMoneyCount;
    public UILabel labelGemsCount;
	public UISlider expProgress;
    public UISprite spriteScatterState;
    public UISprite spriteWildState;
    public UISprite spriteBonusState;

    void Start()
    {
        Player.onPlayerExperienceChanged += OnPlayerExperienceChanged;
        Player.onPlayerMoneyChanged += OnPlayerMoneyChanged;
        Player.onCrystalsCountChanged += OnGemsChanged;
        Player.onExtraMarksCountChanged += OnExtraChanged;
        Player.onLevelUpdated += OnLevelChanged;

        InitValues();
    }

    private void InitValues()
    {
        if (labelLevel != null)
        {
            labelLevel.text = World.player.get_level().ToString();
        }

        if (labelExpirience != null)
        {
            labelExpirience.text = String.Format("{0:0}", World.player.get_experience());
        }
		
		if (expProgress != null)
        {
            // Fill is experience over the current level's requirement; 1200 experience at level 2
            // (2400 needed) gives 0.5.
            expProgress.sliderValue = World.player.get_experience() / GameData.experience_for_levelup(World.player.get_level());
        }

        if (labelGemsCount != null)
        {
            labelGemsCount.text = String.Format("{0:0}", World.player.get_crystals_count());
        }

        if (labelMoneyCount != null)
        {
            // Shows up to two decimals with trailing zeros dropped, so 12.5 shows as "12.5" and 12
            // as "12".
            labelMoneyCount.text = String.Format("{0:0.##}", World.player.get_monets());
        }

        if (spriteScatterState != null)
        {
            // Any positive count shows the on icon; zero or below shows the off icon.
            spriteScatterState.spriteName = (World.player.get_extra_scatter_count() > 0) ? "ico_scatt_on" : "ico_scatt_off";
        }

        if (spriteWildState != null)
        {
            spriteWildState.spriteName = (World.player.get_extra_wild_count() > 0) ? "ico_wild_on" : "ico_wild_off";
        }

        if (spriteBonusState != null)
        {
            spriteBonusState.spriteName = (World.player.get_extra_bonus_count() > 0) ? "ico_bonus_on" : "ico_bonus_off";
        }
    }

    private void OnPlayerExperienceChanged(float oldValue, float newValue)
    {
        if (labelExpirience != null)
        {
            TweenValue.BeginUILabel(labelExpirience.gameObject, labelExpirience.transform, 0.8f, oldValue, newValue, "{0:0}");
        } 
		if (expProgress != null)
		{
			// Both tween ends are scaled by the requirement of the level the player is on when the
			// event arrives.
			float maxVal = GameData.experience_for_levelup(World.player.get_level());
			
			
			float fromVal = oldValue / maxVal;
			float toVal = newValue / maxVal;
			
			TweenValue.BeginUISlider(expProgress.gameObject, expProgress.transform, 0.8f, fromVal, toVal);
		}
    }

    private void OnPlayerMoneyChanged(float oldValue, float newValue)
    {
        // Equal values start no tween, so OnEndTweenMoney is not reached for them.
        if (labelMoneyCount != null && oldValue != newValue)
        {
            TweenValue tween = TweenValue.BeginUILabel(labelMoneyCount.gameObject, labelMoneyCount.transform, 0.8f, oldValue, newValue, "{0:0}");
            tween.eventReceiver = gameObject;
            tween.callWhenFinished = "OnEndTweenMoney";
        }
    }

    /// <summary>
    /// The tween shows whole numbers only, so when it ends the label is rewritten from the player's
    /// current money with up to two decimals.
    /// </summary>
    private void OnEndTweenMoney()
    {
        if (labelMoneyCount != null)
        {
            labelMoneyCount.text = String.Format("{0:0.##}", World.player.get_monets());
        }
    }

    private void OnGemsChanged(int oldValue, int newValue)
    {
        if (labelGemsCount != null)
        {
            TweenValue.BeginUILabel(labelGemsCount.gameObject, labelGemsCount.transform, 0.8f, oldValue, newValue, "{0:0}");
        }
    }

    private void OnExtraChanged(EExtraMarkType markType, int count)
    {
        // Only the changed mark type's sprite is updated; any other type, such as mark, matches no
        // case and leaves the HUD as it is.
        switch (markType)
        {
            case EExtraMarkType.scatter:
                if (spriteScatterState != null)
                {
                    spriteScatterState.spriteName = (count > 0) ? "ico_scatt_on" : "ico_scatt_off";
                }
            break;
            case EExtraMarkType.wild:
                if (spriteWildState != null)
                {
                    spriteWildState.spriteName = (count > 0) ? "ico_wild_on" : "ico_wild_off";
                }
            break;
            case EExtraMarkType.bonus:
                if (spriteBonusState != null)
                {
                    spriteBonusState.spriteName = (count > 0) ? "ico_bonus_on" : "ico_bonus_off";
                }
            break;
        }
    }

    private void OnLevelChanged(int level)
    {
        if (labelLevel != null)
        {
            // The level argument is ignored and the player's level is read instead.
            labelLevel.text = World.player.get_level().ToString();
        }
    }

    private void on_button_buy()
    {
        // Each handler below opens one window the same way; this one opens wnd_add_found.
        WindowManager.show_window(EGameWindow.wnd_add_found);
    }

    public void on_button_gems()
    {
        WindowManager.show_window(EGameWindow.wnd_add_gems);
    }

    public void on_button_shop()
    {
        WindowManager.show_window(EGameWindow.wnd_shop);
    }

    private void on_button_settings()
    {
        WindowManager.show_window(EGameWindow.wnd_settings);
    }
	
	public void on_button_help()
	{
		WindowManager.show_window(EGameWindow.wnd_help);
	}

	public void on_button_wheel()
	{
		WindowManager.show_window(EGameWindow.wnd_wheel_fortune);
	}

    void OnDestroy()
    {
        // The events are static, so each handler is removed here to stop calls into a destroyed
        // HUD.
        Player.onPlayerExperienceChanged -= OnPlayerExperienceChanged;
        Player.onPlayerMoneyChanged -= OnPlayerMoneyChanged;
        Player.onCrystalsCountChanged -= OnGemsChanged;
        Player.onExtraMarksCountChanged -= OnExtraChanged;
        Player.onLevelUpdated -= OnLevelChanged;
    }
}
