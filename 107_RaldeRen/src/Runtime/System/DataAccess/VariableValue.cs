/*
 * Extends the remote value types with the full variable name and a calculated value. The change
 * type also keeps the previous raw and calculated values. Only the extended properties have
 * internal setters.
 */
using System;

using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.System.DataAccess
{
	public class VariableValue : RemNamedVariableValue
	{
		public object CalculatedValue { get; internal set; }
	}

	public class VariableValueChange : RemNamedVariableValueChange
	{
		public object CalculatedValue { get; internal set; }
		public object PreviousValue { get; internal set; }
		public object PreviousCalculatedValue { get; internal set; }
	}

	public class RemNamedVariableValueChange : RemVariableValueChange
	{
		public String VariableFullName { get; set; }
	}

	public class RemNamedVariableValue : RemVariableValue
	{
		public String VariableFullName { get; set; }
	}
}
