using System;

namespace RaldeRen.PDBLink
{
    internal static class ObjectExtensions
    {
        /// <summary>
        /// Calls the function with the value and returns its result (used as value?.Let(...), so
        /// a null value skips the call).
        /// </summary>
        public static TResult Let<T, TResult>(this T value, Func<T, TResult> function)
        {
            return function(value);
        }
    }
}
