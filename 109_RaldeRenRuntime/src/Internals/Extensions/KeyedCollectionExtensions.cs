/*
 * Checks that an index lies between 0 and Count-1, so no index is in range for an empty
 * collection.
 */
using System.Collections.ObjectModel;

namespace RaldeRen.Runtime.Internals.Extensions;

internal static class KeyedCollectionExtensions
{
    internal static bool IsInRange<TKey, TItem>(this KeyedCollection<TKey, TItem> collection, int index) => index >= 0 && index < collection.Count;
}
