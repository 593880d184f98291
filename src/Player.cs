/*
 * Keeps no state of its own: every getter reads PlayerPrefs afresh with a default, and every
 * setter saves at once. Most updates read the old value, save the new one, then invoke a static
 * event with old and new values; extra marks pass the type and new count instead.
 * update_experience may cross several levels in one call and pays each through update_monets, so
 * money listeners fire once per level gained. The events are static, so all Player objects share
 * them.
 */
using System;
using UnityEngine;

/// <summary>
/// The player's state, saved in PlayerPrefs: level (from 1), experience within the level, coins,
/// gems, extra marks, the wheel's purchase bonus, boost, free spins and plays. Each change raises
/// the event that names it.
/// </summary>
public class Player
{
    // PlayerPrefs keys of the ad settings that SpinCounter reads.
    public const string AD_EVERY_SPIN = "AD_EVERY_SPIN";
    public const string AD_SPIN_FREQ_OTHER = "AD_SPIN_FREQ_OTHER";
    public const string AD_SPIN_FREQ_APPLOV = "AD_SPIN_FREQ_APPLOV";
    public const string AD_SPIN_FREQ_ADMOB = "AD_SPIN_FREQ_ADMOB";

    /// <summary>
    /// Each event is null until something subscribes, and every raiser checks for null first.
    /// </summary>
    public static Action<float, float> onPlayerExperienceChanged;
    public static Action<float, float> onPlayerMoneyChanged;
    public static Action<int, int> onCrystalsCountChanged;
    public static Action<EExtraMarkType, int> onExtraMarksCountChanged;
    public static Action<int> onLevelUpdated;
    public static Action onBoostChanged;
    public static Action<string> onPurchase;

    public int get_level() { return PlayerPrefs.GetInt("level", 1); }
    public float get_experience() { return PlayerPrefs.GetFloat("experience", 0); }
    /// <summary>
    /// A new player starts at level 1 with 1000 coins and 10 gems, from these defaults.
    /// </summary>
    public float get_monets() { return PlayerPrefs.GetFloat("monets", 1000); }
    public int get_crystals_count() { return PlayerPrefs.GetInt("crystals", 10); }
    public int get_extra_scatter_count() { return get_extra_count(EExtraMarkType.scatter); }
    public int get_extra_wild_count() { return get_extra_count(EExtraMarkType.wild); }
    public int get_extra_bonus_count() { return get_extra_count(EExtraMarkType.bonus); }
    public int get_wheel_purchase_bonus() { return PlayerPrefs.GetInt("wheel_purchase_bonus", 0); }
    public int get_boost_counter() { return PlayerPrefs.GetInt("boost_counter", 0); }
    public int get_free_spins_count() { return PlayerPrefs.GetInt("free_spins", 0); }
    public int play_times() { return PlayerPrefs.GetInt("play_times", 0); }
    public int get_bonus_coins() { return GameData.museum_bonus(); }

    public void update_monets(float delta)
    {
        float old_value = get_monets();
        save_float("monets", old_value + delta);
        // The delta may be negative: a spin passes minus its cost. Nothing stops the total from
        // going below zero.
        if (onPlayerMoneyChanged != null) onPlayerMoneyChanged(old_value, old_value + delta);
    }

    public void update_crystals_count(int delta)
    {
        int old_value = get_crystals_count();
        save_int("crystals", old_value + delta);
        if (onCrystalsCountChanged != null) onCrystalsCountChanged(old_value, old_value + delta);
    }

    public void update_extra_scatter_count(int delta) { update_extra_count(EExtraMarkType.scatter, delta); }
    public void update_extra_wild_count(int delta) { update_extra_count(EExtraMarkType.wild, delta); }
    public void update_extra_bonus_count(int delta) { update_extra_count(EExtraMarkType.bonus, delta); }

    /// <summary>
    /// Unlike the other setters, this one and update_play_times raise no event.
    /// </summary>
    public void set_wheel_purchase_bonus(int percent) { save_int("wheel_purchase_bonus", percent); }

    public void set_boost_counter(int counter)
    {
        save_int("boost_counter", counter);
        if (onBoostChanged != null) onBoostChanged();
    }

    public void update_play_times() { save_int("play_times", play_times() + 1); }

    /// <summary>
    /// Experience past GameData.experience_for_levelup moves to the next level, which pays
    /// GameData.revard_for_levelup for the level reached.
    /// </summary>
    public void update_experience(float delta)
    {
        float old_value = get_experience();
        float experience = old_value + delta;
        int level = get_level();
        // The threshold is asked again for each level. For example, with 90 stored, a delta of 30
        // and a threshold of 100 at level 1, the player reaches level 2 with 20 left over.
        while (experience >= GameData.experience_for_levelup(level))
        {
            experience -= GameData.experience_for_levelup(level);
            level++;
            save_int("level", level);
            // The reward is for the level just reached, because level has already been increased.
            update_monets(GameData.revard_for_levelup(level));
            if (onLevelUpdated != null) onLevelUpdated(level);
        }
        save_float("experience", experience);
        // Listeners get the old value and what remains after any level-ups, so the new value can
        // be lower than the old.
        if (onPlayerExperienceChanged != null) onPlayerExperienceChanged(old_value, experience);
    }

    /// <summary>
    /// The key is "extra_" plus the enum name, such as extra_scatter.
    /// </summary>
    private int get_extra_count(EExtraMarkType type) { return PlayerPrefs.GetInt("extra_" + type, 0); }

    private void update_extra_count(EExtraMarkType type, int delta)
    {
        int count = get_extra_count(type) + delta;
        save_int("extra_" + type, count);
        // The count is not clamped, and listeners receive the new count rather than the delta.
        if (onExtraMarksCountChanged != null) onExtraMarksCountChanged(type, count);
    }

    private void save_int(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        // Saving after every single set writes each change to storage straight away.
        PlayerPrefs.Save();
    }

    private void save_float(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        PlayerPrefs.Save();
    }
}
