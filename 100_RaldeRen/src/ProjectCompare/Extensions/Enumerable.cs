using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace RaldeRen.ProjectCompare.Extensions
{
    static class Enumerable
    {
        /// <summary>
        /// Throws on an empty sequence because First is called. On ties the earliest element is
        /// kept, since only a strictly greater current value is replaced. The sequence is
        /// enumerated twice.
        /// </summary>
        public static T MinBy<T, C>(this IEnumerable<T> @this, Func<T, C> compareProperty) where C : System.IComparable
        {
            T current = @this.First();
            C currentCompareProperty = compareProperty(current);
            
            foreach (T other in @this.Skip(1))
            {
                C otherCompareProperty = compareProperty(other);
                if (currentCompareProperty.CompareTo(otherCompareProperty) > 0)
                {
                    current = other;
                    currentCompareProperty = otherCompareProperty;
                }
            }
            return current;
        }

        /// <summary>
        /// returns the lowest number of height and width 
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        public static double ShortEdge(this Size size)
        {
            // For a 300 by 200 size this returns 200.
            return Math.Min(size.Width, size.Height);
        }

        /// <summary>
        /// Executes an action, and ignores exceptions.
        /// Only use it if you know what you do, what exceptions can occur,
        /// and what need to be done after an exception occurred
        /// </summary>
        public static void Try<T>(Action<T> action, T obj)
        {
            // Every exception is swallowed, so a caller cannot tell success from failure.
            try
            {
                action(obj);
            }
            catch { }
        }

        /// <summary>
        /// Executes an func, and ignores exceptions.
        /// Only use it if you know what you do, what exceptions can occur,
        /// and what need to be done after an exception occurred.
        /// After an exception occured, default(TR) will be returned
        /// </summary>
        public static TR Try<T,TR>(Func<T,TR> func, T obj)
        {
            try
            {
                return func(obj);
            }
            catch { }
            // When func throws, the caller gets default(TR), for example null or 0, which may look
            // the same as a real result.
            return default(TR);
        }
    }
}
