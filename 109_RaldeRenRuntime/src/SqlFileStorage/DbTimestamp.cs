/*
 * Represents a point in time as UTC ticks plus a UTC offset in tenths of an hour, and converts
 * stored values back. With schema version 2 or later, ToDateTimeOffset treats the stored ticks as
 * UTC and adds the offset. For older schemas it uses the ticks directly as local time.
 */
using System;
using RaldeRen.Runtime.Internals.Extensions;

namespace RaldeRen.Runtime.SqlFileStorage
{
    public class DbTimestamp
    {
        public DbTimestamp(DateTime dateTime) : this(dateTime.ToDateTimeOffset()) 
        { }

        public DbTimestamp(DateTimeOffset dateTime)
        {
            LocalTicks = dateTime.Ticks;
            UtcTicks = dateTime.UtcTicks;
            UtcOffset10 = GetUtcOffset10(dateTime);
        }

        [Obsolete("Nicht mehr verwenden! - ist nur noch für Abwärtskompatibilität drin (bei AlarmStateEntries)")]
        public long LocalTicks { get; }
        
        public long UtcTicks { get; }
        public int UtcOffset10 { get; }

        public static implicit operator DbTimestamp(DateTimeOffset dateTime)
        {
            return new DbTimestamp(dateTime);
        }

        public static DateTimeOffset ToDateTimeOffset(long utcTicks, int offset10, int schemaVersion)
        {
            // A stored offset10 of 55 becomes 5 hours and 5*6 = 30 minutes. A stored -55 becomes
            // -5:30, because C# division and remainder keep the sign.
            var t = new TimeSpan(offset10 / 10, offset10 % 10 * 6, 0);
            var ticks = schemaVersion < 2
                            ? utcTicks
                            : (utcTicks + t.Ticks); 
            var lTicks = ticks;
            // Results at or below DateTime.MinValue ticks collapse to DateTimeOffset.MinValue.
            return lTicks > DateTime.MinValue.Ticks 
                   ? new DateTimeOffset(ticks, t) 
                   : DateTimeOffset.MinValue;
        }

        public static int GetUtcOffset10(DateTimeOffset dateTimeOffset)
        {
            // Converts the offset to tenths of an hour. For example +5:30 gives 55, and +5:45 is
            // rounded to 58.
            return Convert.ToInt32(dateTimeOffset.Offset.TotalHours * 10);
        }
        
        public static DateTime ToDateTime(long utcTicks)
        {
            return new DateTime(utcTicks, DateTimeKind.Utc);
        }
    }
}
