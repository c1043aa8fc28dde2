/*
 * Registers variable objects by full name and also by a numeric handle taken from their position
 * in an append-only list, with every access under one lock. Add registers variables up front and
 * silently skips names that are already taken. A name lookup that misses can create and cache an
 * InternalVariableObject when the same name exists with an "Internal." prefix. GetOrAdd goes a
 * step further: for element addresses such as array or structure members, it checks the address
 * against its base variable and then creates and caches a TransientVariableObject. Entries are
 * only ever appended, so a handle keeps pointing to the same object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.Diagnostics;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Internals.Extensions;
using VariableAddressInfo = RaldeRen.Runtime.Internals.VariableAddressInfo;
using RaldeRen.Runtime.VariableServer.VariableObjects;


namespace RaldeRen.Runtime.VariableServer
{
    internal class VariableObjectCollection
    {
        /// <summary>
        /// Keyed by FullName. The list beside it fixes each object's handle by its position.
        /// </summary>
        private readonly Dictionary<string, IVariableObject> dictionary = new Dictionary<string, IVariableObject>();
        private readonly IList<IVariableObject> variables = new List<IVariableObject>();
        private readonly object variablesLock = new object();

        public void Add(IVariableObject item)
        {
            lock (variablesLock)
            {
                // A duplicate full name is ignored, so the first registration keeps its handle.
                if (dictionary.ContainsKey(item.FullName))
                    return;

                dictionary.Add(item.FullName, item);

                // The handle is derived from the count before the append, which makes it match the
                // index the item is about to occupy.
                item.VariableHandle = variables.Count.IndexToId();
                variables.Add(item);
            }
        }

        internal bool TryGetValue(uint variableHandle, out IVariableObject variable)
        {
            lock (variablesLock)
            {
                // Handles below 1 or above Count are rejected before any index conversion, so 1
                // through Count are the only valid handles.
                if (variableHandle < 1 || variableHandle > variables.Count)
                {
                    variable = null;
                    return false;
                }

                variable = this.variables[variableHandle.IdToIndex()];
                return true;
            }
        }

        internal bool TryGetValue(string variableName, out IVariableObject variable)
        {
            // Null and empty names are rejected without taking the lock.
            if (string.IsNullOrEmpty(variableName))
            {
                variable = null;
                return false;
            }

            lock (variablesLock)
            {
                if (dictionary.TryGetValue(variableName, out variable))
                    return true;

                // When "Foo" is missing but "Internal.Foo" exists, a wrapper is created, given the
                // next handle and cached under its own FullName, so later lookups can find it
                // directly.
                if (dictionary.TryGetValue("Internal." + variableName, out var baseVariable))
                {
                    variable = new InternalVariableObject(baseVariable, variableName);
                    variable.VariableHandle = variables.Count.IndexToId();
                    dictionary.Add(variable.FullName, variable);
                    variables.Add(variable);
                    return true;
                }

                return false;
            }
        }

        

        public bool Contains(string variableName)
        {
            if (string.IsNullOrEmpty(variableName))
                return false;

            lock (variablesLock)
            {
                if (this.dictionary.ContainsKey(variableName))
                    return true;

                // A trailing '}' marks an addressed element. It counts as present if either its
                // object name or its base variable name is registered.
                if (variableName[variableName.Length - 1] == '}')
                {
                    var varInfo = new VariableAddressInfo(variableName);
                    if (this.dictionary.ContainsKey(varInfo.VariableObjectName)
                        || this.dictionary.ContainsKey(varInfo.BaseVariableName))
                    {
                        return true;
                    }
                }
            }

            // The retry with the "Internal." prefix happens at most once, because the prefixed
            // name starts with "Internal" and ends the recursion.
            return !variableName.StartsWith("Internal") && this.Contains("Internal." + variableName);
        }

        /// <summary>
        /// On success this returns the variable with a null address info. On failure it returns a
        /// null variable with the parsed address info, so the caller can still inspect the request.
        /// </summary>
        public (IVariableObject variable, VariableAddressInfo varInfo) GetOrAdd(string variableName)
        {
            lock (variablesLock)
            {
                // This nested call takes variablesLock again, which works because Monitor locks
                // are reentrant on the same thread. It can itself create an internal wrapper.
                if (TryGetValue(variableName, out var variable))
                    return (variable, null);

                var varInfo = new VariableAddressInfo(variableName);

                // A structure element must have its own object name registered. Any other address
                // resolves through its base variable name.
                if (varInfo.IsStructureElementType)
                {
                    if (!TryGetValue(varInfo.VariableObjectName, out variable))
                    {
                        RuntimeServerAsync<ProjectFileModel.VariableSystem, VariableServerTraceGroups>.TraceSource.WriteLine(DebugTraceLevel.Detail, VariableServerTraceGroups.VariableInfo,
                            $"Variable name '{variableName}' is not registered as leaf or root variable Element.");
                        return (null, varInfo);
                    }
                }
                else if (!TryGetValue(varInfo.BaseVariableName, out variable))
                {
                    RuntimeServerAsync<ProjectFileModel.VariableSystem, VariableServerTraceGroups>.TraceSource.WriteLine(DebugTraceLevel.Warning, VariableServerTraceGroups.VariableInfo,
                        $"Unknown variable name '{variableName}'");
                    return (null, varInfo);
                }

                // A base variable configured as a single power tag refuses every derived element
                // access.
                if (variable.VariableInstance.SinglePowerTag)
                {
                    RuntimeServerAsync<ProjectFileModel.VariableSystem, VariableServerTraceGroups>.TraceSource.WriteLine(DebugTraceLevel.Warning, VariableServerTraceGroups.VariableInfo,
                        $"Access to '{variableName}' variables is denied, '{variable.VariableInstance.FullName}' is configured as single powertag");
                    return (null, varInfo);
                }

                // Indexing syntax on a base variable that is not an array is rejected.
                if (varInfo.IsArrayElementType && !variable.ValueInstance.IsArray)
                {
                    RuntimeServerAsync<ProjectFileModel.VariableSystem, VariableServerTraceGroups>.TraceSource.WriteLine(DebugTraceLevel.Warning, VariableServerTraceGroups.VariableInfo,
                        $"Invalid variable name '{variableName}', '{variable.ValueInstance.FullName}' is not an array!");
                    return (null, varInfo);
                }

                if (!ProcessValueTypeHelper.IsVariableAssignable(varInfo, variable))
                {
                    RuntimeServerAsync<ProjectFileModel.VariableSystem, VariableServerTraceGroups>.TraceSource.WriteLine(DebugTraceLevel.Warning, VariableServerTraceGroups.VariableInfo,
                        $"Invalid variable name '{variableName}'");
                    return (null, varInfo);
                }

                // The transient object shares the base variable's ValueInstance, takes the next
                // handle and is cached, so a repeat call returns it through TryGetValue at the
                // top.
                var transientVariable = new TransientVariableObject(variable.ValueInstance, varInfo);
                transientVariable.VariableHandle = variables.Count.IndexToId();
                this.dictionary.Add(transientVariable.FullName, transientVariable);
                this.variables.Add(transientVariable);

                RuntimeServerAsync<ProjectFileModel.VariableSystem, VariableServerTraceGroups>.TraceSource.WriteLine(DebugTraceLevel.Detail, VariableServerTraceGroups.VariableInfo,
                    $"Creating transient variable object of '{variableName}' with handle {transientVariable.VariableHandle} and type {transientVariable.DataType}");
                return (transientVariable, null);
            }
        }

        public IVariableObject[] GetVariables(Func<IVariableObject, bool> filter)
        {
            lock (variablesLock)
            {
                // The filter runs inside the lock and the result is copied into an array, so
                // callers can enumerate it without holding the lock.
                return variables.Where(filter).ToArray();
            }
        }
    }
}
