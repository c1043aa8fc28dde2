/*
 * Returns the keyed item, or default(TValue) when the key is absent. Contains is checked first, so
 * a missing key never reaches the indexer, which would throw KeyNotFoundException.
 */
namespace RaldeRen.ProjectFileModel.Internals
{
    using System.Collections.ObjectModel;
    using Runtime.Shared;

    public static class KeyedCollectionExtensions
    {
        public static TValue GetValueOrDefault<TKey, TValue>(this KeyedCollection<TKey, TValue> collection, TKey key)
        {
            Guard.ThrowIfArgumentNull(nameof(collection), collection);
            Guard.ThrowIfArgumentNull(nameof(key), key);

            if (collection.Contains(key))
            {
                return collection[key];
            }

            return default(TValue);
        }
    }
}
