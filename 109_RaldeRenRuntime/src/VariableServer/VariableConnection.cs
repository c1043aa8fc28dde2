/*
 * Holds the cached value, quality and timestamp of one server variable, together with the set of
 * callbacks interested in it. The constructor resolves the variable's handle from the server by
 * name. AddClient and RemoveClient maintain the callback set and track whether the variable is
 * attached, and the first qualifying client is told to attach. The value setters update the cache
 * under one lock, SetValueChangeAsync also fans the change out to the callbacks once attached, and
 * SendInitialChangeAsync pushes the cached state to them. Handle 0 means the name did not resolve;
 * no client is then told to attach and no notification is sent.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Runtime.VariableServer
{
    internal class VariableConnection
    {
        /// <summary>
        /// Used as a set: only the keys matter, and adding the same callback twice keeps a single
        /// entry.
        /// </summary>
        private ConcurrentDictionary<IValueChangeCallback, byte> connectionReferences;

        internal VariableConnection(VariableConnectionManager variableConnectionMgr,
            string variableName)
        {
            Guard.ThrowIfStringIsNullOrWhitspace(nameof(variableName), variableName);
            Guard.ThrowIfArgumentNull("variableConnectionManager", variableConnectionMgr);

            this.connectionReferences = new ConcurrentDictionary<IValueChangeCallback, byte>();
            this.VariableName = variableName;
            this.Active = variableConnectionMgr.IsRunning;
            // FirstOrDefault yields 0 when no handle comes back, which the rest of the class
            // treats as unresolved.
            this.VariableHandle = variableConnectionMgr.VariableServer.GetVariableHandles(new string[] { VariableName })
                .FirstOrDefault();
            this.Attached = false;
        }

        public bool Active { get; private set; }

        internal bool Attached { get; set; }

        private object value;
        private DateTime timestamp;
        private DataQuality quality = DataQuality.Uncertain;
        /// <summary>
        /// Volatile so HasValue can be read without taking valueSync; it is true only while the
        /// cached quality is good.
        /// </summary>
        private volatile bool hasValue;

        public bool HasValue => hasValue;

        private readonly object valueSync = new object();

        public (uint VariableHandle, bool Attach) AddClient(IValueChangeCallback connectionReference)
        {
            Guard.ThrowIfArgumentNull(nameof(connectionReference), connectionReference); 

            bool attach = false;
            // Only a client added while the manager was running and the handle resolved, with
            // Attached still false, gets Attach true; later calls get false while Attached stays
            // set.
            if (Active && !Attached && VariableHandle != 0)
            {
                attach = true;
                Attached = true;
            }

            connectionReferences.TryAdd(connectionReference, 1);
            return (VariableHandle, attach);
        }

        public int RemoveClient(IValueChangeCallback connectionReference)
        {
            if (VariableHandle == 0)
            {
                return connectionReferences.Count;
            }

            connectionReferences.TryRemove(connectionReference, out _);

            // Only the removal of the last client clears Attached; while other clients remain,
            // SetValueChangeAsync keeps notifying them.
            if (Attached && this.VariableHandle != 0 && connectionReferences.IsEmpty)
            {
                Attached = false;
            }

            return connectionReferences.Count;
        }



        public T GetValue<T>()
        {
            // Uses Convert.ChangeType with the invariant culture, so a value that cannot be
            // converted raises an exception rather than producing a default.
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        public string VariableName { get; }

        public uint VariableHandle { get; }


        public Task SendInitialChangeAsync()
        {
            var variableValueChange = new RemVariableValueChange()
            {
                ChangeSource = RemChangeSources.System,
                Value = value,
                UserName = ServerSideConstants.UserName,
                ClientMachine = ServerSideConstants.MachineName,
                ErrorCode = RemVariableValueErrorCode.Succeeded,
                Quality = (ushort)quality,
                Timestamp = timestamp,
                VariableHandle = this.VariableHandle
            };

            // previousValue is null because this replays the cached state rather than reporting a
            // change; unlike SetValueChangeAsync, it does not check Attached.
            return this.OnInternalChangedAsync(variableValueChange, null);
        }

        private Task OnInternalChangedAsync(RemVariableValueChange variableValueChange, 
            object previousValue)
        {
            if (VariableHandle == 0 || connectionReferences.Count == 0)
            {
                return Task.CompletedTask;
            }

            try
            {
                // Task.WhenAll enumerates the Select at once, so a callback that throws
                // synchronously lands in the catch, keeps the remaining callbacks from being
                // invoked and is only traced; faults in returned tasks surface through the
                // combined task instead.
                return Task.WhenAll(connectionReferences.Keys.Select(connectionReference =>
                                                connectionReference.OnValueChangedAsync(variableValueChange, previousValue)));
            }
            catch (Exception ex)
            {
                DebugTrace.Write(RuntimeTraceGroupNames.VariableSystem, ex);
            }
            return Task.CompletedTask;
        }

        public Task SetValueAsync(VariableValue variableValue)
        {
            lock (valueSync)
            {
                this.value = variableValue.Value;
                this.quality = variableValue.Quality;
                this.timestamp = variableValue.Timestamp;
                this.hasValue = quality.IsGood;
            }
            return Task.CompletedTask;
        }

        public Task SetInitialValueAsync(RemVariableValue remVariableValue, bool attach)
        {
            // Attached only goes from false to true here; passing attach false leaves it
            // unchanged.
            if (!Attached & attach)
            {
                Attached = true;
            }

            lock (valueSync)
            {
                this.value = remVariableValue.Value;
                this.quality = new DataQuality(remVariableValue.Quality);
                this.timestamp = remVariableValue.Timestamp;
                this.hasValue = quality.IsGood;
            }

            return Task.CompletedTask;
        }

        public async Task SetValueChangeAsync(RemVariableValueChange variableValueChange)
        {
            if (variableValueChange.VariableHandle != VariableHandle)
            {
                return;
            }

            object previousValue;
            // The old value is captured inside the same lock that replaces it, so previousValue
            // and the new state belong to one update.
            lock (valueSync)
            {
                previousValue = this.value;
                this.value = variableValueChange.Value;
                this.quality = new DataQuality(variableValueChange.Quality);
                this.timestamp = variableValueChange.Timestamp;
                this.hasValue = quality.IsGood;
            }

            // The cache is updated even when not attached, so GetCurrentValue and
            // SendInitialChangeAsync still see the latest value; only the notification is skipped.
            if (!Attached)
            {
                return;
            }

            await OnInternalChangedAsync(variableValueChange, previousValue).ConfigureAwait(false);
        }

        public VariableValue GetCurrentValue()
        {
            // Copying under the lock keeps value, timestamp and quality from different updates
            // from being mixed.
            lock (valueSync)
            {
                return new VariableValue()
                {
                    Value = this.value,
                    Timestamp = this.timestamp,
                    Quality = this.quality,
                    VariableHandle = VariableHandle
                };
            }
        }

        public override string ToString() => $"VariableConnection: {VariableName ?? "<null>"}";
    }
}
