/*
 * Keeps the offset between a server timestamp and local UTC; for example, a server 5 seconds ahead
 * gives +5 s, which GetCurrentTime adds to DateTime.UtcNow.
 */
using System;

public class TimeManager : Singleton<TimeManager>
{
    private TimeSpan timeDelta;

    public void NormalizeTimeFromServerTime(DateTime time)
    {
        timeDelta = time.Subtract(DateTime.UtcNow);
    }

    public TimeSpan GetServerTimeDelta()
    {
        return timeDelta;
    }

    public DateTime GetCurrentTime()
    {
        return DateTime.UtcNow + timeDelta;
    }

    public static string ParseTimeToString(DateTime time)
    {
        return time.ToString("yyyy-MM-dd HH:mm:ss.fff");
    }
}
