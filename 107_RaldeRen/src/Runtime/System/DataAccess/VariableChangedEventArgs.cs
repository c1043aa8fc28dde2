/*
 * Carries one variable change to event handlers. It holds both the raw and the calculated value,
 * each with its previous value, plus quality, timestamp and source. Each property has a private
 * setter and is set only by the constructor.
 */
using System;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.System.DataAccess
{
    /// <summary>
    /// EventArgs for variable change events.
    /// </summary>
    public class VariableChangedEventArgs : EventArgs
    {
        public object RawValue { get; private set; }
        public object PreviousRawValue { get; private set; }
        public object Value { get; private set; }
        public object PreviousValue { get; private set; }
        public DataQuality Quality { get; private set; }
        public DateTime Timestamp { get; private set; }
        public RemChangeSources Source { get; private set; }

        /// <summary>
        /// The parameter order differs from the property order, since timestamp comes before
        /// quality, so positional callers must follow this signature.
        /// </summary>
        public VariableChangedEventArgs(object rawValue, object previousRawValue, object value, object previousValue, DateTime timestamp, DataQuality quality, RemChangeSources source)
        {
            this.RawValue = rawValue;
            this.PreviousRawValue = previousRawValue;
            this.Value = value;
            this.PreviousValue = previousValue;
            this.Timestamp = timestamp;
            Quality = quality;
            this.Source = source;
        }
    }
}
