/*
 * Adds a lookup that returns the stored value when the key is present and default(TValue), such as
 * null or 0, when it is missing.
 */
using System.Collections.Generic;

namespace RaldeRen.Runtime
{
    internal static class IDictionaryExtensions
    {
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            if (dictionary.ContainsKey(key))
            {
                return dictionary[key];
            }
            else
            {
                return default(TValue);
            }
        }
    }
}
