/*
 * Builds a remote value record from a variable's current cached value, copying handle, quality and
 * timestamp, and always reports success; the value is read in discrete form for the variable's
 * address info.
 */
using RaldeRen.Runtime.VariableServer.VariableObjects;
using RaldeRen.RemoteService;
using RaldeRen.RuntimeManagement.Diagnostics;
using RaldeRen.Driver;

namespace RaldeRen.Runtime.VariableServer
{
    public static class IVariableObjectExtensions
    {
		public static RemVariableValue GetVariableValue(this IVariableObject variable)
		{
			return new RemVariableValue
			{
				VariableHandle = variable.VariableHandle,
				ErrorCode = RemVariableValueErrorCode.Succeeded,
				Quality = (ushort)variable.ValueInstance.Quality,
				Timestamp = variable.ValueInstance.Timestamp,
				Value = variable.ValueInstance.GetDiscreteValue(variable.AddressInfo)
			};
		}
	}
}
