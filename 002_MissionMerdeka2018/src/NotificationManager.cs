/*
 * Schedules and cancels local notifications through the SimpleAndroidNotifications plugin.
 * Notification texts are read once from an XML list in Resources into a lookup by id. The
 * scheduling overloads chain into each other: the id is resolved to its info, a preferred time of
 * day replaces the fire date's clock time, the date becomes a delay from now, and the last
 * overload builds the plugin parameters with sound, vibration and light on. If the list fails to
 * load, the lookup stays null and scheduling by id does nothing.
 */
using System;
using System.Collections.Generic;
using Assets.SimpleAndroidNotifications;
using UnityEngine;

public static class NotificationManager
{
    const string NotificationInfoListInResources = "Notification/NotificationInfoList";

    static List<NotificationInfo> notificationInfoList;
    static Dictionary<NotificationId, NotificationInfo> notificationInfoLookup;

    /// <summary>
    /// The static constructor runs before the first member is used, so the lookup is always built
    /// before any scheduling call.
    /// </summary>
    static NotificationManager()
    {
        Initialize();
    }

    static void Initialize()
    {
        notificationInfoList = DataSerializer.DeserializeXmlInResources<List<NotificationInfo>>(NotificationInfoListInResources);
        if (notificationInfoList != null)
        {
            notificationInfoLookup = new Dictionary<NotificationId, NotificationInfo>();
            foreach (NotificationInfo notificationInfo in notificationInfoList)
            {
                // If two entries share an id, the later one replaces the earlier one.
                notificationInfoLookup[notificationInfo.id] = notificationInfo;
            }
        }
    }

    public static void ScheduleLocalNotification(NotificationId id, DateTime fireDate, bool cancelExisting)
    {
        NotificationInfo info = null;
        if (notificationInfoLookup != null)
        {
            notificationInfoLookup.TryGetValue(id, out info);
        }
            
        if (info != null)
        {
            ScheduleLocalNotification(info, fireDate);
        }
    }

    public static void ScheduleLocalNotification(NotificationInfo info, DateTime fireDate)
    {
        DateTime startDate = fireDate;
        if (info.hasPreferredTime)
        {
            // Only the date part of fireDate is kept. For example, a fire date at 14:30 with
            // preferredTime 09:00:00 schedules for 09:00:00 on that same day.
            startDate = new DateTime(fireDate.Year, fireDate.Month, fireDate.Day, info.preferredTime.Hour, info.preferredTime.Minute, info.preferredTime.Second);
        }

        ScheduleLocalNotification(startDate, (int)info.id, info.title, info.message);
    }

    public static void ScheduleLocalNotification(NotificationInfo info, TimeSpan delay)
    {
        ScheduleLocalNotification(delay, (int)info.id, info.title, info.message);
    }

    public static void ScheduleLocalNotification(DateTime fireDate, int id, string title, string message)
    {
        // DateTime.Now is already local time, so the result is the remaining time from now until
        // fireDate.
        ScheduleLocalNotification(fireDate - DateTime.Now.ToLocalTime(), id, title, message);
    }

    public static void ScheduleLocalNotification(TimeSpan delay, int id, string title, string message)
    {
        // The notification id is passed as the plugin Id, so CancelLocalNotification with the same
        // id targets this notification.
        Assets.SimpleAndroidNotifications.NotificationManager.SendCustom(new NotificationParams
        {
            Id = id,
            Delay = delay,
            Title = title,
            Message = message,
            Ticker = message,
            Sound = true,
            Vibrate = true,
            Light = true,
            SmallIcon = NotificationIcon.Message,
            SmallIconColor = Color.white,
            LargeIcon = "app_icon"
        });
    }

    public static void CancelLocalNotification(NotificationId id)
    {
        // It uses the same int cast as scheduling, so the two ids match.
        CancelLocalNotification((int)id);
    }

    public static void CancelLocalNotification(int id)
    {
        Assets.SimpleAndroidNotifications.NotificationManager.Cancel(id);
    }

    public static void CancelAllLocalNotifications()
    {
        Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
    }
}
