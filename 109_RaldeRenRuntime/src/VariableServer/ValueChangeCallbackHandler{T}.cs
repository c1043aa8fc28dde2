/*
 * Wraps one remote variable subscription for typed consumers. CreateAsync builds the handler and
 * registers it with the connection manager, which returns the variable handle stored on the
 * instance. Incoming raw change notifications are filtered by that handle, wrapped as
 * VariableValueChange<T> and passed to the virtual overload. That overload runs the supplied
 * delegate or, in subclasses built through the protected constructor, their override. Reads
 * convert the fetched value to T, and writes and release go through the same manager using the
 * stored handle.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;

using RaldeRen.Diagnostics;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;

namespace RaldeRen.Runtime.VariableServer
{
    public class ValueChangeCallbackHandler<T> : IValueChangeCallback, IValueChangeCallbackHandler<T>, IValueChangeCallbackHandler
    {
        /// <summary>
        /// May be null when a subclass uses the protected constructor; the virtual
        /// OnValueChangedAsync then completes without doing anything unless it is overridden.
        /// </summary>
        private readonly Func<VariableValueChange<T>, Task> valueChangeFunction;

        public static async Task<IValueChangeCallbackHandler<T>> CreateAsync(string variableName,
            IVariableConnectionManager connectionManager, Func<VariableValueChange<T>, Task> valueChangeFunction)
        {
            var callback = new ValueChangeCallbackHandler<T>(connectionManager, valueChangeFunction);
            await callback.AddConnectionAsync(variableName).ConfigureAwait(false);
            return callback;
        }

        private ValueChangeCallbackHandler(IVariableConnectionManager connectionManager, 
            Func<VariableValueChange<T>, Task> valueChangeFunction)
        {
            this.ConnectionManager = connectionManager ?? throw new ArgumentNullException(nameof(connectionManager));
            this.valueChangeFunction = valueChangeFunction;
        }

        protected ValueChangeCallbackHandler(IVariableConnectionManager connectionManager)
            : this(connectionManager, null)
        {
        }

        public IVariableConnectionManager ConnectionManager { get; }

        /// <summary>
        /// VariableHandle stays 0 until AddConnectionAsync has stored the manager's handle, so this
        /// is false before registration completes.
        /// </summary>
        public bool IsValid => VariableHandle != 0;

        public uint VariableHandle { get; private set; }

        public string VariableName { get; private set; }

        protected async Task AddConnectionAsync(string variableName)
        {
            this.VariableName = variableName;
            var handle = await this.ConnectionManager.AddConnectionAsync(variableName, this).ConfigureAwait(false);
            this.VariableHandle = handle;
        }

        public async Task<T> GetValueAsync()
        {
            var value = await ConnectionManager.GetValueAsync(VariableHandle).ConfigureAwait(false);
            // Conversion uses the invariant culture; if it fails, callers get default(T), e.g. 0
            // for int, rather than an exception.
            if (!value.TryChangeType(out T convertedValue, CultureInfo.InvariantCulture))
            {
                return default(T);
            }

            return convertedValue;
        }

        public Task OnValueChangedAsync(RemVariableValueChange variableValueChange, object previousValue)
        {
            // Notifications that are null or carry another handle are ignored and yield a
            // completed task.
            if (variableValueChange != null && variableValueChange.VariableHandle == VariableHandle)
            {
                return OnValueChangedAsync(new VariableValueChange<T>(variableValueChange, previousValue));
            }
            return Task.CompletedTask;
        }

        public virtual Task OnValueChangedAsync(VariableValueChange<T> variableValueChange)
        {
            return valueChangeFunction?.Invoke(variableValueChange) ?? Task.CompletedTask;
        }

        public async Task ReleaseConnectionAsync()
        {
            if (VariableHandle != 0)
            {
                await ConnectionManager.ReleaseConnectionAsync(this.VariableHandle, (IValueChangeCallback)this).ConfigureAwait(false);
            }
        }

        public Task SetValueAsync(T uiCurrent, RemChangeSources alarm)
        {
            return  ConnectionManager.SetValueAsync(this.VariableHandle, uiCurrent, alarm);
        }
    }

}
