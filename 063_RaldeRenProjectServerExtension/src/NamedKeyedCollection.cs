/*
 * Abstract lock-guarded lookup table that stores values under a string name and also maps an index
 * key of type TIdx to that name, so a value can be found either way. Subclasses derive both keys
 * from a value through OnGetName and OnGetIndex, which the Add and GetOrAdd members call when a
 * key is not passed in. Every public member takes one lock over both dictionaries. The protected
 * InternalRemove and InternalChange let subclasses remove or modify entries by either key.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace RaldeRen.ProjectServerExtension
{
    public abstract class NamedKeyedCollection<TIdx, TValue> : IEnumerable<TValue>
    {
        /// <summary>
        /// Values by name. The index map below points each index at a name in this dictionary, so
        /// index lookups go through both.
        /// </summary>
        private readonly Dictionary<string, TValue> cache = new Dictionary<string, TValue>();
        private readonly Dictionary<TIdx, string> finder = new Dictionary<TIdx, string>();
        /// <summary>
        /// One lock guards both dictionaries so they are read and changed together.
        /// </summary>
        private readonly object cacheLock = new object();

        protected abstract TIdx OnGetIndex(TValue dataItem);
        protected abstract string OnGetName(TValue dataItem);

        public bool Created
        {
            get
            {
                lock (cacheLock)
                {
                    // True only when both dictionaries hold at least one entry, so it is false
                    // before the first Add and after Clear.
                    return cache.Count != 0 && finder.Count != 0;
                }
            }
        }

        /// <summary>
        /// Derives both keys from the value: index 7 and name "G.A" give finder[7] = "G.A" and
        /// cache["G.A"] = value. The index is added first, so a duplicate index throws
        /// ArgumentException before anything is stored under the name.
        /// </summary>
        public void Add(TValue data)
        {
            lock (cacheLock)
            {
                string name = OnGetName(data);
                TIdx index = OnGetIndex(data);
                finder.Add(index, name);
                cache.Add(name, data);
            }
        }

        /// <summary>
        /// Uses the caller's index in place of OnGetIndex, while TryGetId later recomputes the
        /// index with OnGetIndex from the stored value.
        /// </summary>
        public void Add(TIdx index, TValue data)
        { 
            lock (cacheLock)
            {
                string name = OnGetName(data);
                finder.Add(index, name);
                cache.Add(name, data);
            }
        }

        /// <summary>
        /// Both keys come from the caller, and neither hook is called.
        /// </summary>
        public void Add(TIdx index, string name, TValue data)
        {
            lock (cacheLock)
            {
                finder.Add(index, name);
                cache.Add(name, data);
            }
        }

        public bool Remove(string name)
        {
            return InternalRemove(name) != null;
        }

        public bool Remove(TIdx index)
        {
            return InternalRemove(index) != null;
        }

        public bool Contains(TIdx index)
        {
            lock (cacheLock)
            {
                return finder.ContainsKey(index);
            }
        }

        public bool Contains(string name)
        {
            lock (cacheLock)
            {
                return cache.ContainsKey(name);
            }
        }

        public string[] NameKeys
        {
            get
            {
                lock (cacheLock)
                {
                    return cache.Keys.ToArray();
                }
            }
        }

        public TIdx[] IndexKeys
        {
            get
            {
                lock (cacheLock)
                {
                    return finder.Keys.ToArray();
                }
            }
        }

        /// <summary>
        /// A name hit returns the stored value. On a miss createFunc runs inside the lock, and a
        /// null result or one rejected by validateFunc returns default without storing anything; a
        /// null validateFunc accepts any non-null value. The name passed in, not OnGetName, becomes
        /// the cache key.
        /// </summary>
        public TValue GetOrAddIfValid(string name, Func<string, TValue> createFunc, Func<TValue, bool> validateFunc)
        {
            lock (cacheLock)
            {
                if (cache.TryGetValue(name, out TValue data))
                    return data;

                data = createFunc.Invoke(name);
                if(data == null || !(validateFunc?.Invoke(data) ?? true))
                    return default(TValue);

                TIdx index = OnGetIndex(data);
                finder.Add(index, name);
                cache.Add(name, data);
                return data;
            }
        }

        /// <summary>
        /// Index-keyed counterpart. A hit returns the value through its mapped name, and on a miss
        /// the created value is stored under key and under the name OnGetName gives it.
        /// </summary>
        public TValue GetOrAddIfValid(TIdx key, Func<TIdx, TValue> createFunc, Func<TValue, bool> validateFunc)
        {
            lock (cacheLock)
            {
                if (finder.TryGetValue(key, out string name))
                    return cache[name];

                var data = createFunc.Invoke(key);
                if(data == null || !(validateFunc?.Invoke(data) ?? true))
                    return default(TValue);

                string newName = OnGetName(data);
                finder.Add(key, newName);
                cache.Add(newName, data);
                return data;
            }
        }

        /// <summary>
        /// The check runs on factoryArgument before valueFactory is called, so a rejected argument
        /// never builds a value. Returns true both for an existing entry and for a newly added one,
        /// and false only when addIfValid rejects.
        /// </summary>
        public bool TryGetOrAddIf<TArg>(TIdx key, Func<TIdx, TArg, TValue> valueFactory, TArg factoryArgument, Func<TArg, bool> addIfValid, out TValue data)
        {
            lock (cacheLock)
            {
                if (finder.TryGetValue(key, out string name))
                {
                    data = cache[name];
                    return true;
                }

                if (!addIfValid(factoryArgument))
                {
                    data = default(TValue);
                    return false;
                }

                data = valueFactory(key, factoryArgument);
                string newName = OnGetName(data);
                finder.Add(key, newName);
                cache.Add(newName, data);
                return true;
            }
        }

        public bool TryGetValue(string name, out TValue value)
        {
            lock (cacheLock)
            {
                return cache.TryGetValue(name, out value);
            }
        }

        public bool TryGetValue(TIdx index, out TValue value)
        {
            lock (cacheLock)
            {
                if (finder.TryGetValue(index, out string name))
                {
                    value = cache[name];
                    return true;
                }
            }
            // Reached only on a miss, after the lock is released; the lock guards just the
            // dictionary reads.
            value = default(TValue);
            return false;
        }

        public bool TryGetName(TIdx index, out string name)
        {
            lock (cacheLock)
            {
                return finder.TryGetValue(index, out name);
            }
        }

        public bool TryGetId(string name, out TIdx id)
        {
            lock (cacheLock)
            {
                if (cache.TryGetValue(name, out TValue data))
                {
                    // The id is recomputed from the stored value with OnGetIndex rather than read
                    // from the index map.
                    id = OnGetIndex(data);
                    return true;
                }
                id = default(TIdx);
                return false;
            }
        }

        public void Clear()
        {
            lock (cacheLock)
            {
                cache.Clear();
                finder.Clear();
            }
        }

        public IEnumerator<TValue> GetEnumerator()
        {
            lock (cacheLock)
            {
                // The lock is held only while the enumerator is obtained. Iteration runs
                // afterwards over the live Values collection, so a change during iteration makes
                // the enumerator throw InvalidOperationException.
                return cache.Values.GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            lock (cacheLock)
            {
                return cache.Values.GetEnumerator();
            }
        }

        /// <summary>
        /// Returns the removed value, or default when the name is absent, which Remove(string)
        /// reports as false.
        /// </summary>
        protected TValue InternalRemove(string name)
        {
            lock (cacheLock)
            {
                if(cache.ContainsKey(name))
                {
                    TValue data = cache[name];
                    cache.Remove(name);
                    // Every index entry that points at this name is removed, whatever index it was
                    // added under.
                    foreach (TIdx idx in finder.Where(p => p.Value == name).Select(p => p.Key).ToArray())
                        finder.Remove(idx);
                    return data;
                }
                return default(TValue);
            }
        }

        protected TValue InternalRemove(TIdx index)
        {
            lock (cacheLock)
            {
                if (!finder.ContainsKey(index))
                    return default(TValue);

                string name = finder[index];
                TValue data = cache[name];
                cache.Remove(name);
                // Removes the value and this single index entry. The name overload instead scans
                // for every index that points at the name.
                finder.Remove(index);

                return data;
            }
        }

        protected TValue InternalChange(string name, Func<TValue, bool> changeAction)
        {
            lock (cacheLock)
            {
                // changeAction runs under the lock and decides the outcome: the value is returned
                // when it reports true, and default when it reports false or the name is missing.
                // Any change it already made stays.
                if (cache.TryGetValue(name, out TValue data) &&
                    changeAction(data))
                    return data;
                return default(TValue);
            }
        }

        protected TValue InternalChange(TIdx index, Func<TValue, bool> changeAction)
        {
            // The lookup takes the lock through TryGetValue, but changeAction below runs after
            // that lock has been released.
            if (!TryGetValue(index, out TValue item))
                return default(TValue);

            if (!changeAction.Invoke(item))
                return default(TValue);

            return item;
        }

        protected TValue[] InternalChange<T>(IEnumerable<T> changeDataSet, Func<T, string> getName, Func<T, TValue, bool> changeAction)
        {
            lock (cacheLock)
            {
                // getName picks the entry for each change item. Items whose name is absent are
                // skipped, and changeAction runs only for present ones. ToArray forces the lazy
                // query to run while the lock is held. Example: names "A", "X", "B" with X absent
                // and the action returning false for B yield only A's value.
                return
                    changeDataSet
                        .Select(changeData => new {changeData = changeData, name = getName(changeData)})
                        .Where(a => cache.ContainsKey(a.name) && changeAction(a.changeData, cache[a.name]))
                        .Select(a => cache[a.name])
                        .ToArray();
            }
        }
    }
}
