using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.System.DataAccess
{
	internal static class VariableValueConversions
	{
		/// <summary>
		/// A cache entry for a change the server sent, with the variable's name and its calculated value.
		/// </summary>
		public static VariableValueChange ToExtendedValueChange(this RemVariableValueChange valueChange, string variableName, object calculatedValue)
		{
			return new VariableValueChange
			{
				VariableFullName = variableName,
				VariableHandle = valueChange.VariableHandle,
				Value = valueChange.Value,
				CalculatedValue = calculatedValue,
				Quality = valueChange.Quality,
				Timestamp = valueChange.Timestamp,
				ChangeSource = valueChange.ChangeSource,
				ErrorCode = valueChange.ErrorCode,
				ClientMachine = valueChange.ClientMachine,
				UserName = valueChange.UserName,
			};
		}

		/// <summary>
		/// The cached change as a read value.
		/// </summary>
		public static VariableValue ToValue(this VariableValueChange valueChange)
		{
			return new VariableValue
			{
				VariableFullName = valueChange.VariableFullName,
				VariableHandle = valueChange.VariableHandle,
				Value = valueChange.Value,
				CalculatedValue = valueChange.CalculatedValue,
				Quality = valueChange.Quality,
				Timestamp = valueChange.Timestamp,
				ErrorCode = valueChange.ErrorCode,
			};
		}
	}
}
