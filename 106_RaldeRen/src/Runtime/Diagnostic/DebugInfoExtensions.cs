/*
 * Formats parameter values and parameter definitions as one-line diagnostic text, and prints each
 * stored parameter value of a historical logging entry to the central debug log. The value
 * overload writes the value's type name, name and value, then appends its definition's text from
 * the IParameter overload. The output method is marked Conditional on DEBUG, so its calls are left
 * out of builds without that symbol.
 */
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;

namespace RaldeRen.Runtime.Diagnostic
{
	/// <summary>
	/// Extension methods for debugging purposes
	/// </summary>
	internal static class DebugInfoExtensions
	{
		/// <summary>
		/// returns all information about the <see cref="RemParameterValue"/> as a string
		/// </summary>
		/// <param name="parameterValue"></param>
		/// <returns></returns>
		public static string ToDebugInfo(this RemParameterValue parameterValue)
		{
			// Localizable text values also show their text key; every other value type takes the
			// shorter form at the end.
			var localizableParameter = parameterValue as RemLocalizableTextParameterValue;
			if (localizableParameter != null)
			{
                return $"{parameterValue.GetType().Name}:{parameterValue.Name}={parameterValue.GetValue()}Key:{localizableParameter.LocalizableText} (Definition:{parameterValue.Parameter.ToDebugInfo()})";
			}

		    return $"{parameterValue.GetType().Name}:{parameterValue.Name}={parameterValue.GetValue()} (Definition:{parameterValue.Parameter.ToDebugInfo()})";
        }

		/// <summary>
		/// returns all existing debug information about the <see cref="IParameter"/> as a string
		/// </summary>
		/// <param name="parameterValue"></param>
		/// <returns></returns>
		public static string ToDebugInfo(this IParameter parameterValue)
		{
			// Dispatches on the Type property rather than the runtime type, so each cast below
			// relies on Type matching the interface the object implements, or it throws
			// InvalidCastException.
			switch (parameterValue.Type)
			{
				case ParameterType.ILocalizableValueParameter:
				return parameterValue.Type +": ValueKey="+ ((ILocalizableValueParameter)parameterValue).ValueKey;

				case ParameterType.IFixedValueParameter:
				    return $"{parameterValue.Type}: Value={((IFixedValueParameter) parameterValue).Value}";

                case ParameterType.IVariableParameter:
				    return $"{parameterValue.Type}: VariableName={((IVariableParameter) parameterValue).VariableName}";

                case ParameterType.IVariableTextParameter:
				    return $"{parameterValue.Type}: VariableName={((IVariableTextParameter) parameterValue).VariableName}";

				case ParameterType.ILocalizableEnumerationParameter:
				    // The same object is cast to two interfaces, so an enumeration parameter must
				    // also implement ILocalizableTextParameter.
				    return $"{parameterValue.Type}: VariableName={((ILocalizableEnumerationParameter) parameterValue).VariableName} TextGroupKey={((ILocalizableTextParameter) parameterValue).LocalizableText}";

                case ParameterType.ISystemTimeParameter:
				    return parameterValue.Type.ToString();

				case ParameterType.ILocalizableTextParameter:
				    return $"{parameterValue.Type}: LocalizableText={((ILocalizableTextParameter) parameterValue).LocalizableText}";

				default:
					// A Type value without a case here throws, and so does ToDebugInfo of any
					// value whose definition has that type.
					throw new System.ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// serializes & writes a historical log entry to the debug output
		/// </summary>
		/// <param name="remHistoricalLoggingEntry"></param>
		[System.Diagnostics.Conditional("DEBUG")]
		public static void ToDebugOutput(this RemHistoricalLoggingEntry remHistoricalLoggingEntry)
		{
			// Writes one debug line per stored parameter value, in stored order.
			foreach (var paramValue in remHistoricalLoggingEntry.StoredParameterValues)
			{
				CentralDebugLog.DebugPrint(CentralDebugLog.Toggles.Default, 5, 7,
					paramValue.ToDebugInfo());
			}
		}
	}
}
