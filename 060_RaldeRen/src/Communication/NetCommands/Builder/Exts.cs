/*
 * Adds WithoutLast, which yields every item but the final one, or nothing when empty.
 */
namespace RaldeRen.Communication.NetCommands.Builder
{
    using System.Collections.Generic;
    using System.Linq;

    public static class Exts
    {
        public static IEnumerable<T> WithoutLast<T>(this IEnumerable<T> enumerable) => enumerable.Take(enumerable.Count() - 1);
    }
}
