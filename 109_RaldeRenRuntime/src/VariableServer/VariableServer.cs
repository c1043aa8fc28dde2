/*
 * Builds the runtime objects of a variable system from its configuration, runs them through the
 * create, init, activate, deactivate and exit steps of the server life cycle, and answers client
 * requests for variable metadata, reads, writes and change notifications. OnCreateAsync turns each
 * configured variable into an object on its channel; OnInitAsync initializes those objects, then
 * the channel drivers, the connection manager, the unit classes and the group activations.
 * OnActivateAsync starts channel communication, switches on the always-active groups and starts a
 * cycle thread whose callback hands the finished driver jobs to their variables. A client must
 * register a change handler before it can attach, and attach and detach report the variables whose
 * driver activation changed. Reads and writes are grouped per channel so each channel gets one
 * driver call.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Internals.Extensions;
using RaldeRen.Runtime.VariableServer.ClientStub;
using RaldeRen.Runtime.VariableServer.VariableObjects;
using RaldeRen.RuntimeManagement;
using RaldeRen.SystemLogging;

namespace RaldeRen.Runtime.VariableServer
{
    /// <summary>
    /// Server module of the variables: builds the channel, group and variable objects of the
    /// project's variable system, serves reads, writes and change notifications to the clients and
    /// to the other modules (through <see cref="VariableConnectionManager"/>), and runs the driver
    /// update cycle.
    /// </summary>
    public class VariableServer : RuntimeServerAsync<VariableSystem, VariableServerTraceGroups>, IVariableServer, IClientDisconnectedCallback
    {
        /// <summary>
        /// Fallback cycle rate, used when no group has a positive UpdateRate; otherwise the
        /// smallest positive group rate is taken, e.g. groups with 250, 0 and 500 give 250.
        /// </summary>
        private const int DefaultUpdateRate = 100;

        /// <summary>
        /// One change handler per client id, created by RegisterChangeHandlerAsync and removed on
        /// unregister or disconnect; attach and detach answer NotInitialized for a client without
        /// an entry.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, ClientChangeHandler> clientChangeHandlers = new ConcurrentDictionary<Guid, ClientChangeHandler>();
        /// <summary>
        /// Unit class objects keyed by name, filled in OnCreateAsync and then used to connect
        /// variables and to answer the unit class queries by name or by id.
        /// </summary>
        private readonly UnitClassObjectCollection unitClasses = new UnitClassObjectCollection();
        /// <summary>
        /// Activation objects exist only for groups that name a control variable, keyed by group
        /// name.
        /// </summary>
        private readonly VariableGroupActivationCollection groupActivations = new VariableGroupActivationCollection();
        /// <summary>
        /// All created variable objects in channel order and then variable order; OnInitAsync
        /// initializes them in this order.
        /// </summary>
        private readonly List<IVariableObjectInstance> variableInstances = new List<IVariableObjectInstance>();
        private SystemVariables systemVariables;
        /// <summary>
        /// Set in OnActivateAsync and cleared after stopping, so a later deactivate or exit skips
        /// the stop.
        /// </summary>
        private UpdateCycleThread updateCycleThread;

        public VariableServer()
            : base(RemRaldeRenServers.VariableServer, "RaldeRen 7 Server Module for process variables and device drivers", new Version(1, 0))
        {
        }

        /// <summary>
        /// Format strings of the variable event texts, keyed by their source.
        /// </summary>
        public static ConcurrentDictionary<string, string> TraceTexts { get; } = new ConcurrentDictionary<string, string>();

        public ChannelManager ChannelManager { get; private set; }

        public VariableConnectionManager VariableConnectionManager { get; private set; }

        #region Module life cycle

        /// <summary>
        /// The server, the connection manager and the system variables are registered at the object
        /// service before the configuration check, so they are available even when creation ends
        /// with ErrorNoConfiguration.
        /// </summary>
        protected override Task<RemServerRuntimeStatus> OnCreateAsync()
        {
            ChannelManager = new ChannelManager(this);
            VariableConnectionManager = new VariableConnectionManager(this);
            systemVariables = new SystemVariables();

            ObjectService.RegisterObject<IVariableServer>(this);
            ObjectService.RegisterObject<IVariableConnectionManager>(VariableConnectionManager);
            ObjectService.RegisterObject(systemVariables);

            if (System == null)
            {
                return Task.FromResult(RemServerRuntimeStatus.ErrorNoConfiguration);
            }

            // Maps the full name of each variable property of SystemVariables to its
            // SystemVariable, so variables on an internal channel can be bound to them by key.
            var systemVariableByName = new Dictionary<string, SystemVariable>();
            typeof(SystemVariables).WithVariableProperties((propertyInfo, variableFullName) =>
                systemVariableByName[variableFullName] = (SystemVariable)propertyInfo.GetValue(systemVariables));

            foreach (var unitClass in System.UnitClasses)
            {
                unitClasses.TryAdd(unitClass.Name, new UnitClassObject(unitClass, VariableConnectionManager));
            }

            foreach (var group in System.VariableGroups)
            {
                // A group without a control variable gets no activation object, and its variables
                // are attached to none.
                if (!string.IsNullOrEmpty(group.ControlVariableFullName))
                {
                    groupActivations.TryAdd(group.Name, new VariableGroupActivation(group, ChannelManager));
                }
            }

            foreach (var channel in System.Channels)
            {
                // The channel registers itself at the channel manager.
                var channelObject = new DataChannelObject(channel, ChannelManager);
                foreach (var variable in channel.Variables.AsArray())
                {
                    var instance = CreateVariableObject(variable, channelObject, systemVariableByName);
                    // A null result means no group or an unknown structure; that variable is then
                    // left out of every list.
                    if (instance == null)
                    {
                        continue;
                    }

                    variableInstances.Add(instance);
                    ChannelManager.Variables.Add(instance);
                    // A unit class name that is not found leaves the variable unconnected without
                    // any trace.
                    if (!string.IsNullOrEmpty(variable.UnitClassProcessName) && unitClasses.TryGetValue(variable.UnitClassProcessName, out var unitClass))
                    {
                        instance.ConnectToUnit(unitClass);
                    }

                    if (instance.Group != null && groupActivations.TryGetValue(instance.Group.Name, out var groupActivation))
                    {
                        groupActivation.AttachVariable(instance);
                    }
                }
            }

            // Every mapped system variable is enabled, and only after all variables exist,
            // including system variables that no configured variable was bound to.
            foreach (var systemVariable in systemVariableByName.Values)
            {
                systemVariable.Enabled = true;
            }

            TraceSource.TraceInformation(VariableServerTraceGroups.ObjectGeneration, $"Created {variableInstances.Count} variables on {ChannelManager.Channels.Length} channels.");
            return Task.FromResult(RemServerRuntimeStatus.Loaded);
        }

        /// <summary>
        /// The group is the named one, or the first group of the system when the name is empty or
        /// unknown; with no group at all the variable is rejected. After that an internal-channel
        /// variable whose key matches a system variable becomes a system variable object, one with
        /// a structure name becomes an array or single structure object, and any other becomes a
        /// single object. Example: GroupName empty and groups G1, G2 give G1.
        /// </summary>
        private IVariableObjectInstance CreateVariableObject(Variable variable, DataChannelObject channel, Dictionary<string, SystemVariable> systemVariableByName)
        {
            var group = string.IsNullOrEmpty(variable.GroupName) ? null : System.VariableGroups.GetValueOrDefault(variable.GroupName);
            group ??= System.VariableGroups.FirstOrDefault();
            if (group == null)
            {
                TraceSource.WriteLine(DebugTraceLevel.Error, VariableServerTraceGroups.ObjectGeneration, $"Variable '{variable.Key}' has no variable group.");
                return null;
            }

            // The key must match a system variable full name and the channel must be internal; a
            // variable with the same key on a driver channel becomes an ordinary object.
            if (channel.Definition.IsInternChannel && systemVariableByName.TryGetValue(variable.Key, out var systemVariable))
            {
                return new SystemVariableObject(systemVariable, variable, channel, group);
            }

            if (!string.IsNullOrEmpty(variable.VariableStructureName))
            {
                var structure = System.StructureDefinitions.GetValueOrDefault(variable.VariableStructureName);
                // An unknown structure name is traced and the variable is skipped rather than
                // created as a single object.
                if (structure == null)
                {
                    TraceSource.WriteLine(DebugTraceLevel.Error, VariableServerTraceGroups.ObjectGeneration, $"Variable '{variable.Key}': unknown structure '{variable.VariableStructureName}'.");
                    return null;
                }

                return variable.IsArray
                    ? new VariableArrayStructureObject(variable, structure, channel, group)
                    : new VariableStructureObject(variable, structure, channel, group);
            }

            return new VariableSingleObject(variable, channel, group);
        }

        /// <summary>
        /// Configuration is checked again because creation may have ended early without building
        /// any objects.
        /// </summary>
        protected override async Task<RemServerRuntimeStatus> OnInitAsync()
        {
            if (System == null)
            {
                return RemServerRuntimeStatus.ErrorNoConfiguration;
            }

            // Instances are initialized one after another with the localization service before any
            // channel loads its driver.
            foreach (var instance in variableInstances)
            {
                await instance.InitializeAsync(LocalizationValuesService).ConfigureAwait(false);
            }

            var withErrors = false;
            foreach (var channel in ChannelManager.Channels)
            {
                // A channel whose communicator fails to load skips its group and item setup; the
                // other channels go on, and the status becomes RunningWithError instead of
                // Started.
                if (!await channel.LoadChannelCommunicatorAsync().ConfigureAwait(false))
                {
                    withErrors = true;
                    continue;
                }

                // Each channel receives only its own variables, selected by comparing the channel
                // reference over all instances.
                await channel.InitGroupsAndItemsAsync(variableInstances.Where(vi => vi.Channel == channel)).ConfigureAwait(false);
            }

            // The connection manager starts after every channel is set up, and the unit classes
            // and group activations are initialized only after it has started.
            await VariableConnectionManager.StartAsync().ConfigureAwait(false);
            foreach (var unitClass in unitClasses.Values)
            {
                await unitClass.InitializeAsync().ConfigureAwait(false);
            }

            foreach (var groupActivation in groupActivations.Values)
            {
                await groupActivation.InitializeAsync().ConfigureAwait(false);
            }

            return withErrors ? RemServerRuntimeStatus.RunningWithError : RemServerRuntimeStatus.Started;
        }

        protected override async Task<RemServerRuntimeStatus> OnActivateAsync(CancellationToken cancellation)
        {
            // Cancellation is checked only on entry; the awaited channel calls below are not given
            // the token.
            cancellation.ThrowIfCancellationRequested();
            foreach (var channel in ChannelManager.Channels)
            {
                // Communication is started on every channel, including those whose communicator
                // failed to load during init.
                await channel.StartCommunicationAsync().ConfigureAwait(false);
            }

            // Groups that are always active are switched on at the driver.
            var alwaysActive = System?.VariableGroups.Where(g => g.ActivationMode == VariableGroupActivationMode.Always).Select(g => g.Name).ToArray() ?? Array.Empty<string>();
            foreach (var channel in ChannelManager.Channels)
            {
                await channel.ChangeGroupsActiveStateAsync(alwaysActive, true).ConfigureAwait(false);
            }

            // DefaultIfEmpty makes Min safe when no group has a positive rate.
            var updateRate = System?.VariableGroups.Select(g => g.UpdateRate).Where(r => r > 0).DefaultIfEmpty(DefaultUpdateRate).Min() ?? DefaultUpdateRate;
            // The cycle thread is given the system variables for cycle time and maximum cycle
            // time, and calls OnUpdateCycleAsync with the rate.
            updateCycleThread = new UpdateCycleThread(updateRate, systemVariables.UpdateCycleTime, systemVariables.UpdateCycleMax)
            {
                CyclicFunc = OnUpdateCycleAsync
            };
            updateCycleThread.Start();
            return RemServerRuntimeStatus.Running;
        }

        /// <summary>
        /// One driver update cycle: the finished jobs of each driver are handed to their variables.
        /// </summary>
        private async Task OnUpdateCycleAsync(int updateRate, CancellationToken cancellation)
        {
            // Channels without a loaded driver are skipped; cancellation is checked before each
            // channel, so a stop takes effect between channels rather than inside one.
            foreach (var channel in ChannelManager.Channels.Where(c => !c.IsDriverNotLoaded))
            {
                cancellation.ThrowIfCancellationRequested();
                foreach (var result in await channel.GetFinishedJobsFromDriverAsync().ConfigureAwait(false))
                {
                    // Results are applied one at a time in the order the driver returned them.
                    await ApplyDriverResultAsync(result).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Multi data is unpacked recursively, so nested groups of results are flattened too. A
        /// single read is applied only when it carries a client handle whose Item maps to a
        /// variable; any other data is dropped without notice. Applied values fire change events
        /// with an empty writer id and the Process source.
        /// </summary>
        private async Task ApplyDriverResultAsync(Driver.IDriverData data)
        {
            switch (data)
            {
                case Driver.IMultiData multiData:
                    foreach (var value in multiData.Values)
                    {
                        await ApplyDriverResultAsync(value).ConfigureAwait(false);
                    }
                    break;
                case Driver.IReadDataSingle single when single.ClientHandle != null
                                                        && ChannelManager.TryGetVariableValueInstance((uint)single.ClientHandle.Item, out var variable):
                    variable.OnDataFromDriver(single.Value, single.Quality, single.TimeStamp);
                    await variable.FireChangeEventsAsync(Guid.Empty, RemChangeSources.Process).ConfigureAwait(false);
                    break;
            }
        }

        /// <summary>
        /// Deactivation only stops the cycle thread (with false); the channels keep their
        /// communication until exit.
        /// </summary>
        protected override async Task<RemServerRuntimeStatus> OnDeactivateAsync()
        {
            if (updateCycleThread != null)
            {
                await updateCycleThread.StopAsync(false).ConfigureAwait(false);
                updateCycleThread = null;
            }

            return RemServerRuntimeStatus.Stopped;
        }

        /// <summary>
        /// Exit stops the cycle thread (with true), then the connection manager, then the
        /// communication of each channel; the null checks let it run even when creation never set
        /// these up.
        /// </summary>
        protected override async Task<RemServerRuntimeStatus> OnExitAsync()
        {
            if (updateCycleThread != null)
            {
                await updateCycleThread.StopAsync(true).ConfigureAwait(false);
                updateCycleThread = null;
            }

            if (VariableConnectionManager != null)
            {
                await VariableConnectionManager.StopAsync().ConfigureAwait(false);
            }

            foreach (var channel in ChannelManager?.Channels ?? Array.Empty<DataChannelObject>())
            {
                await channel.ExitCommunicationAsync().ConfigureAwait(false);
            }

            return RemServerRuntimeStatus.Stopped;
        }

        #endregion Module life cycle

        #region IVariableServer

        /// <summary>
        /// One entry per requested name, in request order; a name that is not found gives an entry
        /// with only VariableFullName set.
        /// </summary>
        public RemVariableInfo[] GetFullVariableInfos(string[] variableNames)
        {
            return variableNames.Select(name =>
            {
                var variable = ChannelManager.GetVariableInfo(name);
                if (variable == null)
                {
                    return new RemVariableInfo { VariableFullName = name };
                }

                var valueInstance = variable.ValueInstance;
                return new RemVariableInfo
                {
                    VariableHandle = variable.VariableHandle,
                    VariableFullName = variable.FullName,
                    VariableAddress = valueInstance.PlcAddress,
                    Comment = valueInstance.Comment,
                    DataType = variable.DataType,
                    IsArray = variable.IsArray,
                    IsClientInternal = valueInstance.IsClientInternal,
                    StringLength = valueInstance.StringLength,
                    FieldSizes = variable.GetFieldSize(),
                    FieldOffsets = variable.GetFieldOffset(),
                    LocalizableText = valueInstance.LocalizableName,
                    AttachedParameterValues = valueInstance.AttachedParameterValues,
                    Maximum = variable.Maximum,
                    Minimum = variable.Minimum,
                    DefaultValue = valueInstance.DefaultValue,
                    AccessRight = (RemAccessRight)variable.VariableInstance.Access,
                    DisplayUnitClass = GetUnitClass(valueInstance.DisplayUnitName),
                    ProcessUnitClass = valueInstance.GetProcessUnitClass(),
                    InitialValue = variable.GetInitialValue(),
                };
            }).ToArray();
        }

        /// <summary>
        /// A name that is not found gives an empty type info at its position, so the result stays
        /// aligned with the request.
        /// </summary>
        public RemVariableTypeInfo[] GetVariableTypeInfos(string[] variableNames)
        {
            return variableNames.Select(name =>
            {
                var variable = ChannelManager.GetVariableInfo(name);
                if (variable == null)
                {
                    return new RemVariableTypeInfo();
                }

                return new RemVariableTypeInfo
                {
                    VariableHandle = variable.VariableHandle,
                    Type = variable.DataType,
                    IsArray = variable.IsArray,
                    IsClientInternal = variable.ValueInstance.IsClientInternal,
                    StringLength = variable.ValueInstance.StringLength,
                    FieldSize = variable.GetFieldSize(),
                    FieldOffset = variable.GetFieldOffset(),
                };
            }).ToArray();
        }

        public uint[] GetVariableHandles(string[] variableNames)
        {
            // A name that is not found gives 0 at its position.
            return variableNames.Select(name => ChannelManager.GetVariableInfo(name)?.VariableHandle ?? 0).ToArray();
        }

        public string[] GetVariableNames(uint[] variableHandles)
        {
            // A handle that is not found gives null at its position.
            return variableHandles.Select(handle => ChannelManager.GetVariableInstance(handle)?.FullName).ToArray();
        }

        public async Task<RemReadVariableValuesResult> AttachAndReadAsync(RemClientInformation clientInfo, uint[] variableHandles, bool useSyncDriverFunction)
        {
            // Attaching comes first; its result is not checked, so the read runs even for handles
            // that failed to attach.
            await AttachAsync(clientInfo.ClientId, variableHandles).ConfigureAwait(false);
            return await ReadAsync(clientInfo, variableHandles, false, useSyncDriverFunction).ConfigureAwait(false);
        }

        public Task<RemReadVariableValuesResult> ReadAsync(RemClientInformation clientInfo, uint[] variableHandles, bool avoidCache, bool useSyncDriverFunction)
        {
            // The collection decides from the handles and avoidCache which values need a driver
            // read; the shared read below fills in the rest.
            return ReadAsync(RemVariableValueResultCollection.Create(ChannelManager, variableHandles, avoidCache));
        }

        public Task<RemReadVariableValuesResult> ReadAsync(RemClientInformation clientInfo, string[] variableFullNames, bool avoidCache, bool useSyncDriverFunction)
        {
            return ReadAsync(RemVariableValueResultCollection.Create(ChannelManager, variableFullNames, avoidCache));
        }

        /// <summary>
        /// Values that must come from a channel are read from its driver, one request per channel;
        /// the others are answered from the cache.
        /// </summary>
        private async Task<RemReadVariableValuesResult> ReadAsync(RemVariableValueResultCollection results)
        {
            // One driver request per channel, each with all variables of that channel.
            foreach (var channelValues in results.VariableObjects.GroupBy(v => v.VariableInstance.Channel))
            {
                var variables = channelValues.ToArray();
                var data = await channelValues.Key.ReadValuesAsync(variables).ConfigureAwait(false);
                // A null reply marks every variable of that channel as failed, all with the same
                // timestamp, and the loop moves on to the next channel.
                if (data == null)
                {
                    var now = FastDateTime.Now;
                    Array.ForEach(variables, v => results.SetErrorResult(v.ValueInstance.VariableHandle, now));
                    continue;
                }

                // The read data is applied to the variables first, so the quality and timestamp
                // taken below are the new ones.
                await ChannelManager.ApplyReadDataAsync(variables, data).ConfigureAwait(false);
                foreach (var variable in variables)
                {
                    // The variable's quality is narrowed to ushort to build the OPC quality
                    // reported to the client.
                    results.UpdateResults(variable.ValueInstance.VariableHandle, new Driver.OPCQuality((ushort)variable.Quality), variable.Timestamp,
                        RemVariableValueErrorCode.Succeeded);
                }
            }

            return new RemReadVariableValuesResult { VariableValues = results.GetResults(), Succeeded = results.Succeeded };
        }

        public Task<RemWriteVariableValuesResult> WriteAsync(RemClientInformation clientInfo, RemValueHandle[] valueHandles, bool useSyncDriverFunction)
        {
            // Both write overloads assemble a request collection from their values and share the
            // private write below.
            var requests = new RemVariableValueRequestCollection(clientInfo, ChannelManager);
            requests.AssembleValues(valueHandles);
            return WriteAsync(clientInfo, requests);
        }

        public Task<RemWriteVariableValuesResult> WriteAsync(RemClientInformation clientInfo, RemValueWithFullName[] valueHandles, bool useSyncDriverFunction)
        {
            var requests = new RemVariableValueRequestCollection(clientInfo, ChannelManager);
            requests.AssembleValues(valueHandles);
            return WriteAsync(clientInfo, requests);
        }

        /// <summary>
        /// Writes the values of variables on a driver channel to the driver first; the values the
        /// driver accepted and those of internal variables go to the cache, which notifies the
        /// attached clients (except the writer of the same handle).
        /// </summary>
        private async Task<RemWriteVariableValuesResult> WriteAsync(RemClientInformation clientInfo, RemVariableValueRequestCollection requests)
        {
            // The client's writing-operation handler is taken only for a registered client (a null
            // using is allowed), then the request collection is locked; both are released only
            // after the cache has been updated, and the results are read afterwards.
            using (clientChangeHandlers.TryGetValue(clientInfo.ClientId, out var changeHandler) ? await changeHandler.GetWritingOperationHandler().ConfigureAwait(false) : null)
            using (await requests.LockAsync().ConfigureAwait(false))
            {
                // Internal variables are left out here and reach only the cache; the rest are
                // grouped so each channel gets a single write call.
                var toChannels = requests.GetVariablesWithValues()
                    .Where(vwv => !vwv.Variable.VariableInstance.WorksInternal)
                    .GroupBy(vwv => vwv.Variable.VariableInstance.Channel);
                foreach (var channelValues in toChannels)
                {
                    var errorCodes = await channelValues.Key.WriteValuesAsync(channelValues.ToArray()).ConfigureAwait(false);
                    // A null reply from a channel marks every variable written to it with
                    // NoChannel.
                    foreach (var errorCode in errorCodes ?? channelValues.Select(vwv => new RemVariableErrorCode
                             {
                                 VariableHandle = vwv.Variable.ValueInstance.VariableHandle,
                                 ErrorCode = RemVariableValueErrorCode.NoChannel
                             }).ToArray())
                    {
                        requests.UpdateResults(errorCode);
                    }
                }

                // The cache is updated only after all channel writes have finished.
                await requests.SendValuesToCacheAsync().ConfigureAwait(false);
            }

            var results = requests.GetResults();
            return new RemWriteVariableValuesResult
            {
                Succeeded = requests.Succeeded && results.All(r => r.ErrorCode == RemVariableValueErrorCode.Succeeded),
                ErrorCodes = results
            };
        }

        public Task RegisterChangeHandlerAsync(Guid clientId, Action<RemVariableValueChange[]> registeredValuesChanged)
        {
            // Registering again reuses the client's existing handler and passes it the new
            // callback.
            return clientChangeHandlers.GetOrAdd(clientId, id => new ClientChangeHandler(id)).SetChangedHandlerAsync(registeredValuesChanged);
        }

        public async Task UnregisterChangeHandlerAsync(Guid clientId)
        {
            if (clientChangeHandlers.TryGetValue(clientId, out var changeHandler))
            {
                // All handles still attached are detached first, so their driver deactivation is
                // sent, and only then is the handler removed; an unknown client changes nothing.
                await DetachAsync(clientId, changeHandler.GetAttachedHandles()).ConfigureAwait(false);
                clientChangeHandlers.TryRemove(clientId, out _);
            }
        }

        /// <summary>
        /// A client that left loses its change handler and attachments, as if it had unregistered.
        /// </summary>
        public Task ClientDisconnected(Guid clientId) => UnregisterChangeHandlerAsync(clientId);

        public async Task<RemAttachResult> AttachAsync(Guid clientId, uint[] variableHandles)
        {
            var (succeeded, errorCodes, changed) = ChangeAttachment(clientId, variableHandles, attach: true);
            // Only the variables whose activation changed on attach are sent, as activations.
            await TransmitActivationsAsync(changed, null).ConfigureAwait(false);
            return new RemAttachResult { Succeeded = succeeded, ErrorCodes = errorCodes };
        }

        public async Task<RemDetachResult> DetachAsync(Guid clientId, uint[] variableHandles)
        {
            var (succeeded, errorCodes, changed) = ChangeAttachment(clientId, variableHandles, attach: false);
            // Only the variables whose activation changed on detach are sent, as deactivations.
            await TransmitActivationsAsync(null, changed).ConfigureAwait(false);
            return new RemDetachResult { Succeeded = succeeded, ErrorCodes = errorCodes };
        }

        /// <summary>
        /// Attaching needs a registered change handler of the client; the variables whose value
        /// object is attached first (or detached last) come back for activation at the driver.
        /// </summary>
        private (bool succeeded, RemVariableErrorCode[] errorCodes, List<IVariableObjectInstance> changed) ChangeAttachment(Guid clientId, uint[] variableHandles, bool attach)
        {
            var changed = new List<IVariableObjectInstance>();
            if (!clientChangeHandlers.TryGetValue(clientId, out var changeHandler))
            {
                return (false, variableHandles.Select(handle => new RemVariableErrorCode { VariableHandle = handle, ErrorCode = RemVariableValueErrorCode.NotInitialized }).ToArray(), changed);
            }

            var errorCodes = variableHandles.Select(handle =>
            {
                var variable = ChannelManager.GetVariableInstance(handle);
                if (variable == null)
                {
                    return new RemVariableErrorCode { VariableHandle = handle, ErrorCode = RemVariableValueErrorCode.VariableNotFound };
                }

                bool done, activationChange;
                if (attach)
                {
                    done = changeHandler.TryAttachVariable(variable, out activationChange);
                }
                else
                {
                    done = changeHandler.TryDetachVariable(variable, out activationChange);
                }

                if (activationChange && !variable.VariableInstance.WorksInternal)
                {
                    changed.Add(variable.VariableInstance);
                }

                return new RemVariableErrorCode { VariableHandle = handle, ErrorCode = done ? RemVariableValueErrorCode.Succeeded : RemVariableValueErrorCode.VariableNotFound };
            }).ToArray();
            return (errorCodes.All(e => e.ErrorCode == RemVariableValueErrorCode.Succeeded), errorCodes, changed);
        }

        /// <summary>
        /// The callers pass exactly one non-null list; it is grouped by channel and put in the
        /// matching argument, the other argument is null. An empty list sends nothing.
        /// </summary>
        private async Task TransmitActivationsAsync(List<IVariableObjectInstance> activations, List<IVariableObjectInstance> deactivations)
        {
            var byChannel = (activations ?? deactivations).GroupBy(vi => vi.Channel);
            foreach (var channelInstances in byChannel)
            {
                await channelInstances.Key.TransmitActivationBlocksToDriverAsync(
                    activations == null ? null : channelInstances.ToArray(),
                    deactivations == null ? null : channelInstances.ToArray()).ConfigureAwait(false);
            }
        }

        public Task ChangeNamedActivationAsync(Guid clientId, string name, bool active)
        {
            // The activation is switched by group name through the channel manager.
            return ChannelManager.ChangeSingleGroupActivationAsync(name, active);
        }

        public string[] GetVariableAddresses(uint[] variableHandles)
        {
            return variableHandles.Select(handle => ChannelManager.GetVariableInstance(handle)?.ValueInstance.PlcAddress).ToArray();
        }

        public string GetLocalizableVariableName(uint variableHandle)
        {
            return ChannelManager.GetVariableInstance(variableHandle)?.ValueInstance.LocalizableName;
        }

        /// <summary>
        /// One result per address in request order: false for an unknown handle or a refused
        /// change; the changes are awaited one after another.
        /// </summary>
        public async Task<bool[]> SetVariableAddressesAsync(RemClientInformation clientInfo, RemHandleWithAddress[] addresses)
        {
            var results = new bool[addresses.Length];
            for (var i = 0; i < addresses.Length; i++)
            {
                var variable = ChannelManager.GetVariableInstance(addresses[i].VariableHandle);
                results[i] = variable != null && await variable.VariableInstance.ChangeAddressAsync(addresses[i].Address).ConfigureAwait(false);
            }

            return results;
        }

        public RemUnitClass GetDisplayUnitClass(string variableName)
        {
            return GetUnitClass(ChannelManager.GetVariableInfo(variableName)?.ValueInstance.DisplayUnitName);
        }

        public RemUnitClass GetProcessUnitClass(string variableName)
        {
            return ChannelManager.GetVariableInfo(variableName)?.ValueInstance.GetProcessUnitClass();
        }

        public int GetUnitClassId(string unitClassName)
        {
            // A null name is looked up as an empty string; an unknown name gives 0.
            return unitClasses.TryGetValue(unitClassName ?? string.Empty, out var unitClass) ? (int)unitClass.Definition.Index.IndexToId() : 0;
        }

        public RemUnitClassSwitchInfo GetUnitClassSwitchInfo(int unitClassId)
        {
            var unitClass = GetUnitClassById(unitClassId);
            // An unknown id gives null.
            return unitClass == null
                ? null
                : new RemUnitClassSwitchInfo { VariableName = unitClass.Switch, Type = unitClass.SwitchType.ToRemUnitClassSwitchType() };
        }

        public RemUnit GetUnit(int unitClassId, int switchValue)
        {
            // The switch value is turned into an invariant-culture string to key the units, e.g.
            // -5 becomes "-5" in any culture; an unknown class or value gives null.
            var unit = GetUnitClassById(unitClassId)?.Units.GetValueOrDefault(switchValue.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
            return unit == null
                ? null
                : new RemUnit { X1 = unit.X1, X2 = unit.X2, Y1 = unit.Y1, Y2 = unit.Y2, DecimalPoint = unit.DecimalPoint, UnitText = unit.UnitText };
        }

        public bool IsExistingVariable(string variableName)
        {
            // The check is by variable name against the channel manager's variable collection.
            return ChannelManager.Variables.Contains(variableName);
        }

        #endregion IVariableServer

        private RemUnitClass GetUnitClass(string unitClassName)
        {
            // An empty or unknown name gives null instead of throwing.
            return !string.IsNullOrEmpty(unitClassName) && unitClasses.TryGetValue(unitClassName, out var unitClass)
                ? unitClass.Definition.ToRemUnitClass()
                : null;
        }

        private UnitClass GetUnitClassById(int unitClassId)
        {
            // A linear search over all unit classes that returns the first whose converted index
            // equals the id.
            return unitClasses.Values.Select(u => u.Definition).FirstOrDefault(u => (int)u.Index.IndexToId() == unitClassId);
        }
    }
}
