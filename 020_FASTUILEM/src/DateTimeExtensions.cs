using System;

namespace FAST.UI.LEM
{
    /// <summary>
    /// ToValidTimestamp, which the LEM module calls on the runtime's time (FastDateTime.UtcNow) before it hands it to
    /// the alarm server, is in no part of the tree; written from its callers: the time as UTC, cut to the whole
    /// milliseconds the runtime's alarm storage keeps.
    /// </summary>
    public static class DateTimeExtensions
    {
        public static DateTime ToValidTimestamp(this DateTime timestamp)
        {
            var utc = timestamp.Kind == DateTimeKind.Local ? timestamp.ToUniversalTime() : DateTime.SpecifyKind(timestamp, DateTimeKind.Utc);
            return new DateTime(utc.Ticks - utc.Ticks % TimeSpan.TicksPerMillisecond, DateTimeKind.Utc);
        }
    }
}
