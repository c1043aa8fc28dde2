/*
 * Keeps values in two dictionaries under one lock: the name map holds the data and the index map
 * points each index at a name, so index lookups go through the name. A value's index and name come
 * from OnGetIndex and OnGetName, which by default call the GetIndexFunc and GetNameFunc delegates
 * and throw while these are unset, so a plain instance needs both assigned before its first add,
 * while subclasses may override instead. Some add methods take the index or name from the caller,
 * and nothing checks these against the value. DataCacheWithEvents runs the same operations and
 * then raises events naming the client that caused them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.Runtime
{
    internal class DataCacheEventArgs<TValue> : EventArgs
    {
        /// <summary>
        /// The client ID passed to the DataCacheWithEvents method that caused the change.
        /// </summary>
        public string ModifiedBy { get; set; }
        public TValue Value { get; set; }
    }

    #region DataCache

    internal class DataCache<TValue, TIdx> : IEnumerable<TValue>
    {
        // Field is thread safe
        private readonly Dictionary<string, TValue> cache = new Dictionary<string, TValue>();
        // Field is thread safe
        private readonly Dictionary<TIdx, string> finder = new Dictionary<TIdx, string>();
        /// <summary>
        /// Guards both dictionaries, so callers holding it see the paired updates of the two maps
        /// together.
        /// </summary>
        private readonly object cacheLock = new object();

        public Func<TValue, TIdx> GetIndexFunc;
        public Func<TValue, string> GetNameFunc;

        public bool Created
        {
            get
            {
                lock (cacheLock)
                {
                    // True only when both maps hold at least one entry; a cleared cache reports
                    // false again.
                    return cache.Count != 0 &&
                           finder.Count != 0;
                }
            }
        }

        public void Add(TValue data)
        {
            lock (cacheLock)
            {
                var name = OnGetName(data);
                var index = OnGetIndex(data);
                // Dictionary.Add throws on a duplicate index or name. The index is added first and
                // is removed again when the name is a duplicate.
                finder.Add(index, name);
                try
                {
                    cache.Add(name, data);
                }
                catch
                {
                    finder.Remove(index);
                    throw;
                }
            }
        }

        public bool TryAdd(TValue data)
        {
            lock (cacheLock)
            {
                var index = OnGetIndex(data);

                // Both keys are checked before anything changes, so a duplicate index or name
                // returns false and leaves the cache as it was, where Add would throw.
                if (finder.ContainsKey(index)) { return false; }

                var name = OnGetName(data);
                if (cache.ContainsKey(name)) { return false; }

                finder.Add(index, name);
                cache.Add(name, data);

                return true;
            }
        }

        public void AddOrUpdate(TValue data)
        {
            lock (cacheLock)
            {
                var index = OnGetIndex(data);
                string name;
                var newName = OnGetName(data);
                var hasOldEntry = finder.TryGetValue(index, out name);

                // Throws when the new name belongs to another entry; the name this index already
                // has is allowed. Example: index 5 is stored as "A.x" and the data now names
                // "A.y": if "A.y" is held by another entry the call throws, otherwise "A.x" is
                // dropped and index 5 is stored under "A.y".
                if (cache.ContainsKey(newName) && !(hasOldEntry && name == newName))
                {
                    throw new ArgumentException("An item with the same name has already been added.");
                }

                if (hasOldEntry)
                {
                    finder.Remove(index);
                    cache.Remove(name);
                }

                finder.Add(index, newName);
                cache.Add(newName, data);
            }
        }

        public TValue AddOrUpdate(string name, Func<string, TValue> getData, Func<string, TIdx, TValue, TValue> updateData)
        {
            lock (cacheLock)
            {
                TValue data;
                // Update path: the old index is unmapped first so the update function may change
                // it; a null result drops the entry from both maps.
                if (cache.TryGetValue(name, out data))
                {
                    var idxOld = OnGetIndex(data);
                    finder.Remove(OnGetIndex(data));

                    var time = updateData(name, idxOld, data);
                    if (time == null)
                    {
                        cache.Remove(name);
                        return default(TValue);
                    }

                    // A different object replaces the cached one under the same lookup name, even
                    // if its own name differs; the same object stays in place.
                    if (!ReferenceEquals(time, data))
                    {
                        cache.Remove(name);
                        cache.Add(name, time);
                    }

                    // The indexer overwrites any mapping the new index already had, pointing it at
                    // this name.
                    finder[OnGetIndex(time)] = name;

                    return time;
                }

                // Add path: the value is stored under the name it reports itself, not the
                // requested one, and Dictionary.Add throws if that name or its index is already
                // taken.
                var value = getData(name);
                if (value == null)
                {
                    return default(TValue);
                }

                name = OnGetName(value);
                var idx = OnGetIndex(value);
                cache.Add(name, value);
                finder.Add(idx, name);

                return value;
            }
        }

        /// <summary>
        /// The caller supplies the index, which is not checked against OnGetIndex; a duplicate
        /// index or name makes Dictionary.Add throw.
        /// </summary>
        public void Add(TIdx index, TValue data)
        {
            lock (cacheLock)
            {
                var name = OnGetName(data);
                finder.Add(index, name);
                cache.Add(name, data);
            }
        }

        /// <summary>
        /// Both keys come from the caller and neither is derived from the value.
        /// </summary>
        public void Add(TIdx index, string name, TValue data)
        {
            lock (cacheLock)
            {
                finder.Add(index, name);
                cache.Add(name, data);
            }
        }

        public bool Remove(string name) => InternalRemove(name) != null;

        public bool Remove(TIdx index) => InternalRemove(index) != null;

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
                    // The key arrays are copies taken under the lock, so callers can iterate them
                    // while the cache keeps changing.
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

        public TValue GetOrAddIfValid(string name, Func<string, TValue> createFunc, Func<TValue, bool> validateFunc)
        {
            lock (cacheLock)
            {
                TValue val;
                // A cached value is returned without calling validateFunc. A new value that is
                // null or fails validateFunc is not stored and default is returned; a null
                // validateFunc counts as valid. A new value is stored under the requested name,
                // with its index from OnGetIndex.
                if (cache.TryGetValue(name, out val))
                {
                    return val;
                }

                val = createFunc(name);
                if (val == null || !(validateFunc?.Invoke(val) ?? true))
                {
                    return default(TValue);
                }

                var idx = OnGetIndex(val);
                finder.Add(idx, name);
                cache.Add(name, val);

                return val;
            }
        }

        public TValue GetOrAddIfValid(TIdx key, Func<TIdx, TValue> createFunc, Func<TValue, bool> validateFunc)
        {
            lock (cacheLock)
            {
                string name;
                if (finder.TryGetValue(key, out name))
                {
                    return cache[name];
                }

                var val = createFunc(key);
                if (val == null || !(validateFunc?.Invoke(val) ?? true))
                {
                    return default(TValue);
                }

                // Here the index is the requested key and the name is derived from the value, the
                // reverse of the overload above.
                name = OnGetName(val);

                finder.Add(key, name);
                cache.Add(name, val);

                return val;
            }
        }

        public bool TryGetOrAddIf<TArg>(TIdx key, Func<TIdx, TArg, TValue> valueFactory, TArg factoryArgument, Func<TArg, bool> addIfValid, out TValue data)
        {
            lock (cacheLock)
            {
                string name;
                if (finder.TryGetValue(key, out name))
                {
                    data = cache[name];
                    return true;
                }

                // The check runs on the factory argument before anything is created, and the
                // factory result is stored without a null check. True is returned both for a found
                // and for a newly added value.
                if (!addIfValid(factoryArgument))
                {
                    data = default(TValue);
                    return false;
                }

                data = valueFactory(key, factoryArgument);

                name = OnGetName(data);
                finder.Add(key, name);
                cache.Add(name, data);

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
                string name;
                // Two lookups: index to name, then name to value.
                if (finder.TryGetValue(index, out name))
                {
                    value = cache[name];
                    return true;
                }
            }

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
                TValue data;
                if (cache.TryGetValue(name, out data))
                {
                    // The ID is read from the stored value through OnGetIndex, not from the index
                    // map.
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
                return cache.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            lock (cacheLock)
                return cache.Values.GetEnumerator();
        }

        protected virtual TIdx OnGetIndex(TValue dataItem)
        {
            if (GetIndexFunc == null)
            {
                throw new MethodAccessException("GetIndexFunc is not set");
            }

            return GetIndexFunc(dataItem);
        }

        protected virtual string OnGetName(TValue dataItem)
        {
            if (GetNameFunc == null)
            {
                throw new MethodAccessException("GetNameFunc is not set");
            }

            return GetNameFunc(dataItem);
        }

        protected TValue InternalRemove(string name)
        {
            lock (cacheLock)
            {
                if (cache.ContainsKey(name))
                {
                    var val = cache[name];
                    cache.Remove(name);
                    // The index map is keyed by index, so every index pointing at this name is
                    // found by scanning it; ToArray collects them first so the dictionary is not
                    // changed while it is enumerated.
                    foreach (var idx in finder.Where(p => p.Value == name).Select(p => p.Key).ToArray())
                        finder.Remove(idx);

                    return val;
                }

                return default(TValue);
            }
        }

        protected TValue InternalRemove(TIdx index)
        {
            lock (cacheLock)
            {
                if (!finder.ContainsKey(index))
                {
                    return default(TValue);
                }

                // Removes only this index and its name; an unknown index returns default.
                var name = finder[index];
                var val = cache[name];

                cache.Remove(name);
                finder.Remove(index);

                return val;
            }
        }

        protected TValue InternalChange(string name, Func<TValue, bool> changeAction)
        {
            lock (cacheLock)
            {
                TValue val;
                // Returns the value only when it exists and changeAction reports a change;
                // changeAction runs under the lock.
                if (cache.TryGetValue(name, out val) && changeAction(val))
                {
                    return val;
                }

                return default(TValue);
            }
        }

        protected TValue InternalChange(TIdx index, Func<TValue, bool> changeAction)
        {
            TValue val;
            // Looks up through TryGetValue, then applies changeAction; default is returned when
            // the index is unknown or changeAction returns false.
            if (!TryGetValue(index, out val))
            {
                return default(TValue);
            }

            if (!changeAction(val))
            {
                return default(TValue);
            }

            return val;
        }

        protected TValue[] InternalChange<T>(IEnumerable<T> changeDataSet, Func<T, string> getName, Func<T, TValue, bool> changeAction)
        {
            lock (cacheLock)
            {
                // ToArray evaluates the query while the lock is held. Only items whose name is
                // cached and whose changeAction returns true are kept: for three items, one with
                // an unknown name and one whose action returns false, one value is returned.
                return
                (from changeData in changeDataSet
                 select new { changeData, name = getName(changeData) } into a
                 where cache.ContainsKey(a.name) && changeAction(a.changeData, cache[a.name])
                 select cache[a.name])
                .ToArray();
            }
        }
    }

    /// <summary>
    /// Pairs a value with an index so that DataCacheIndexHelper can read the index from Idx.
    /// </summary>
    internal class IndexHelper<T, TIdx>
    {
        public T RemData { get; set; }
        public TIdx Idx { get; set; }
    }

    internal class DataCacheIndexHelper<TValue, TIdx> : DataCache<IndexHelper<TValue, TIdx>, TIdx>
    {
        /// <summary>
        /// Only the index is overridden; the name still comes from GetNameFunc, which must be set.
        /// </summary>
        protected override TIdx OnGetIndex(IndexHelper<TValue, TIdx> dataItem)
        {
            return dataItem.Idx;
        }
    }
    #endregion

    #region DataCacheWithEvents

    internal class DataCacheWithEvents<TValue, TIdx> : DataCache<TValue, TIdx>, IDataCacheEvents<TValue>
    {
        public event EventHandler<DataCacheEventArgs<TValue>> DataAdded;
        public event EventHandler<DataCacheEventArgs<TValue>> DataChanged;
        public event EventHandler<DataCacheEventArgs<TValue>> DataRemoved;
        /// <summary>
        /// Raised once per batch change with all changed values, where DataChanged carries a single
        /// value.
        /// </summary>
        public event EventHandler<DataCacheEventArgs<TValue[]>> DataChanges;

        public void Add(string clientId, TValue data)
        {
            // Add throws on a duplicate index or name, and DataAdded is then not raised; events
            // here are raised after the cache lock is released.
            Add(data);

            OnDataAdded(clientId, data);
        }

        public void Remove(string clientId, string name)
        {
            var val = InternalRemove(name);

            // DataRemoved is raised only when the removal returned a non-null value.
            if (val != null)
            {
                OnDataRemoved(clientId, val);
            }
        }

        public void Remove(string clientId, TIdx index)
        {
            var val = InternalRemove(index);

            if (val != null)
            {
                OnDataRemoved(clientId, val);
            }
        }

        public void Change(string clientId, string name, Func<TValue, bool> changeAction)
        {
            var val = InternalChange(name, changeAction);

            // DataChanged is raised only when the value exists and changeAction returned true.
            if (val != null)
            {
                OnDataChanged(clientId, val);
            }
        }

        public void Change(string clientId, TIdx index, Func<TValue, bool> changeAction)
        {
            var val = InternalChange(index, changeAction);

            if (val != null)
            {
                OnDataChanged(clientId, val);
            }
        }

        public void Change<T>(string clientId, IEnumerable<T> changeDataSet, Func<T, string> getName, Func<T, TValue, bool> changeAction)
        {
            var val = InternalChange(changeDataSet, getName, changeAction);

            // One DataChanges event covers the whole batch, and none is raised when nothing
            // changed.
            if (val.Any())
            {
                OnDataChanges(clientId, val);
            }
        }

        protected virtual void OnDataAdded(string clientId, TValue value)
        {
            DataAdded?.Invoke(this, new DataCacheEventArgs<TValue>
            {
                ModifiedBy = clientId,
                Value = value
            });
        }

        protected virtual void OnDataChanged(string clientId, TValue value)
        {
            DataChanged?.Invoke(this, new DataCacheEventArgs<TValue>
            {
                ModifiedBy = clientId,
                Value = value
            });
        }

        protected virtual void OnDataChanges(string clientId, IEnumerable<TValue> values)
        {
            // The values are copied into an array for the event.
            DataChanges?.Invoke(this, new DataCacheEventArgs<TValue[]>
            {
                ModifiedBy = clientId,
                Value = values.ToArray()
            });
        }

        protected virtual void OnDataRemoved(string clientId, TValue value)
        {
            DataRemoved?.Invoke(this, new DataCacheEventArgs<TValue>
            {
                ModifiedBy = clientId,
                Value = value
            });
        }
    }
    #endregion
}
