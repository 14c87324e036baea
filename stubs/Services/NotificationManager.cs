// Stand-in for the device's local notifications (none can be shown here): keeps the one scheduled "gift ready" notice and logs it.
using System;
using UnityEngine;

public class NotificationManager
{
    private static NotificationManager instance;

    /// <summary>
    /// When the "gift ready" notice is due; null while none is scheduled.
    /// </summary>
    public DateTime? ScheduledAt { get; private set; }

    public static NotificationManager Instance()
    {
        if (instance == null)
        {
            instance = new NotificationManager();
        }
        return instance;
    }

    /// <summary>
    /// Schedules the notice in the given seconds, replacing an earlier one.
    /// </summary>
    public void ShowNotiAvailableDailyGift(int seconds)
    {
        ScheduledAt = DateTime.Now.AddSeconds(seconds);
        Debug.Log("NotificationManager: daily gift notice scheduled at " + ScheduledAt);
    }
}
