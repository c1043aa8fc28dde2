/*
 * Joins the items of a sequence into one string, with a separator and an optional formatter, and
 * lets callers treat a null sequence as empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.Extensions
{
    public static class EnumerationExtension
    {
        public static String ArrayToString<T>(this IEnumerable<T> array, String seperator)
        {
            return array.ArrayToString(seperator, s => s.ToString());
        }

        public static String ArrayToString<T>(this IEnumerable<T> array, String seperator, Func<T, String> toString)
        {
            // The separator goes before every item except the first, so items 1, 2, 3 with ","
            // give "1,2,3"; an empty sequence gives an empty string.
            Boolean start = true;
            String result = String.Empty;
            foreach (T s in array)
            {
                if (start)
                    start = false;
                else
                    result += seperator;

                // A null formatter, or a formatter that returns null, falls back to the item's own
                // ToString.
                result += toString?.Invoke(s) ?? s.ToString();
            }
            return result;
        }

        public static Boolean IsNullOrEmpty<T>(this IEnumerable<T>? enumerable)
        {
            return enumerable == null || !enumerable.Any();
        }

        public static IEnumerable<T> EmptyIfNull<T>(this IEnumerable<T>? iEnumerable)
        {
            return iEnumerable ?? Enumerable.Empty<T>();
        }
    }
}
