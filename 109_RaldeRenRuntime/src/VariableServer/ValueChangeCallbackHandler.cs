/*
 * Extension methods on IVariableConnectionManager that create typed value-change handlers for a
 * variable. The bit and bit-range variants first build an address from the variable name with the
 * bit selection applied and pass its formatted name, so the handler watches only those bits as
 * bool or long. The state and value variants pass the name unchanged.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.Runtime.Internals;

namespace RaldeRen.Runtime.VariableServer
{
    public static class ValueChangeCallbackHandler
    {
        public static Task<IValueChangeCallbackHandler<bool>> AddBitConnectionAsync(this IVariableConnectionManager connectionManager, string variableName, int bitNumber, Func<VariableValueChange<bool>, Task> valueChangeFunction = null)
        {
            var info = new VariableAddressInfo(variableName);
            info.SetBitNo(bitNumber);
            return ValueChangeCallbackHandler<bool>.CreateAsync(info.FormattedName, connectionManager, valueChangeFunction);
        }

        /// <summary>
        /// bitCount bits starting at bitNumber arrive as one long; as for single bits, the callback
        /// may be omitted.
        /// </summary>
        public static Task<IValueChangeCallbackHandler<long>> AddBitRangeConnectionAsync(this IVariableConnectionManager connectionManager, string variableName, int bitNumber, int bitCount, Func<VariableValueChange<long>, Task> valueChangeFunction = null)
        {
            var info = new VariableAddressInfo(variableName);
            info.SetBitRange(bitNumber, bitCount);
            return ValueChangeCallbackHandler<long>.CreateAsync(info.FormattedName, connectionManager, valueChangeFunction);
        }

        public static Task<IValueChangeCallbackHandler<long>> AddStateConnectionAsync(this IVariableConnectionManager connectionManager, string variableName, Func<VariableValueChange<long>, Task> valueChangeFunction)
        {
            return ValueChangeCallbackHandler<long>.CreateAsync(variableName, connectionManager, valueChangeFunction);
        }

        public static Task<IValueChangeCallbackHandler<object>> AddValueConnectionAsync(this IVariableConnectionManager connectionManager, string variableName, Func<VariableValueChange<object>, Task> valueChangeFunction)
        {
            return ValueChangeCallbackHandler<object>.CreateAsync(variableName, connectionManager, valueChangeFunction);
        }
    }
}
