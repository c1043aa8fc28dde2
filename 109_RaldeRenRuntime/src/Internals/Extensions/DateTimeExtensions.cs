/*
 * Converts DateTime values to DateTimeOffset and treats DateTime.MinValue and DateTime.MaxValue as
 * markers: one method maps them to the DateTimeOffset extremes, and the other maps them to null.
 */
using System;

namespace RaldeRen.Runtime.Internals.Extensions;

internal static class DateTimeExtensions
{
    public static DateTimeOffset ToDateTimeOffset(this DateTime dateTime)
    {
        if (dateTime == DateTime.MaxValue)
        {
            return DateTimeOffset.MaxValue;
        }

        if (dateTime == DateTime.MinValue)
        {
            return DateTimeOffset.MinValue;
        }

        // Any other value takes its offset from its Kind: UTC gets a zero offset, while Local and
        // Unspecified get the local offset.
        return new DateTimeOffset(dateTime);
    }

    public static DateTimeOffset? ToDateTimeOffsetOrNull(this DateTime dateTime)
    {
        if (dateTime == DateTime.MaxValue)
        {
            return null;
        }

        if (dateTime == DateTime.MinValue)
        {
            return null;
        }

        return new DateTimeOffset(dateTime);
    }
}
