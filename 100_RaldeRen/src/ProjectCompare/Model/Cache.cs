using System;
using System.Collections.Generic;

namespace RaldeRen.ProjectCompare.Model;

/// <summary>
/// Manages a cache of value objects where each of them belongs to a key object.
/// </summary>
/// <typeparam name="TKey">The type of the key object.</typeparam>
/// <typeparam name="TValue">The type of the cached value object.</typeparam>
public class Cache<TKey, TValue>
{
    /// <summary>
    /// Called once per key on a miss; with caching on, its result is kept for the cache's lifetime.
    /// </summary>
    private readonly Func<TKey, TValue> getterFunction;
    private readonly Dictionary<TKey, TValue> cache;

    /// <summary>
    /// Constructor.
    /// </summary>
    public Cache(Func<TKey, TValue> getterFunction)
    {
        cache = [];
        this.getterFunction = getterFunction;
    }

    /// <summary>
    /// Returns the value that belongs to the given key.
    /// </summary>
    /// <param name="key">The key to get the value for.</param>
    /// <param name="cache">If the found value shall be remembered.</param>
    /// <returns>The value.</returns>
    public TValue GetValue(TKey key, bool cache = true)
    {
        // A cached null value counts as present, so it is returned without calling the getter
        // again.
        if (!this.cache.ContainsKey(key))
        {
            // With cache false a miss calls the getter every time and stores nothing.
            var value = getterFunction.Invoke(key);
            if (cache)
            {
                this.cache.Add(key, value);
            }
            return value;
        }
        // Entries are never removed or refreshed; a changed source needs a new cache instance.
        return this.cache[key];
    }

    /// <summary>
    /// Indexer for the get access.
    /// </summary>
    /// <param name="key">The key to get the value for.</param>
    /// <returns>The value.</returns>
    public TValue this[TKey key] => GetValue(key, true);
}
