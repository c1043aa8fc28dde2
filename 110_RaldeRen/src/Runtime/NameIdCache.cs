/*
 * Keeps a two-way map between names and IDs in two dictionaries guarded by one lock. Lookups work
 * in either direction, removal by either key deletes the pair from both maps, and GetOrAddIfValid
 * creates and stores a missing pair only when it passes an optional check.
 */
using System;
using System.Collections.Generic;

namespace RaldeRen.Runtime
{
    internal class NameIdCache<TId>
    {
        private readonly object rootlock = new object();
        private readonly Dictionary<string, TId> nameToiIds = new Dictionary<string, TId>();
        private readonly Dictionary<TId, string> idToNames = new Dictionary<TId, string>();

        public bool Created
        {
            get
            {
                lock (rootlock)
                {
                    // True only when both maps hold entries.
                    return nameToiIds.Count != 0 && idToNames.Count != 0;
                }
            }
        }

        public void Add(string name, TId id)
        {
            lock (rootlock)
            {
                // An ID already mapped keeps its old name and the call is ignored; a new ID whose
                // name is already mapped makes Dictionary.Add throw.
                if (idToNames.ContainsKey(id))
                {
                    return;
                }

                nameToiIds.Add(name, id);
                idToNames.Add(id, name);

                return;
            }
        }

        public TId Remove(string name)
        {
            lock (rootlock)
            {
                if (!nameToiIds.ContainsKey(name))
                {
                    // An unknown name gives default(TId), which cannot be told from a stored
                    // default ID.
                    return default(TId);
                }

                var result = nameToiIds[name];

                nameToiIds.Remove(name);
                idToNames.Remove(result);

                return result;
            }
        }

        public string Remove(TId id)
        {
            lock (rootlock)
            {
                if (!idToNames.ContainsKey(id))
                {
                    // An unknown ID gives an empty string rather than null, unlike TryGetName.
                    return string.Empty;
                }

                var result = idToNames[id];

                idToNames.Remove(id);
                nameToiIds.Remove(result);

                return result;
            }
        }

        public bool TryGetName(TId id, out string name)
        {
            lock (rootlock)
            {
                if (!idToNames.ContainsKey(id))
                {
                    name = null;
                    return false;
                }
                name = idToNames[id];

                return true;
            }
        }

        public bool TryGetId(string name, out TId id)
        {
            lock (rootlock)
            {
                if (!nameToiIds.ContainsKey(name))
                {
                    id = default(TId);
                    return false;
                }

                id = nameToiIds[name];

                return true;
            }
        }

        public void Clear()
        {
            lock (rootlock)
            {
                nameToiIds.Clear();
                idToNames.Clear();
            }
        }

        #region GetOrAddIfValid
        public TId GetOrAddIfValid(string name, Func<string, TId> createFunc, Func<TId, bool> validateFunc)
        {
            lock (rootlock)
            {
                if (nameToiIds.ContainsKey(name))
                {
                    return nameToiIds[name];
                }

                // A missing name gets its ID from createFunc, which is stored only when
                // validateFunc accepts it or is null; otherwise default(TId) is returned after the
                // lock is released. Dictionary.Add throws when the created ID already belongs to
                // another name.
                var val = createFunc(name);
                if (validateFunc?.Invoke(val) ?? true)
                {
                    nameToiIds.Add(name, val);
                    idToNames.Add(val, name);

                    return val;
                }
            }

            return default(TId);
        }

        public string GetOrAddIfValid(TId id, Func<TId, string> createFunc, Func<string, bool> validateFunc)
        {
            lock (rootlock)
            {
                if (idToNames.ContainsKey(id))
                {
                    return idToNames[id];
                }

                // Same rule in reverse: a rejected name gives null, and a created name already
                // mapped to another ID makes Dictionary.Add throw.
                var val = createFunc(id);
                if (validateFunc?.Invoke(val) ?? true)
                {
                    nameToiIds.Add(val, id);
                    idToNames.Add(id, val);

                    return val;
                }
            }

            return null;
        }
        #endregion
    }
}
