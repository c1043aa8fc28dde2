/*
 * Keeps the client's view of the server's variables. Names are turned into server handles on
 * demand, and the handles, infos, Variable objects and unit classes are cached by name or ID.
 * Observers are listed by name beside a cache of each attached name's latest value, which attach
 * reads, the client's own writes and the server's change notifications keep current. Reads serve
 * cached names locally and ask the server by handle for the rest. Attach and detach only reach the
 * server for a name's first or last observer. StartAsync registers the change handler, and
 * ResumeAsync refetches handles before it re-registers and re-attaches every observed name.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Async;
using RaldeRen.Diagnostics;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.System.DataAccess
{
    /// <summary>
    /// The client's variable manager: resolves names to server handles, reads and writes raw
    /// values, and attaches observers; the server's value changes go to the attached observers
    /// and to <see cref="ValuesChanged"/>. One <see cref="Variable"/> object is kept per name.
    /// </summary>
    internal sealed class VariableManager : IVariableManager, IDisposable
    {
        /// <summary>
        /// Shared by every instance; it traces writes that got no server result, attaches the
        /// server refused and observers that threw.
        /// </summary>
        internal static readonly DebugTraceSource<VariableManagerDebugFlags> TraceSource = new DebugTraceSource<VariableManagerDebugFlags>(nameof(VariableManager));

        /// <summary>
        /// Every server call goes through this client; where it hands back a null task, the code
        /// substitutes a task yielding null, and callers treat that null as a failed call.
        /// </summary>
        private readonly IServerRuntimeClient client;
        /// <summary>
        /// Serializes whole attach and detach calls across their awaits; without it, two attaches
        /// of the same new name could both find it unobserved and attach it twice on the server.
        /// </summary>
        private readonly AsyncLock attachLock = new AsyncLock();
        /// <summary>
        /// Kept in step with namesByHandle by AddHandle; both are cleared on resume, because
        /// handles are valid only for the loaded project.
        /// </summary>
        private readonly ConcurrentDictionary<string, uint> handlesByName = new ConcurrentDictionary<string, uint>();
        private readonly ConcurrentDictionary<uint, string> namesByHandle = new ConcurrentDictionary<uint, string>();
        /// <summary>
        /// Infos by full name; entries are only added here, and a resume does not clear them.
        /// </summary>
        private readonly ConcurrentDictionary<string, RemVariableInfo> infos = new ConcurrentDictionary<string, RemVariableInfo>();
        /// <summary>
        /// One Variable per name, added with GetOrAdd so concurrent lookups share one object.
        /// </summary>
        private readonly ConcurrentDictionary<string, Variable> variables = new ConcurrentDictionary<string, Variable>();
        /// <summary>
        /// Unit classes by server ID; Dispose disposes and clears them.
        /// </summary>
        private readonly ConcurrentDictionary<int, UnitClass> unitClasses = new ConcurrentDictionary<int, UnitClass>();
        /// <summary>
        /// Not a concurrent dictionary, so every access is under lock(observers); a name is a key
        /// only while its list holds at least one observer, since detach removes emptied lists.
        /// </summary>
        private readonly Dictionary<string, List<IVariableValueChangeObserver>> observers = new Dictionary<string, List<IVariableValueChangeObserver>>();
        /// <summary>
        /// Latest value per name, seeded by attach reads and updated by every notification for a
        /// known handle; it is cleared for a name when its last observer detaches.
        /// </summary>
        private readonly VariableValueCache valueCache = new VariableValueCache();
        /// <summary>
        /// Only set inside the adapter action, so it stays false when that action does not run and
        /// a later call tries again.
        /// </summary>
        private bool handlerRegistered;

        public event EventHandler<ValuesChangedEventArgs> ValuesChanged;

        public VariableManager(IServerRuntimeClient client)
        {
            this.client = client;
        }

        #region ISystemManager

        public Task StartAsync(CancellationToken cancellationToken)
        {
            // No observers are attached here; only the change handler is registered.
            RegisterChangeHandler();
            return Task.CompletedTask;
        }

        public Task SuspendAsync()
        {
            // The server forgets handler and attachments with the connection; the observers stay
            // listed and are attached again on resume.
            handlerRegistered = false;
            return Task.CompletedTask;
        }

        public async Task ResumeAsync()
        {
            // Handles are given out per loaded project, so they are fetched again.
            handlesByName.Clear();
            namesByHandle.Clear();
            // Runs after the flag was reset by SuspendAsync, so the handler is registered again on
            // the new connection.
            RegisterChangeHandler();

            string[] attachedNames;
            lock (observers)
            {
                // The keys are copied under the lock, so the server call below runs without
                // holding it.
                attachedNames = observers.Keys.ToArray();
            }

            if (attachedNames.Length > 0)
            {
                // The observers are already listed, so the server attach is redone directly
                // instead of through AttachAndGetRawValuesAsync, which would skip names that
                // already have observers. It also refills namesByHandle, which HandleValuesChanged
                // needs to route the values.
                var values = await AttachOnServerAsync(attachedNames).ConfigureAwait(false);
                if (values != null)
                {
                    // Passing the values through the change path updates the cache and every
                    // observer with source Attached; null entries (names the server no longer
                    // knows) are dropped first.
                    HandleValuesChanged(values.Where(v => v != null).Select(v => ToChange(v, RemChangeSources.Attached)).ToArray());
                }
            }
        }

        private void RegisterChangeHandler()
        {
            if (handlerRegistered)
            {
                return;
            }

            client.ExecuteServerAdapterAction((adapter, clientInfo) =>
            {
                adapter.RegisterVariableValuesChangeHandler(clientInfo, HandleValuesChanged);
                handlerRegistered = true;
            });
        }

        /// <summary>
        /// The client disposes its managers while it holds its connection, which it closes next; the
        /// server forgets the change handler with the connection.
        /// </summary>
        public void Dispose()
        {
            handlerRegistered = false;

            // Disposing and clearing makes a later GetUnitClassAsync build fresh unit classes; the
            // observers and the value cache are left as they are.
            foreach (var unitClass in unitClasses.Values)
            {
                unitClass.Dispose();
            }

            unitClasses.Clear();
        }

        #endregion

        #region Names, handles and infos

        public async Task<string> GetVariableNameAsync(uint variableHandle)
        {
            // On a miss the server's answer is returned but not stored, so a repeated lookup of
            // the same handle asks the server again.
            if (namesByHandle.TryGetValue(variableHandle, out var name))
            {
                return name;
            }

            var names = await client.ExecuteServerAdapterFunction((adapter, clientInfo) => adapter.GetVariableNamesAsync(clientInfo, new[] { variableHandle })).ConfigureAwait(false);
            return names?.FirstOrDefault();
        }

        public async Task<string> GetVariableAddressAsync(string variableName)
        {
            var handles = await GetHandlesAsync(new[] { variableName }).ConfigureAwait(false);
            // GetHandlesAsync yields 0 for a name the server doesn't know, so such a name returns
            // null without an address request.
            if (handles[0] == 0)
            {
                return null;
            }

            var addresses = await client.ExecuteServerAdapterFunction((adapter, clientInfo) => adapter.GetVariableAddressesAsync(clientInfo, handles)).ConfigureAwait(false);
            return addresses?.FirstOrDefault();
        }

        public Task<RemVariableTypeInfo[]> GetVariableTypeInfosAsync(string[] variableNames)
        {
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) => adapter.GetVariableTypeInfosAsync(clientInfo, variableNames)) ?? Task.FromResult<RemVariableTypeInfo[]>(null);
        }

        public async Task<RemVariableInfo> GetVariableInfoAsync(string variableFullName)
        {
            // Indexing [0] is safe because GetVariableInfosAsync returns exactly one slot per
            // name.
            return (await GetVariableInfosAsync(new[] { variableFullName }).ConfigureAwait(false))[0];
        }

        /// <summary>
        /// One info per name, at the name's position; null for a name the server doesn't know.
        /// </summary>
        public async Task<RemVariableInfo[]> GetVariableInfosAsync(IEnumerable<string> variableFullNames)
        {
            // A null sequence is treated as empty and gives an empty array.
            var names = variableFullNames?.ToArray() ?? new string[0];
            // Only distinct, non-null names missing from the cache are fetched; for ["a","b","a"]
            // with "b" cached, the request is ["a"].
            var missing = names.Where(n => n != null && !infos.ContainsKey(n)).Distinct().ToArray();

            if (missing.Length > 0)
            {
                var fetched = await (client.ExecuteServerAdapterFunction((adapter, clientInfo) => adapter.GetFullVariableInfoAsync(clientInfo, missing)) ?? Task.FromResult<RemVariableInfo[]>(null)).ConfigureAwait(false);
                // The server's answers are matched to missing by position; a null or shorter
                // answer leaves the remaining names uncached, and they come out null.
                for (var i = 0; i < missing.Length && fetched != null && i < fetched.Length; i++)
                {
                    var info = fetched[i];
                    if (info == null)
                    {
                        continue;
                    }

                    infos[missing[i]] = info;
                    // The handle is stored as well, so later reads and writes of the name skip the
                    // handle request; 0 means the info carries no handle.
                    if (info.VariableHandle != 0)
                    {
                        AddHandle(missing[i], info.VariableHandle);
                    }
                }
            }

            // Built from the cache, so the positions and duplicates of the input are kept.
            return names.Select(n => n != null && infos.TryGetValue(n, out var info) ? info : null).ToArray();
        }

        private void AddHandle(string name, uint handle)
        {
            // Overwrites both directions, so the latest pair for a name wins.
            handlesByName[name] = handle;
            namesByHandle[handle] = name;
        }

        /// <summary>
        /// Handles at the names' positions; 0 for a name the server doesn't know.
        /// </summary>
        private async Task<uint[]> GetHandlesAsync(string[] variableNames)
        {
            // Null and empty names are never sent and always come out 0.
            var missing = variableNames.Where(n => !string.IsNullOrEmpty(n) && !handlesByName.ContainsKey(n)).Distinct().ToArray();
            if (missing.Length > 0)
            {
                var handles = await (client.ExecuteServerAdapterFunction((adapter, clientInfo) => adapter.GetVariableHandlesAsync(clientInfo, missing)) ?? Task.FromResult<uint[]>(null)).ConfigureAwait(false);
                for (var i = 0; i < missing.Length && handles != null && i < handles.Length; i++)
                {
                    // A 0 answer is not stored, so a name the server doesn't know is asked for
                    // again on every call.
                    if (handles[i] != 0)
                    {
                        AddHandle(missing[i], handles[i]);
                    }
                }
            }

            // Looked up in the map after the fetch, so for ["a","","b"] the result is [ha, 0, hb].
            return variableNames.Select(n => !string.IsNullOrEmpty(n) && handlesByName.TryGetValue(n, out var handle) ? handle : 0u).ToArray();
        }

        #endregion

        #region Variables and unit classes

        public async Task<IVariable> GetVariableAsync(string variableName)
        {
            return (await GetVariablesAsync(new[] { variableName }).ConfigureAwait(false))[0];
        }

        /// <summary>
        /// One variable per name, at the name's position; null for a name the server doesn't know.
        /// </summary>
        public async Task<IVariable[]> GetVariablesAsync(IEnumerable<string> variableNames)
        {
            var names = variableNames?.ToArray() ?? new string[0];
            var variableInfos = await GetVariableInfosAsync(names).ConfigureAwait(false);
            var result = new IVariable[names.Length];

            for (var i = 0; i < names.Length; i++)
            {
                // An unknown name leaves its slot null and creates no Variable.
                if (variableInfos[i] == null)
                {
                    continue;
                }

                if (!variables.TryGetValue(names[i], out var variable))
                {
                    // Both unit classes are resolved before the Variable is added to the map; if
                    // two callers race, both build one, but only the first stored is kept.
                    var created = new Variable(variableInfos[i], client)
                    {
                        DisplayUnitClass = await GetUnitClassAsync(variableInfos[i].DisplayUnitClass).ConfigureAwait(false),
                        ProcessUnitClass = await GetUnitClassAsync(variableInfos[i].ProcessUnitClass).ConfigureAwait(false)
                    };
                    variable = variables.GetOrAdd(names[i], created);
                    // Awaits the stored variable, which may be another caller's rather than the
                    // one just created.
                    await variable.Initialization.ConfigureAwait(false);
                }

                result[i] = variable;
            }

            return result;
        }

        private async Task<IUnitClass> GetUnitClassAsync(RemUnitClass remUnitClass)
        {
            if (remUnitClass == null)
            {
                return null;
            }

            // One UnitClass per server ID; InitializeAsync is awaited on each lookup, including
            // for an existing instance.
            var unitClass = unitClasses.GetOrAdd(remUnitClass.ID, _ => new UnitClass(remUnitClass, client));
            await unitClass.InitializeAsync().ConfigureAwait(false);
            return unitClass;
        }

        public async Task<IUnitClass> GetDisplayUnitClassAsync(string variableName)
        {
            var remUnitClass = await (client.ExecuteServerAdapterFunction((adapter, clientInfo) => adapter.GetDisplayUnitClassAsync(clientInfo, variableName)) ?? Task.FromResult<RemUnitClass>(null)).ConfigureAwait(false);
            return await GetUnitClassAsync(remUnitClass).ConfigureAwait(false);
        }

        public async Task<IUnitClass> GetProcessUnitClassAsync(string variableName)
        {
            var remUnitClass = await (client.ExecuteServerAdapterFunction((adapter, clientInfo) => adapter.GetProcessUnitClassAsync(clientInfo, variableName)) ?? Task.FromResult<RemUnitClass>(null)).ConfigureAwait(false);
            return await GetUnitClassAsync(remUnitClass).ConfigureAwait(false);
        }

        /// <summary>
        /// A unit class this client already uses, found by name; the server gives unit classes out
        /// per variable only.
        /// </summary>
        public Task<IUnitClass> GetDisplayUnitClassByNameAsync(string unitClassName)
        {
            // An exact name match over the unit classes cached so far; null when no cached one
            // matches.
            return Task.FromResult<IUnitClass>(unitClasses.Values.FirstOrDefault(uc => uc.Name == unitClassName));
        }

        public Task<RemUnit> GetUnitAsync(int unitID, int switchID)
        {
            return client.ExecuteServerAdapterFunction((adapter, clientInfo) => adapter.GetUnitAsync(clientInfo, unitID, switchID)) ?? Task.FromResult<RemUnit>(null);
        }

        #endregion

        #region Read

        public async Task<object> GetRawValueAsync(string variableName, bool avoidCache = false)
        {
            return (await GetRawValuesAsync(new[] { variableName }, avoidCache).ConfigureAwait(false))[0];
        }

        public async Task<object[]> GetRawValuesAsync(string[] variableNames, bool avoidCache = false)
        {
            var values = await GetRawVariableValuesAsync(variableNames, avoidCache).ConfigureAwait(false);
            // An unknown name gives a null RemVariableValue, so its raw value is null too.
            return values.Select(v => v?.Value).ToArray();
        }

        public async Task<RemVariableValue> GetRawVariableValueAsync(string variableName, bool avoidCache = false)
        {
            return (await GetRawVariableValuesAsync(new[] { variableName }, avoidCache).ConfigureAwait(false))[0];
        }

        /// <summary>
        /// Values at the names' positions; null for an unknown name. Attached variables are read
        /// from the cache of the server's change notifications unless avoidCache is set.
        /// </summary>
        public async Task<RemVariableValue[]> GetRawVariableValuesAsync(string[] variableNames, bool avoidCache = false)
        {
            variableNames = variableNames ?? new string[0];
            var result = new RemVariableValue[variableNames.Length];
            var toRead = new List<int>();

            for (var i = 0; i < variableNames.Length; i++)
            {
                // Only names with a cache entry are served here, which are the attached names and
                // any other known handle the server notified.
                if (!avoidCache && variableNames[i] != null && valueCache.TryGetValue(variableNames[i], out var cached))
                {
                    // The cached entry is turned back into a RemVariableValue, so cached and
                    // server-read slots have the same shape.
                    result[i] = cached.ToValue();
                }
                else
                {
                    // Indexes into variableNames are kept, so server answers can be written back
                    // to their original positions.
                    toRead.Add(i);
                }
            }

            if (toRead.Count == 0)
            {
                return result;
            }

            var handles = await GetHandlesAsync(toRead.Select(i => variableNames[i]).ToArray()).ConfigureAwait(false);
            // Pairs each pending index with its handle and drops unknown names; for ["a","b","c"]
            // with "a" cached and "b" unknown, toRead is [1,2], handles [0,h] and known [(2,h)].
            var known = toRead.Zip(handles, (index, handle) => (index, handle)).Where(x => x.handle != 0).ToArray();
            if (known.Length == 0)
            {
                return result;
            }

            // avoidCache is passed on to the server as well.
            var readResult = await (client.ExecuteServerAdapterFunction((adapter, clientInfo) => adapter.ReadVariableValuesAsync(clientInfo, known.Select(x => x.handle).ToArray(), avoidCache, false)) ?? Task.FromResult<RemReadVariableValuesResult>(null)).ConfigureAwait(false);
            var readValues = readResult?.VariableValues;
            // Server values are matched to known by position; missing answers leave their slots
            // null.
            for (var i = 0; i < known.Length && readValues != null && i < readValues.Length; i++)
            {
                result[known[i].index] = readValues[i];
            }

            return result;
        }

        public async Task<bool> GetBitAsync(string variableName, int bitNumber, bool avoidCache = false)
        {
            var value = await GetRawValueAsync(variableName, avoidCache).ConfigureAwait(false);
            // For value 6 (binary 110) and bit 1, (6 >> 1) & 1 is 1, so true; for bit 0 it is 0,
            // so false. A null value gives false.
            return value != null && ((Convert.ToUInt64(value) >> bitNumber) & 1UL) == 1UL;
        }

        #endregion

        #region Write

        public async Task<bool> SetRawValueAsync(string variableName, object newValue)
        {
            return (await SetRawVariableValueAsync(variableName, newValue).ConfigureAwait(false))?.Succeeded ?? false;
        }

        public async Task<bool[]> SetRawValuesAsync(string[] variableNames, object[] newValues)
        {
            // Handles are looked up here so the result can be mapped per name; the write below
            // finds them in the map without asking the server again.
            var handles = await GetHandlesAsync(variableNames).ConfigureAwait(false);
            var result = await SetRawVariableValuesAsync(variableNames.Zip(newValues, (name, value) => (name, value)).ToArray()).ConfigureAwait(false);

            // A variable succeeded when it is known and the server reports no error for its handle.
            return handles.Select(handle => handle != 0 && result != null &&
                                            (result.ErrorCodes == null || !result.ErrorCodes.Any(e => e.VariableHandle == handle && e.ErrorCode != RemVariableValueErrorCode.Succeeded)))
                          .ToArray();
        }

        public Task<RemWriteVariableValuesResult> SetRawVariableValueAsync(string variableName, object newValue)
        {
            return SetRawVariableValuesAsync(new[] { (variableName, newValue) });
        }

        /// <summary>
        /// Writes the known variables in one call; an unknown name is reported with
        /// InvalidHandle in its place and makes the whole result fail.
        /// </summary>
        public async Task<RemWriteVariableValuesResult> SetRawVariableValuesAsync((string variableName, object newValue)[] variabeValues)
        {
            // Handles come back at the names' positions, which the lines below rely on to pair
            // names with values.
            var handles = await GetHandlesAsync(variabeValues.Select(v => v.variableName).ToArray()).ConfigureAwait(false);
            // One InvalidHandle code with handle 0 for each unknown name; these are the error
            // codes returned if the server call fails.
            var unknown = variabeValues.Where((v, i) => handles[i] == 0)
                .Select(v => new RemVariableErrorCode { VariableHandle = 0, ErrorCode = RemVariableValueErrorCode.InvalidHandle })
                .ToArray();

            // Unknown names are dropped here and never reach the server.
            var valueHandles = variabeValues.Select((v, i) => new RemValueHandle { VariableHandle = handles[i], Value = v.newValue, ChangeSource = RemChangeSources.Application })
                .Where(vh => vh.VariableHandle != 0)
                .ToArray();

            // With no known name, a success result is made without a server call; any unknown
            // names still turn it into a failure below.
            var result = valueHandles.Length == 0
                ? new RemWriteVariableValuesResult { Succeeded = true, ErrorCodes = new RemVariableErrorCode[0] }
                : await (client.ExecuteServerAdapterFunction((adapter, clientInfo) => adapter.WriteVariableValuesAsync(clientInfo, valueHandles, false)) ?? Task.FromResult<RemWriteVariableValuesResult>(null)).ConfigureAwait(false);

            // A null result means the server call did not run, so nothing is sent to observers.
            if (result == null)
            {
                TraceSource.WriteLine(DebugTraceLevel.Info, VariableManagerDebugFlags.SetValues, "Writing variables failed: not connected");
                return new RemWriteVariableValuesResult { Succeeded = false, ErrorCodes = unknown };
            }

            // The server doesn't send a client's own write back to it: the written values of the
            // attached variables go to their observers here.
            HandleValuesChanged(valueHandles
                .Where(vh => result.ErrorCodes?.Any(e => e.VariableHandle == vh.VariableHandle && e.ErrorCode != RemVariableValueErrorCode.Succeeded) != true)
                .Select(vh => (vh, cached: namesByHandle.TryGetValue(vh.VariableHandle, out var name) && valueCache.TryGetValue(name, out var c) ? c : null))
                .Where(x => x.cached != null)
                .Select(x => new RemVariableValueChange { VariableHandle = x.vh.VariableHandle, Value = x.vh.Value, Quality = x.cached.Quality, Timestamp = DateTime.Now, ChangeSource = RemChangeSources.Application })
                .ToArray());

            if (unknown.Length > 0)
            {
                // One code a name in the order asked, as the server answers: each unknown name's
                // code stands between the server's codes for the known ones.
                var serverCodes = new Queue<RemVariableErrorCode>(result.ErrorCodes ?? new RemVariableErrorCode[0]);
                // Set to false whatever the server reported, because at least one name was
                // unknown.
                result.Succeeded = false;
                // For names [a,x,b] with x unknown and server codes [ca,cb], the result is [ca,
                // InvalidHandle, cb]; if the server sent fewer codes than known names, the rest of
                // the known slots are null.
                result.ErrorCodes = handles.Select(handle => handle != 0
                        ? (serverCodes.Count > 0 ? serverCodes.Dequeue() : null)
                        : new RemVariableErrorCode { VariableHandle = 0, ErrorCode = RemVariableValueErrorCode.InvalidHandle })
                    .ToArray();
            }

            return result;
        }

        public async Task<bool> SetBitAsync(string variableName, int bitNumber, bool newValue)
        {
            return (await SetVariableBitAsync(variableName, bitNumber, newValue).ConfigureAwait(false))?.Succeeded ?? false;
        }

        public Task<RemWriteVariableValuesResult> SetVariableBitAsync(string variableName, int bitNumber, bool newValue)
        {
            return SetVariableBitsAsync(new[] { (variableName, bitNumber, newValue) });
        }

        /// <summary>
        /// Reads each variable's current value from the server, sets or clears the bits and writes
        /// the values back in their own type.
        /// </summary>
        public async Task<RemWriteVariableValuesResult> SetVariableBitsAsync((string variableName, int bitNumber, bool newValue)[] variableBitInfos)
        {
            // Each variable is read once, with the cache bypassed, so the bits change the server's
            // current value.
            var names = variableBitInfos.Select(b => b.variableName).Distinct().ToArray();
            var values = await GetRawValuesAsync(names, true).ConfigureAwait(false);
            var writes = new List<(string, object)>();

            for (var i = 0; i < names.Length; i++)
            {
                var current = values[i];
                // A null value (unknown or unread name) starts from 0.
                var bits = current == null ? 0UL : Convert.ToUInt64(current);
                foreach (var bitInfo in variableBitInfos.Where(b => b.variableName == names[i]))
                {
                    // Applied in the order given; for 5 (binary 101), setting bit 1 gives 7, then
                    // clearing bit 0 gives 6.
                    bits = bitInfo.newValue ? bits | (1UL << bitInfo.bitNumber) : bits & ~(1UL << bitInfo.bitNumber);
                }

                // Converted back to the value's own type so the server gets the type it sent; a
                // null value is written as a ulong.
                writes.Add((names[i], current == null ? bits : Convert.ChangeType(bits, current.GetType())));
            }

            return await SetRawVariableValuesAsync(writes.ToArray()).ConfigureAwait(false);
        }

        #endregion

        #region Attach and detach

        public async Task<bool> AttachAsync(IEnumerable<IVariableValueChangeObserver> changeObservers)
        {
            var values = await AttachAndGetRawValuesAsync(changeObservers).ConfigureAwait(false);
            // True only when every observer got a value; an empty or null input gives true.
            return values != null && values.All(v => v != null);
        }

        public Task<bool> AttachAsync(IVariableValueChangeObserver changeObserver, bool useDeferredActivation = false)
        {
            return AttachAsync(new[] { changeObserver });
        }

        /// <summary>
        /// Attaches on the server only names that have no observer yet; every observer gets the
        /// current value at once (source Attached), as read by the attach or from the cache.
        /// </summary>
        public async Task<RemVariableValue[]> AttachAndGetRawValuesAsync(IEnumerable<IVariableValueChangeObserver> changeObservers)
        {
            // Null observers are dropped, so the positions in the result follow this filtered
            // list, not the input.
            var observerList = changeObservers?.Where(o => o != null).ToArray() ?? new IVariableValueChangeObserver[0];
            var result = new RemVariableValue[observerList.Length];

            // Held across the server attach, so no detach or other attach interleaves with this
            // one.
            using (await attachLock.LockAsync().ConfigureAwait(false))
            {
                string[] newNames;
                lock (observers)
                {
                    // Only names with no listed observer are attached on the server; the rest
                    // already have an up-to-date cache entry.
                    newNames = observerList.Select(o => o.VariableFullName).Where(n => !observers.ContainsKey(n)).Distinct().ToArray();
                }

                // A null answer means the server attach failed, so nothing is listed and every
                // slot of the result stays null.
                var readValues = newNames.Length == 0 ? new RemVariableValue[0] : await AttachOnServerAsync(newNames).ConfigureAwait(false);
                if (readValues == null)
                {
                    return result;
                }

                for (var i = 0; i < newNames.Length; i++)
                {
                    if (readValues[i] != null)
                    {
                        // Seeds the cache, so the loop below finds newly attached names the same
                        // way as names that were already observed.
                        valueCache.AddOrUpdate(ToChange(readValues[i], RemChangeSources.Attached), newNames[i], readValues[i].Value);
                    }
                }

                for (var i = 0; i < observerList.Length; i++)
                {
                    var observer = observerList[i];
                    // An observer whose name has no cache entry (an unknown name or one the server
                    // gave no value for) is not listed and keeps a null slot.
                    if (!valueCache.TryGetValue(observer.VariableFullName, out var cached))
                    {
                        continue;
                    }

                    lock (observers)
                    {
                        if (!observers.TryGetValue(observer.VariableFullName, out var list))
                        {
                            observers[observer.VariableFullName] = list = new List<IVariableValueChangeObserver>();
                        }

                        // The same observer attached twice is listed once.
                        if (!list.Contains(observer))
                        {
                            list.Add(observer);
                        }
                    }

                    observer.IsAttached = true;
                    result[i] = cached.ToValue();
                    // Each observer gets its value at once, even when its name was already
                    // attached for another observer.
                    observer.Update(ToChange(result[i], RemChangeSources.Attached));
                }
            }

            return result;
        }

        /// <summary>
        /// Attaches the names on the server and reads them; values at the names' positions, null
        /// for an unknown name; null when not connected.
        /// </summary>
        private async Task<RemVariableValue[]> AttachOnServerAsync(string[] names)
        {
            // Handles come back at the names' positions; unknown names get 0.
            var handles = await GetHandlesAsync(names).ConfigureAwait(false);
            var known = handles.Where(h => h != 0).ToArray();
            var result = new RemVariableValue[names.Length];
            if (known.Length == 0)
            {
                return result;
            }

            var readResult = await (client.ExecuteServerAdapterFunction((adapter, clientInfo) => adapter.AttachAndReadAsync(clientInfo, known)) ?? Task.FromResult<RemReadVariableValuesResult>(null)).ConfigureAwait(false);
            if (readResult?.VariableValues == null)
            {
                TraceSource.WriteLine(DebugTraceLevel.Info, VariableManagerDebugFlags.General, "Attaching {0} variable(s) failed", known.Length);
                return null;
            }

            // The server answers in the order of known; this map links each answer to its handle
            // so it can be placed at every name position holding that handle.
            var byHandle = new Dictionary<uint, RemVariableValue>();
            for (var i = 0; i < known.Length && i < readResult.VariableValues.Length; i++)
            {
                byHandle[known[i]] = readResult.VariableValues[i];
            }

            for (var i = 0; i < names.Length; i++)
            {
                if (handles[i] != 0 && byHandle.TryGetValue(handles[i], out var value) && value != null)
                {
                    // The handle is stamped on the value, because ToChange copies it and
                    // HandleValuesChanged finds the name by it.
                    value.VariableHandle = handles[i];
                    result[i] = value;
                }
            }

            return result;
        }

        public Task<bool> DetachAsync(IVariableValueChangeObserver changeObserver)
        {
            return DetachAsync(new[] { changeObserver });
        }

        /// <summary>
        /// A name is detached on the server when its last observer leaves.
        /// </summary>
        public async Task<bool> DetachAsync(IEnumerable<IVariableValueChangeObserver> changeObservers)
        {
            using (await attachLock.LockAsync().ConfigureAwait(false))
            {
                var lastNames = new List<string>();
                lock (observers)
                {
                    foreach (var observer in changeObservers.Where(o => o != null))
                    {
                        // Cleared for every observer passed, even one that was not listed.
                        observer.IsAttached = false;
                        // A name counts as last only when this observer was actually removed and
                        // its list is now empty.
                        if (observers.TryGetValue(observer.VariableFullName, out var list) && list.Remove(observer) && list.Count == 0)
                        {
                            observers.Remove(observer.VariableFullName);
                            lastNames.Add(observer.VariableFullName);
                        }
                    }
                }

                if (lastNames.Count == 0)
                {
                    return true;
                }

                foreach (var name in lastNames)
                {
                    // With the entry removed, later reads of the name go to the server.
                    valueCache.TryRemove(name, out _);
                }

                // The handles come from the map, filled when the names were attached; after a
                // resume, ResumeAsync has refilled it.
                var handles = (await GetHandlesAsync(lastNames.ToArray()).ConfigureAwait(false)).Where(h => h != 0).ToArray();
                if (handles.Length == 0)
                {
                    return true;
                }

                var detachResult = await (client.ExecuteServerAdapterFunction((adapter, clientInfo) => adapter.DetachVariablesAsync(clientInfo, handles)) ?? Task.FromResult<RemDetachResult>(null)).ConfigureAwait(false);
                // A null answer (no server call) gives false.
                return detachResult?.Succeeded ?? false;
            }
        }

        #endregion

        #region Change notifications

        /// <summary>
        /// The server's change notification: updates the cache and each attached observer, then
        /// raises ValuesChanged with the changes of known variables.
        /// </summary>
        private void HandleValuesChanged(RemVariableValueChange[] changes)
        {
            if (changes == null || changes.Length == 0)
            {
                return;
            }

            var valueChanges = new List<VariableValueChange>();
            foreach (var change in changes)
            {
                // A handle not in namesByHandle is skipped entirely: no cache update, no observer
                // call and no event entry.
                if (change == null || !namesByHandle.TryGetValue(change.VariableHandle, out var name))
                {
                    continue;
                }

                // If a Variable exists for the name, its conversion of the raw value goes to the
                // cache; otherwise the raw value does.
                var calculatedValue = variables.TryGetValue(name, out var variable) ? variable.ToValue(change.Value) : change.Value;
                valueChanges.Add(valueCache.AddOrUpdate(change, name, calculatedValue));

                IVariableValueChangeObserver[] targets;
                lock (observers)
                {
                    // Copied under the lock so observers are called without holding it and may
                    // attach or detach from inside Update.
                    targets = observers.TryGetValue(name, out var list) ? list.ToArray() : new IVariableValueChangeObserver[0];
                }

                foreach (var observer in targets)
                {
                    // A throwing observer is traced and does not stop the others or the event.
                    try
                    {
                        observer.Update(change);
                    }
                    catch (Exception ex)
                    {
                        TraceSource.WriteLine(DebugTraceLevel.Error, VariableManagerDebugFlags.Event, "Observer of {0} failed: {1}", name, ex);
                    }
                }
            }

            if (valueChanges.Count > 0)
            {
                // Raised once per notification batch, with one entry for each known change.
                ValuesChanged?.Invoke(this, new ValuesChangedEventArgs { ValueChanges = valueChanges.ToArray() });
            }
        }

        private static RemVariableValueChange ToChange(RemVariableValue value, RemChangeSources source)
        {
            // Used for attach reads, which carry no change source of their own.
            return new RemVariableValueChange
            {
                VariableHandle = value.VariableHandle,
                Value = value.Value,
                Quality = value.Quality,
                Timestamp = value.Timestamp,
                ErrorCode = value.ErrorCode,
                ChangeSource = source
            };
        }

        #endregion

        /// <summary>
        /// The value a variable of the type holds before the server sent one.
        /// </summary>
        internal static object GetDefaultValue(TypeCode dataType)
        {
            switch (dataType)
            {
                case TypeCode.Empty:
                case TypeCode.Object:
                case TypeCode.DBNull:
                    return null;
                case TypeCode.String:
                    return string.Empty;
                case TypeCode.DateTime:
                    return DateTime.MinValue;
                default:
                    // Gives a zero of the type, e.g. 0 for Int32, 0.0 for Double and false for
                    // Boolean.
                    return Convert.ChangeType(0, dataType);
            }
        }
    }
}
