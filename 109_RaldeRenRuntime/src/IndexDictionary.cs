/*
 * Stores items in a dictionary under an index that a supplied function computes from each item.
 * AddRange uses Dictionary.Add, so two items with the same computed index throw ArgumentException.
 * GetWith returns default(T) for a missing key instead of throwing.
 */
using System;
using System.Collections.Generic;

namespace RaldeRen.Runtime
{
    public class IndexDictionary<T> : Dictionary<int, T>
    {
        private readonly Func<T, int> getIndexOfItemFunc;

        protected IndexDictionary() { }
        public IndexDictionary(Func<T, int> getIndexOfItemFunc1)
        {
            this.getIndexOfItemFunc = getIndexOfItemFunc1;
        }

        public IndexDictionary(Func<T, int> getIndexOfItemFunc1, IEnumerable<T> data)
        {
            this.getIndexOfItemFunc = getIndexOfItemFunc1;
            AddRange(data);
        }

        public void AddRange(IEnumerable<T> data)
        {
            foreach (var item in data)
            {
                this.Add(this.GetIndexOfItem(item), item);
            }
        }

        protected virtual int GetIndexOfItem(T item)
        {
            // With no function, every item gets index 0, so only one item can be added.
            return this.getIndexOfItemFunc?.Invoke(item) ?? 0;
        }

        public T GetWith(int id)
        {
            if (this.ContainsKey(id))
                return this[id];
            return default(T);
        }
    }
}
