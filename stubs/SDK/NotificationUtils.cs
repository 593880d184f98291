// Stand-in for the phone's local notifications: one is scheduled or cancelled, and logged.
using UnityEngine;

public static class NotificationUtils
{
    public static bool scheduled;

    public static void StartNotification() { scheduled = true; Debug.Log("[notification] scheduled"); }

    public static void RemoveNotification()
    {
        if (scheduled) Debug.Log("[notification] cancelled");
        scheduled = false;
    }
}
