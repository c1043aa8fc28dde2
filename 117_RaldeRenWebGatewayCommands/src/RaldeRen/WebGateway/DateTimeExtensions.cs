/*
 * Converts between DateTime and JavaScript epoch milliseconds, which count from 1970-01-01 UTC.
 */
using System;

namespace RaldeRen.WebGateway
{
    public static class DateTimeExtensions
    {
        // https://stackoverflow.com/a/670148/5112628
        private static readonly DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private const long OADateMinTimeMilliseconds = -2209161600000;

        private static readonly long DateTimeMinTimeTicks = Jan1st1970.Ticks;

        public static long ToJavaScriptSMilliseconds(this DateTime dt)
        {
            // Local and Unspecified values are first shifted to UTC, then the tick difference from
            // the epoch is divided by 10,000 ticks per millisecond. For example, 1970-01-01
            // 00:00:01 UTC gives 10,000,000 / 10,000 = 1000.
            return (dt.ToUniversalTime().Ticks - DateTimeMinTimeTicks) / TimeSpan.TicksPerMillisecond;
        }

        public static long ToJavaScriptMilliseconds(this DateTime dt, TimeSpan utcOffset)
        {
            // DateTime.MinValue is mapped to the fixed OADateMinTimeMilliseconds constant instead
            // of being computed.
            if (dt == DateTime.MinValue)
            {
                return OADateMinTimeMilliseconds;
            }

            return  (dt.ToUniversalTime().Ticks - DateTimeMinTimeTicks) / TimeSpan.TicksPerMillisecond;
        }

        public static DateTime ToDateTime(this long javaMilliseconds, bool toLocal)
        {
            var dateResult = Jan1st1970.AddMilliseconds(javaMilliseconds);

            // The epoch base is UTC, so the result is a UTC DateTime unless toLocal converts it.
            return toLocal ? dateResult.ToLocalTime() : dateResult;
        }
    }
}
