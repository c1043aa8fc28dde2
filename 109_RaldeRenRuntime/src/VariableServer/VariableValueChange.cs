/*
 * Wraps a remote value change as a typed record. The current and previous values are converted to
 * T using the invariant culture, and the remaining fields are copied from the remote change.
 */
using System;
using System.Globalization;
using RaldeRen.Driver;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;

namespace RaldeRen.Runtime.VariableServer
{
    public class VariableValueChange<T>
    {
        /// <summary>
        /// A value that TryChangeType cannot convert becomes default(T), e.g. 0 for int, so a
        /// failed conversion looks like a real default; the previous value is supplied by the
        /// caller.
        /// </summary>
        public VariableValueChange(RemVariableValueChange variableValueChange, object previousValue)
        {
            this.Value = ((variableValueChange.Value).TryChangeType<T>(out var convertedValue, CultureInfo.InvariantCulture)) ? convertedValue : default(T);
            this.PreviousValue = ((previousValue).TryChangeType<T>(out var convertedPreviousValue, CultureInfo.InvariantCulture)) ? convertedPreviousValue : default(T);
            this.VariableHandle = variableValueChange.VariableHandle;
            // Quality is cast from the remote numeric value, so both enums must share their
            // numbers.
            this.Quality = (DataQuality)(variableValueChange.Quality);
            this.Timestamp = variableValueChange.Timestamp;
            this.ChangeSource = variableValueChange.ChangeSource;
            this.ClientMachine = variableValueChange.ClientMachine;
            this.ErrorCode = variableValueChange.ErrorCode;
            this.UserName = variableValueChange.UserName;
        }

        public T Value { get; }
        public T PreviousValue { get; }
        public DataQuality Quality { get; }
        public DateTime Timestamp { get; }
        public RemChangeSources ChangeSource { get; }
        public RemVariableValueErrorCode ErrorCode { get; }
        public long VariableHandle { get; }
        public string ClientMachine { get; }
        public string UserName { get; }
    }
}
