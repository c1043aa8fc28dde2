/*
 * Stores, reads and removes a single text parameter named VariableNames, whose value is one
 * ';'-separated string of variable names. It also creates empty project-file parameters from a
 * ParameterType. A collection holding more than one VariableNames parameter makes the
 * SingleOrDefault lookups throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Mdb;

namespace RaldeRen.ProjectFileModel.Internals
{
	public static class TextParameterExtensions
	{
		public const string VariableNamesParameterName = "VariableNames";

		public static IEnumerable<ParameterBase> ToVariableNamesParameters(this string parameters)
		{
			// Empty or null input gives null, not an empty sequence.
			return string.IsNullOrEmpty(parameters) ? null :
				new List<ParameterBase> { new FixedValueParameter { Name = VariableNamesParameterName, Value = parameters } };
		}

		public static string GetVariableNamesAsString(this ParameterCollection parameters)
		{
			// Yields null if the parameter is absent, is not a fixed value, or has a null value.
			return (parameters.SingleOrDefault(param => param.Name == VariableNamesParameterName) as IFixedValueParameter)?.Value?.ToString();
		}

		public static string[] GetVariableNames(this ParameterCollection parameters)
		{
			var variableNamesString = parameters.GetVariableNamesAsString();
			// "Speed;Temp" gives ["Speed", "Temp"]; an empty or missing value gives null.
			return !string.IsNullOrEmpty(variableNamesString) ? variableNamesString.Split(';') : null;
		}

		public static string ExtractVariableNames(this ParameterCollection parameters)
		{
			var variableNameParameter = parameters.SingleOrDefault(param => param.Name == VariableNamesParameterName);
			// Only a fixed-value parameter is removed; it is removed even when its value is null,
			// in which case null is returned.
			if (!(variableNameParameter is IFixedValueParameter variableNamesParameter)) return null;

			// remove variableNames parameter
			var variableNames = variableNamesParameter.Value?.ToString();
			parameters.Remove(variableNameParameter);

			return variableNames;
		}

		internal static void RemoveVariableNames(this ParameterCollection parameters)
		{
			var variableNameParameter = parameters.SingleOrDefault(param => param.Name == VariableNamesParameterName);
			if (!(variableNameParameter is IFixedValueParameter))  return;

			// remove variableNames parameter
			parameters.Remove(variableNameParameter);
		}

		public static ParameterBase CreateNewProjectFileParameter(ParameterType type, string source, string variableName)
		{
			switch (type)
			{
				// source is the value key, the text group name or the localizable text depending
				// on type; the fixed-value and system-time parameters take neither argument.
				case ParameterType.ILocalizableValueParameter: return new LocalizableValueParameter {ValueKey = source};
				case ParameterType.IFixedValueParameter: return new FixedValueParameter();
				case ParameterType.IVariableParameter: return new VariableParameter {VariableName = variableName};
				case ParameterType.IVariableTextParameter: return new VariableTextParameter {VariableName = variableName};
				case ParameterType.ILocalizableEnumerationParameter: return new LocalizableEnumerationParameter {VariableName = variableName, TextGroupFullName = source};
				case ParameterType.ISystemTimeParameter: return new SystemTimeParameter();
				case ParameterType.ILocalizableTextParameter: return new LocalizableTextParameter {LocalizableText = source};
				default: throw new ArgumentOutOfRangeException();
			}
		}

		[Obsolete("Use GetTextInfoFromMdbSkeleton", true)]
		public static IEnumerable<ParameterBase> GetProjectFileParametersFromSkeleton(this string textSkeleton, string variableNames)
		{
			// The obsolete attribute is marked as an error, so any call fails to compile. This
			// body passes CreateNewProjectFileParameter as the factory and returns only Item2 of
			// the parsed text info.
			var textInfo = textSkeleton.GetTextInfoFromMdbSkeleton<ParameterBase>(string.IsNullOrEmpty(variableNames) ? null : variableNames.Split(';'), null, CreateNewProjectFileParameter);
			return textInfo.Item2;
		}
	}
}
