using System.Collections;
using System.Collections.Generic;

namespace RaldeRen.DataAccessLayerMdb.Data
{
    /// <summary>
    /// class ConcurrentHashSet.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <seealso cref="System.Collections.Generic.IEnumerable{T}" />
    public class ConcurrentHashSet<T> : IEnumerable<T>
    {
        /// <summary>
        /// A private lock object: outside code cannot take this lock and block the set.
        /// </summary>
        private readonly object instanceLock = new object();
        readonly HashSet<T> hashSet = new HashSet<T>();

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns><c>true</c> if the element is added to the <see cref="T:System.Collections.Generic.HashSet`1"></see> object; <c>false</c> if the element is already in the set.</returns>
        public bool Add(T item)
        {
            lock (instanceLock)
            {
                // Returns false for a duplicate and leaves the set unchanged.
                return hashSet.Add(item);
            }
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            lock (instanceLock)
            {
                hashSet.Clear();
            }
        }

        /// <summary>
        /// Determines whether the specified item contains item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns><c>true</c> if the <see cref="T:System.Collections.Generic.HashSet`1"></see> object contains the specified element; otherwise, <c>false</c>.</returns>
        public bool Contains(T item)
        {
            lock (instanceLock)
            {
                return hashSet.Contains(item);
            }
        }

        /// <summary>
        /// Removes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns><c>true</c> if the element is successfully found and removed; otherwise, <c>false</c>. This method returns <c>false</c> if item is not found in the <see cref="T:System.Collections.Generic.HashSet`1"></see> object.</returns>
        public bool Remove(T item)
        {
            lock (instanceLock)
            {
                return hashSet.Remove(item);
            }
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public int Count
        {
            get
            {
                lock (instanceLock)
                {
                    return hashSet.Count;
                }
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>A <see cref="T:System.Collections.Generic.IEnumerator`1">IEnumerator</see> that can be used to iterate through the collection.</returns>
        public IEnumerator<T> GetEnumerator()
        {
            // The enumerator is taken without the lock, so enumerate only after all writers have
            // finished. HashSet enumerators throw if the set changes mid-loop.
            return hashSet.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
