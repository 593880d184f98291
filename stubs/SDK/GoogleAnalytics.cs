// Stand-in for the Google Analytics plugin: each loaded screen is reported and logged.
using UnityEngine;

public static class GoogleAnalytics
{
    public static int screensReported;

    public static void ScreenIsLoaded()
    {
        screensReported++;
        Debug.Log("[analytics] screen loaded (" + screensReported + " so far)");
    }
}
