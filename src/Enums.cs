public enum EScreen
{
    invalid,
    lobby,
    slots
}

/// <summary>
/// The windows of the game; each is the main bundle's prefab of the same name.
/// </summary>
public enum EGameWindow
{
    wnd_add_found,
    wnd_add_gems,
    wnd_shop,
    wnd_settings,
    wnd_help,
    wnd_extra_marks_present,
    wnd_promo,
    wnd_win_wheel_fortune,
    wnd_wheel_fortune
}

/// <summary>
/// mark is a plain mark, the type of every mark without "extra" in the slot config.
/// </summary>
public enum EExtraMarkType
{
    mark,
    wild,
    scatter,
    bonus
}

public enum EResourceType
{
    texture,
    material,
    atlas,
    sound
}

/// <summary>
/// The way a reel's marks move while it spins, as the slot config's "rotation_direction" names it.
/// </summary>
public enum ERotateDirection
{
    down,
    up
}

/// <summary>
/// The curves of SlotTweenManager: the roll of a spinning reel and the pulse of a won mark.
/// </summary>
public enum ETweenType
{
    baraban_spin,
    mark_won
}

/// <summary>
/// The prizes of the wheel of fortune in the order of its sectors, 60 degrees each.
/// </summary>
public enum WheelWin
{
    scatter,
    treasury,
    bonus,
    crystals,
    wild,
    magic_box
}

public enum WheelWinExt
{
    discount = 1,
    extra_pack = 2
}
