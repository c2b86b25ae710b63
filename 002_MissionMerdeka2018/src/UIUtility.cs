using System;

public static class UIUtility
{
    /// <summary>
    /// Minutes and seconds, e.g. 90 seconds gives "01:30"; hours are added from one hour on, e.g.
    /// "1:02:03".
    /// </summary>
    public static string GetTimerString(TimeSpan time)
    {
        if (time.TotalHours >= 1)
        {
            return string.Format("{0}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
        }
        return string.Format("{0:00}:{1:00}", time.Minutes, time.Seconds);
    }

    public static string GetTimerString(float seconds)
    {
        return GetTimerString(TimeSpan.FromSeconds(seconds));
    }
}
