using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.DataAccessLayerMdb.Extentions;

namespace RaldeRen.DataAccessLayerMdb.Data
{

    /// <summary>
    /// class FastCollection.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <seealso cref="System.Collections.Generic.IEnumerable{T}" />
    public class FastCollection<T> : IEnumerable<T>
    {
        /// <summary>
        /// The set is the caller's own: BaseTable passes its internal list in. Indexes are
        /// snapshots that Add and Remove do not touch, so call RebuildIndexes before relying on
        /// FindValue.
        /// </summary>
        readonly HashSet<T> _items;
        readonly IList<Func<T, object>> _lookups = new List<Func<T, object>>();
        /// <summary>
        /// Keys are compared case-insensitively. Each key is Target.ToString() + "|" + method name,
        /// so two delegates on the same method whose targets print alike share one index.
        /// </summary>
        readonly HybridDictionary _indexes = new HybridDictionary(true);

        /// <summary>
        /// Initializes a new instance of the <see cref="FastCollection{T}"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        public FastCollection(HashSet<T> data)
        {
            _items = data;
        }

        /// <summary>
        /// Adds the index.
        /// </summary>
        /// <param name="property">The property.</param>
        public void AddIndex(Func<T, object> property)
        {
            // A second index with the same key is ignored; the first one stays.
            if (_indexes.Contains(property.Target?.ToString() + "|" + property.Method.Name))  return;
            _lookups.Add(property);
            _indexes.Add(property.Target?.ToString() + "|" + property.Method.Name, _items.ToLookup(property));
        }

        /// <summary>
        /// Determines whether the specified property contains index.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns><c>true</c> if the specified property contains index; otherwise, <c>false</c>.</returns>
        public bool ContainsIndex(Func<T, object> property)
        {
            return _indexes.Contains(property.Target?.ToString() + "|" + property.Method.Name);
        }

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Add(T item)
        {
            _items.Add(item);
        }

        /// <summary>
        /// Removes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Remove(T item)
        {
            // The item stays findable through existing indexes until RebuildIndexes runs.
            _items.Remove(item);
        }

        /// <summary>
        /// Rebuilds the indexes.
        /// </summary>
        public void RebuildIndexes()
        {
            // With no index registered there is nothing to rebuild.
            if (_lookups.Count <= 0) return; 
            _indexes.Clear();
            var indexedLookupsCollection = new ConcurrentHashSet<Tuple<string, ILookup<object, T>>>();
            // Lookups are built in parallel and collected in the locked set. They are copied into
            // _indexes only on this thread, since HybridDictionary is not written concurrently.
            Parallel.ForEach(_lookups, (lookup) =>
            {
                indexedLookupsCollection.Add(new Tuple<string, ILookup<object, T>>(lookup.Target?.ToString() + "|" + lookup.Method.Name, _items.ToLookup(lookup)));
            });
            foreach (var indexedLookup in indexedLookupsCollection) _indexes.Add(indexedLookup.Item1, indexedLookup.Item2);
        }

        /// <summary>
        /// Finds the value.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="value">The value.</param>
        /// <returns>IEnumerable&lt;T&gt;.</returns>
        public IEnumerable<T> FindValue(Func<T, object> property, object value)
        {
            var cname = property.Target?.ToString() + "|" + property.Method.Name;
            // Without an index this falls back to a linear scan with Equals. With one, a value
            // absent from the lookup yields an empty sequence, not an error.
            return _indexes.Contains(cname) ? ((ILookup<object, T>)_indexes[cname])[value] : _items.Where(x => Equals(property(x), value));
        }


        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>A <see cref="T:System.Collections.Generic.IEnumerator`1">IEnumerator</see> that can be used to iterate through the collection.</returns>
        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

}
