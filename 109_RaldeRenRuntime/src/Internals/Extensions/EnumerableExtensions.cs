/*
 * Awaits an async action for each item in turn and passes the item's zero-based position. The next
 * item starts only after the previous action has finished.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RaldeRen.Runtime.Internals.Extensions;

public static class EnumerableExtensions
{
    public static async Task ForEachWithIndexAsync<T>(this IEnumerable<T> that, Func<T, int, Task> action)
    {
        var index = 0;
        foreach (var item in that)
        {
            await action(item, index).ConfigureAwait(false);
            index++;
        }
    }
}
