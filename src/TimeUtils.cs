/*
 * Converts between Unix seconds and DateTime, both counted from the Unix epoch in UTC.
 */
using System;

public static class TimeUtils {
    private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static DateTime FromUnixTime(long unixTime) {
        return epoch.AddSeconds(unixTime);
    }

    /// <summary>
    /// Converts to UTC first, treating an Unspecified kind as local time, then floors. 1.9 seconds
    /// after the epoch gives 1, and 0.5 seconds before it gives -1.
    /// </summary>
    public static double ToUnixTimeStamp(DateTime date) {
        TimeSpan elapsedTime = date.ToUniversalTime() - epoch;
        return Math.Floor(elapsedTime.TotalSeconds);
    }
}
