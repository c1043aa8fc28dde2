/*
 * Turns a configured TimeSpan and the current time into slot name formats, ISO week labels and
 * slot boundaries. A span of one day or more makes GetEventTimeFormat and GetCurrentEventTime work
 * in whole days from midnight. ToWeekString and GetStartOfNextWeek apply the same ISO week-year
 * correction, and ValidateConfiguration flags day spans whose other parts would be ignored.
 */
using System;
using System.Globalization;

namespace RaldeRen.Runtime.StorageHandler
{
    internal static class DateTimeExtensions
    {
        /// <summary>
        /// returns the time format for an event dependent on the given <paramref name="timeSpan"/>
        /// </summary>
        internal static string GetEventTimeFormat(this TimeSpan timeSpan)
        {
            if (timeSpan.Days >= 1)
            {
                return "yyyy-MM-dd";
            }

            // Seconds are tested before minutes and hours, so the finest nonzero part picks the
            // format: a span of 1h 0m 30s gets the seconds format.
            if (timeSpan.Seconds > 0)
            {
                return "yyyy-MM-ddTHH-mm-sszz";
            }

            if (timeSpan.Minutes > 0)
            {
                return "yyyy-MM-ddTHH-mmzz";
            }

            if (timeSpan.Hours > 0)
            {
                return "yyyy-MM-ddTHHzz";
            }

            return "yyyy-MM-ddTHH-mm-ss-ffffzz";
        }

        internal static string ToWeekString(this DateTime currentTime)
        {
            int week = ISOWeek.GetWeekOfYear(currentTime);

            // A late-December date can fall in ISO week 1 and an early-January date in week 52 or
            // 53, so the year is shifted to the ISO week-year the week belongs to.
            if (currentTime.Month == 12 && week == 1)
            {
                return $"{currentTime.AddYears(1):yyyy}-CW{week}";
            }
            else if (currentTime.Month == 1 && week >= 52)
            {
                return $"{currentTime.AddYears(-1):yyyy}-CW{week}";
            }
            else
            {
                return $"{currentTime:yyyy}-CW{week}";
            }
        }

        internal static DateTime GetStartOfNextWeek(this DateTime currentTime, int weeksToAdd = 1)
        {
            int week = ISOWeek.GetWeekOfYear(currentTime);
            int year = currentTime.Year;
            if (currentTime.Month == 12 && week == 1)
            {
                year++;
            }
            else if (currentTime.Month == 1 && week >= 52)
            {
                year--;
            }

            // Monday of the current ISO week plus 7 days per week to add, so a weeksToAdd of 0
            // gives this week's Monday.
            return ISOWeek.ToDateTime(year, week, DayOfWeek.Monday).AddDays(7.0 * weeksToAdd);
        }

        internal static DateTime GetCurrentEventTime(this DateTime currentTime, TimeSpan timeSpan)
        {
            if (timeSpan.Days >= 1)
            {
                return currentTime.Date;
            }

            // Floors the time of day to a whole number of spans: at 10:47 with a 15-minute span,
            // 647/15 truncates to 43, giving 10:45.
            double ratio = Math.Truncate((double)currentTime.TimeOfDay.Ticks / (double)timeSpan.Ticks);
            DateTime thisEventTime = currentTime.Date.AddTicks((long)(timeSpan.Ticks * ratio));

            if (currentTime < thisEventTime)
            {
                thisEventTime = thisEventTime.AddTicks(timeSpan.Ticks);
            }

            if (thisEventTime.Day > currentTime.Day)
            {
                return currentTime.Date;
            }

            return thisEventTime;
        }

        /// <summary>
        /// returns false in case days and another component are set, gives back a message in <paramref name="text"/>
        /// </summary>
        internal static bool ValidateConfiguration(this TimeSpan timeSpan, out string text)
        {
            if (timeSpan.Days >= 1)
            {
                // Milliseconds are not checked, so a span of days plus milliseconds passes.
                if (timeSpan.Hours > 0 || timeSpan.Minutes > 0 || timeSpan.Seconds > 0)
                {
                    text = string.Format("{0} if days are set, {1:D2}:{2:D2}:{3:D2} will be ignored", timeSpan, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                    return false;
                }
            }

            text = string.Empty;
            return true;
        }
    }
}
