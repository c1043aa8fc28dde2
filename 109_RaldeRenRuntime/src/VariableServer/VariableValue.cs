/*
 * Holds one variable value with its quality, timestamp and error code; other code can read it, but
 * only this assembly can set the fields.
 */
using System;
using RaldeRen.Runtime.Internals;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.VariableServer
{
    public class VariableValue
    {
        /// <summary>
        /// Always marks the result Succeeded; VariableHandle stays 0 unless it is set separately.
        /// </summary>
        public static VariableValue Create(object value, DataQuality quality, DateTime timestamp)
        {
            return new VariableValue
            {
                Value = value,
                Quality = quality,
                Timestamp = timestamp,
                Error = RemVariableValueErrorCode.Succeeded
            };
        }

        public uint VariableHandle { get; internal set; }
        public object Value { get; internal set; }
        public DateTime Timestamp { get; internal set; }
        public DataQuality Quality { get; internal set; }
        public RemVariableValueErrorCode Error { get; internal set; }
    }
}
