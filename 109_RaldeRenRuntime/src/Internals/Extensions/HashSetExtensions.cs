/*
 * Adds every item of a sequence to a hash set, and HashSet.Add quietly skips duplicates.
 */
using System.Collections.Generic;

namespace RaldeRen.Runtime.Internals.Extensions;

internal static class HashSetExtensions
{
    public static void AddRange<T>(this HashSet<T> hashSet, IEnumerable<T> items)
    {
        foreach (var item in items)
        {
            hashSet.Add(item);
        }
    }
}
