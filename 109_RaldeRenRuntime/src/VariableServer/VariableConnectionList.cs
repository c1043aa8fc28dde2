/*
 * Indexes variable connections twice, by name and by handle, in two concurrent dictionaries that
 * GetOrAdd and Remove update together. Lookups by either key return null when the key is absent,
 * and enumeration walks the by-name entries.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace RaldeRen.Runtime.VariableServer
{
    internal class VariableConnectionList :IEnumerable<VariableConnection>
    {
        internal VariableConnection this[string variableName]
        {
            get
            {
                if (!stringList.TryGetValue(variableName, out var connection))
                {
                    return null;
                }
                return connection;
            }
        }

        internal VariableConnection this[uint itemHandle]
        {
            get
            {
                if (!handleList.TryGetValue(itemHandle, out VariableConnection connection))
                {
                    return null;
                }
                return connection;
            }
        }

        internal bool Contains(uint itemHandle)
        {
            return handleList.ContainsKey(itemHandle);
        }

        internal bool Contains(string variableName)
        {
            return stringList.ContainsKey(variableName);
        }

        IEnumerator<VariableConnection> IEnumerable<VariableConnection>.GetEnumerator()
        {
            // Enumerates only the by-name dictionary, so a connection absent from the handle index
            // still appears here.
            return stringList.Values.GetEnumerator();
        }

        internal void Remove(VariableConnection connection)
        {
            stringList.TryRemove(connection.VariableName, out _);
            handleList.TryRemove(connection.VariableHandle, out _);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return stringList.Values.GetEnumerator();
        }

        /// <summary>
        /// The factory runs inside the by-name GetOrAdd when the name is absent, and it also adds
        /// the new connection to the handle index. TryAdd keeps only the first connection per
        /// handle, so several unresolved names that share handle 0 are all reachable by name but
        /// only one by handle.
        /// </summary>
        public VariableConnection GetOrAdd(string variableName, Func<string, VariableConnection> func)
        {
           return stringList.GetOrAdd(variableName, name => {
                var connection = func(name);
                handleList.TryAdd(connection.VariableHandle, connection);
                return connection;
                }
            );
        }

        private readonly ConcurrentDictionary<uint, VariableConnection> handleList =
            new ConcurrentDictionary<uint, VariableConnection>();
        private readonly ConcurrentDictionary<string, VariableConnection> stringList =
            new ConcurrentDictionary<string, VariableConnection>();
    }
}
