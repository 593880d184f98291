/// <summary>
/// The change between screens: on while a screen loads, off once ScreenManager reports it loaded.
/// </summary>
public class Transition
{
    private static bool active;

    static Transition()
    {
        ScreenManager.OnScreenIsLoaded += OnScreenIsLoaded;
    }

    public static void Set(bool on)
    {
        active = on;
    }

    public static bool isActive()
    {
        return active;
    }

    private static void OnScreenIsLoaded(EScreen screen)
    {
        Set(false);
    }
}
