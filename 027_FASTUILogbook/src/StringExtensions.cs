using System;

namespace FAST.UI.Logbook
{
    /// <summary>
    /// Extends <see cref="string"/>.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Checks if <paramref name="source"/> contains <paramref name="toCheck"/> with given <paramref name="comp"/>.
        /// </summary>
        public static bool Contains(
            this string source,
            string toCheck,
            StringComparison comp)
        {
            // A null source yields false rather than throwing. A null toCheck still makes IndexOf
            // throw.
            return source?.IndexOf(toCheck, comp) >= 0;
        }
    }
}
