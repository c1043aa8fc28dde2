/*
 * Supplies the current local and UTC time, and converts UTC values to local time using a per-year
 * cache of daylight-saving transitions. On Windows, Now reads the wall clock through a native call
 * and falls back to converting DateTime.UtcNow if that call fails. On Unix, Now converts
 * DateTime.UtcNow. FastToLocalTime asks OffsetCache for an offset. OffsetCache builds each year's
 * transition instants once from the local zone's adjustment rules and then answers each lookup by
 * comparing ticks. Values near the end of daylight time are handed to DateTime.ToLocalTime.
 * SetSystemTime writes the local clock through a second native call.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;

namespace RaldeRen.Runtime
{
    public static class FastDateTime
    {
        public static class Win32Api
        {
            /// <summary>
            /// Eight 16-bit fields in native order; the sequential layout means the field order
            /// must not change.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            internal struct SYSTEMTIME
            {
                [MarshalAs(UnmanagedType.U2)]
                internal short Year;
                [MarshalAs(UnmanagedType.U2)]
                internal short Month;
                [MarshalAs(UnmanagedType.U2)]
                internal short DayOfWeek;
                [MarshalAs(UnmanagedType.U2)]
                internal short Day;
                [MarshalAs(UnmanagedType.U2)]
                internal short Hour;
                [MarshalAs(UnmanagedType.U2)]
                internal short Minute;
                [MarshalAs(UnmanagedType.U2)]
                internal short Second;
                [MarshalAs(UnmanagedType.U2)]
                internal short Milliseconds;
            }

            private const string ApiDll = "kernel32.dll";

            [DllImport(ApiDll, EntryPoint = "GetLocalTime", SetLastError = false)]
            private static extern void GetLocalTime(out SYSTEMTIME lpSystemTime);

            [DllImport(ApiDll, EntryPoint = "SetLocalTime")]
            internal static extern bool SetLocalTime(ref SYSTEMTIME lpSystemTime);

            /// <summary>
            /// Precision is whole milliseconds, the finest field the struct carries, and the result
            /// has Kind Local.
            /// </summary>
            internal static DateTime GetLocalTime()
            {
                GetLocalTime(out var retval);
                return new DateTime(retval.Year, retval.Month, retval.Day, retval.Hour, retval.Minute, retval.Second,
                    retval.Milliseconds, DateTimeKind.Local);
            }
        }

        /// <summary>
        /// Copies the value's fields as they stand and sets the local wall clock whatever the
        /// DateTime's Kind, so a UTC value of 12:00 sets local time to 12:00. On Unix it returns
        /// false without trying; otherwise it returns the native result, and any exception from the
        /// call becomes false.
        /// </summary>
        public static bool SetSystemTime(DateTime timeNew)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                return false;
            }

            try
            {
                Win32Api.SYSTEMTIME systimeNew = default;

                systimeNew.Year = (short)timeNew.Year;
                systimeNew.Month = (short)timeNew.Month;
                systimeNew.Day = (short)timeNew.Day;
                systimeNew.Hour = (short)timeNew.Hour;
                systimeNew.Minute = (short)timeNew.Minute;
                systimeNew.Second = (short)timeNew.Second;
                systimeNew.Milliseconds = (short)timeNew.Millisecond;

                return Win32Api.SetLocalTime(ref systimeNew);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Do NOT use. Please use <see cref="DateTimeNowAsUtc"/> instead.
        /// </summary>
        [System.Obsolete("Use DateTimeNowAsUtc", false)]
        public static bool UseUtcTimestamps { get => DateTimeNowAsUtc; set => DateTimeNowAsUtc = value; }

        /// <summary>
        /// When true, <see cref="Now"/> returns DateTime.UtcNow. Default is false.
        /// </summary>
        public static bool DateTimeNowAsUtc { get; set; }

        /// <summary>
        /// The result's Kind depends on the path: Utc when DateTimeNowAsUtc is set, Local
        /// otherwise.
        /// </summary>
        public static DateTime Now
        {
            get
            {
                if (DateTimeNowAsUtc)
                {
                    return DateTime.UtcNow;
                }

                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    return DateTime.UtcNow.FastToLocalTime();
                }

                // Any failure of the native call, such as the library not loading, falls back to
                // converting the UTC clock.
                try
                {
                    return Win32Api.GetLocalTime();
                }
                catch
                {
                    return DateTime.UtcNow.FastToLocalTime();
                }
            }
        }

        public static DateTime UtcNow => DateTime.UtcNow;

        /// <summary>
        /// Only Local values are returned unchanged; Utc and Unspecified values are both treated as
        /// UTC. Example: with a base offset of +1 h and a 1 h daylight delta, 10:00 UTC in summer
        /// gets 2 h added and becomes 12:00 Local.
        /// </summary>
        public static DateTime FastToLocalTime(this DateTime dateTime)
        {
            if (dateTime.Kind == DateTimeKind.Local)
            {
                return dateTime;
            }

            var inDst = OffsetCache.GetLocalUtcOffsetTicks(dateTime, out var isAmbigous);

            var offset = dateTime.Ticks + inDst;

            // Inside the ambiguous window the cache returns 0, so the sum above is discarded and
            // the framework conversion decides.
            if (isAmbigous)
            {
                return dateTime.ToLocalTime();
            }

            return new DateTime(offset, DateTimeKind.Local);
        }

        /// <summary>
        /// One instance per year that has daylight time. It holds that year's start and end
        /// instants as ticks, plus the rule whose DaylightDelta is applied.
        /// </summary>
        private class OffsetCache
        {
            /// <summary>
            /// The local zone's adjustment rules, read once at type initialization and reused for
            /// every year.
            /// </summary>
            private static readonly TimeZoneInfo.AdjustmentRule[] rules;
            /// <summary>
            /// A null value is stored for years without a daylight rule, so those years also skip
            /// the rule scan after their first lookup.
            /// </summary>
            private static readonly ConcurrentDictionary<int, OffsetCache> cacheOfYears;

            private readonly long daylightTransitionEndTicks;
            private readonly long daylightTransitionStartTicks;
            private readonly TimeZoneInfo.AdjustmentRule currentRule;

            static OffsetCache()
            {
                cacheOfYears = new ConcurrentDictionary<int, OffsetCache>();
                rules = TimeZoneInfo.Local.GetAdjustmentRules();
            }

            private OffsetCache(TimeZoneInfo.AdjustmentRule adjustmentRule, DateTime transStart, DateTime transEnd)
            {
                daylightTransitionStartTicks = transStart.Ticks;
                daylightTransitionEndTicks = transEnd.Ticks;
                currentRule = adjustmentRule;
            }

            private static OffsetCache CreateNewCache(int year)
            {
                // Rules read from tz data (Mono, .NET on Unix) cover one period each, not whole
                // years: the year's daylight time starts in its last daylight rule and ends in its first.
                TimeZoneInfo.AdjustmentRule first = null, last = null;
                foreach (var rule in rules)
                {
                    // Only rules with a nonzero delta whose date range touches the year are kept,
                    // and first and last follow array order.
                    if (rule.DaylightDelta != TimeSpan.Zero && rule.DateStart.Year <= year && rule.DateEnd.Year >= year)
                    {
                        first = first ?? rule;
                        last = rule;
                    }
                }

                return first == null ? null : new OffsetCache(first,
                    TransitionTimeToUtcDateTime(year, last.DaylightTransitionStart),
                    TransitionTimeToUtcDateTime(year, first.DaylightTransitionEnd));
            }

            public static long GetLocalUtcOffsetTicks(DateTime dateTime, out bool isAmb)
            {
                isAmb = false;

                // Under concurrent first access GetOrAdd may run CreateNewCache more than once for
                // a year. Each run reads the same rules, so whichever result is stored behaves the
                // same.
                var cache = cacheOfYears.GetOrAdd(dateTime.Year, CreateNewCache);

                // A null cache means the year has no daylight time, so the base offset applies and
                // isAmb stays false.
                return cache?.LocalUtcOffsetTicks(dateTime, out isAmb) ?? TimeZoneInfo.Local.BaseUtcOffset.Ticks;
            }

            private long LocalUtcOffsetTicks(DateTime dateTime, out bool isAmb)
            {
                var dtt = dateTime.Ticks;
                // The last DaylightDelta worth of ticks up to and including the end instant is
                // flagged ambiguous. For example, with the end at 01:00 and a 1 h delta, 00:00
                // through 01:00 are flagged and 0 is returned.
                if (daylightTransitionEndTicks - currentRule.DaylightDelta.Ticks <= dtt &&
                    dtt <= daylightTransitionEndTicks)
                {
                    isAmb = true;
                    return 0;
                }

                isAmb = false;
                // Where daylight time spans the turn of the year, it starts after it ends.
                var inDaylight = daylightTransitionStartTicks <= daylightTransitionEndTicks
                    ? dtt >= daylightTransitionStartTicks && dtt < daylightTransitionEndTicks
                    : dtt >= daylightTransitionStartTicks || dtt < daylightTransitionEndTicks;
                // In the wrapped case, with the start in October and the end in April, a January
                // instant counts as daylight because it lies before the end.
                if (!inDaylight)
                {
                    return TimeZoneInfo.Local.BaseUtcOffset.Ticks;
                }

                return currentRule.DaylightDelta.Ticks + TimeZoneInfo.Local.BaseUtcOffset.Ticks;
            }

            /// <summary>
            /// Places a rule's transition in the given year, approximating UTC by subtracting only
            /// the zone's base offset from the transition's clock time.
            /// </summary>
            private static DateTime TransitionTimeToUtcDateTime(int year, TimeZoneInfo.TransitionTime transitionTime)
            {
                // TimeOfDay.TimeOfDay keeps only the clock part; with a base offset of +1 h, a
                // 02:00 transition becomes 01:00.
                var timeOfDay =
                    transitionTime.TimeOfDay.TimeOfDay - TimeZoneInfo.Local.BaseUtcOffset;

                DateTime transitionDay;
                if (transitionTime.IsFixedDateRule)
                {
                    // Fixed days above 28 are clamped to the month's length, so day 31 in April
                    // becomes 30 and day 29 in a non-leap February becomes 28.
                    var day = transitionTime.Day;
                    if (day > 28)
                    {
                        var maxDayOfMonth = DateTime.DaysInMonth(year, transitionTime.Month);
                        day = Math.Min(day, maxDayOfMonth);
                    }

                    transitionDay = new DateTime(year, transitionTime.Month, day) + timeOfDay;
                }
                else
                {
                    // Get the month that this transition takes place (in the current year)
                    if (transitionTime.Week <= 4)
                    {
                        transitionDay = new DateTime(year, transitionTime.Month, 1) + timeOfDay;

                        // Counts forward from the 1st to the first wanted weekday, wrapped into 0
                        // to 6. In a month whose 1st is a Friday (5), asking for Sunday (0) gives
                        // -5, then 2, which lands on the 3rd.
                        var addDays = (int)transitionTime.DayOfWeek - (int)transitionDay.DayOfWeek;
                        if (addDays < 0)
                        {
                            addDays += 7;
                        }

                        // Week n adds n-1 whole weeks, so Week 2 moves the 3rd to the 10th.
                        addDays += 7 * (transitionTime.Week - 1);
                        if (addDays > 0)
                        {
                            transitionDay = transitionDay.AddDays(addDays);
                        }
                    }
                    else
                    {
                        // Week 5 means the last such weekday of the month, found by stepping back
                        // from the month's last day.
                        var maxDayOfMonth = DateTime.DaysInMonth(year, transitionTime.Month);
                        transitionDay = new DateTime(year, transitionTime.Month, maxDayOfMonth) + timeOfDay;

                        // Counts back to the wanted weekday, wrapped into 0 to 6. If the 31st is a
                        // Thursday (4) and Sunday (0) is wanted, the count is 4, which lands on
                        // the 27th.
                        var decreaseDays = (int)transitionDay.DayOfWeek - (int)transitionTime.DayOfWeek;
                        if (decreaseDays < 0)
                        {
                            decreaseDays += 7;
                        }

                        if (decreaseDays > 0)
                        {
                            transitionDay = transitionDay.AddDays(-decreaseDays);
                        }
                    }
                }

                return DateTime.SpecifyKind(transitionDay, DateTimeKind.Utc);
            }
        }
    }
}
