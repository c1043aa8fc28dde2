/*
 * Converts runtime parameter descriptions into remote-service parameter objects and renumbers
 * parameter names for Mdb text formatting. SetMdbParameterNamesToIndex walks parameters column by
 * column by Index, gives them one-based names and adds placeholder fixed-value parameters. It then
 * appends unindexed localizable text parameters with fresh indices. ToRemParameter maps each
 * interface type to its Rem counterpart, and CreateParameterValue wraps that result in a value
 * object chosen by the parameter's Type. Renaming happens on the input objects only while the lazy
 * sequence is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.Runtime.Mdb;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.Internals
{
	public static class IParameterExtensions
	{
		[Obsolete("Use SetMdbParameterNamesToIndex or GetTextInfoFromMdbSkeleton")]
		public static RemParameter[] FinalizeMdbRemParameterNames(this IEnumerable<IParameter> parameters)
		{
			// Null input yields null instead of an empty array.
			if (parameters == null)
				return null;

			// ToArray forces the lazy renaming to run before the result is returned.
			var parameterList = parameters.SetMdbParameterNamesToIndex(TextFormatterExtensions.CreateRemParameter).ToArray();
			return parameterList;
		}

		[Obsolete("Use SetMdbParameterNamesToIndex or GetTextInfoFromMdbSkeleton", true)]
		public static void ResetMdbParameterNames<T>(this IList<T> parameters, Func<ParameterType, string, string, T> createParameterFactoryFunc) where T: class, IParameter
		{
			var updatedParameters = parameters.SetMdbParameterNamesToIndex(createParameterFactoryFunc);
			parameters.Clear();
			foreach (var parameter in updatedParameters)
            {
				parameters.Add(parameter);
            }
		}

		public static IEnumerable<T> SetMdbParameterNamesToIndex<T>(this IEnumerable<IParameter> parameters, Func<ParameterType, string, string, T> createParameterFactoryFunc) where T : class, IParameter
		{
			// The input is materialized once, so the repeated Where scans below all see one
			// snapshot.
			var parameterArray = parameters as IParameter[] ?? parameters.ToArray();
			if (parameterArray.IsNullOrEmpty())
				yield break;

			// Seeding with -1 keeps Max from throwing when no parameter has an Index; the column
			// loop then runs zero times. For indices {0, 2, 2}, maxIndex is 2.
			var maxIndex = new[] { -1 }.Concat(parameterArray.Where(parameter => parameter != null && parameter.Index.HasValue).Select(parameter => parameter.Index.Value)).Max();
			// Fresh names and indices start after the highest used index, so they never reuse a
			// column number.
			var newIndex = maxIndex;

			for (var i = 0; i <= maxIndex; i++)
			{
				// Collects every non-null parameter in column i, in input order; a gap such as
				// column 1 in {0, 2} yields an empty array.
				var indexParameters = parameterArray.Where(p => p != null && p.Index.HasValue && p.Index.Value == i).ToArray();
				foreach (var indexParameter in indexParameters)
				{
					// Only a crowded column renames its enumeration parameters beyond the column
					// range. With maxIndex 2 and two enumeration parameters at index 2, they get
					// names "4" and "5", newIndex ends at 4, and any others keep "3".
					if (indexParameters.Length > 1 && indexParameter.Type == ParameterType.ILocalizableEnumerationParameter)
					{
						indexParameter.Name = (++newIndex + 1).ToString();
					}
					else
					{
						indexParameter.Name = (indexParameter.Index.Value + 1).ToString();
					}
					yield return indexParameter as T;
				}

				// Each non-empty column is closed by one placeholder named i + 1 with Index i;
				// empty columns get none.
				if (indexParameters.IsNotNullOrEmpty())
				{
					// add empty placeholder in column if column contains at least 1 item
					var firstItemInColumn = createParameterFactoryFunc(ParameterType.IFixedValueParameter, null, null);
					firstItemInColumn.Name = (i + 1).ToString();
					firstItemInColumn.Index = i;
					yield return firstItemInColumn;
				}
			}

			// Unindexed text parameters with empty text come next, each taking the next free
			// index. A parameter named ParentObject still gets an index here but keeps its name.
			foreach (var p in parameterArray.Where(p => !p.Index.HasValue && p is ILocalizableTextParameter lp && string.IsNullOrEmpty(lp.LocalizableText)))
			{
				p.Index = ++newIndex;

				// Don't change the parent object name
				if (p.Name != "ParentObject")
					p.Name = (p.Index + 1).ToString();
				yield return p as T;
			}

			// Unindexed text parameters with text follow; a ParentObject with text is left out of
			// the output.
			foreach (var param in parameterArray.Where(p => !p.Index.HasValue && p is ILocalizableTextParameter lp && !string.IsNullOrEmpty(lp.LocalizableText) && p.Name != "ParentObject"))
			{
				param.Index = ++newIndex;
				param.Name = (param.Index + 1).ToString();
				yield return param as T;
			}

			// A parameter named DateAndTime is appended last, whatever its type or index.
			var dateTimeParam = parameterArray.FirstOrDefault(p => p.Name == "DateAndTime");
			if (dateTimeParam != null)
				yield return dateTimeParam as T;
		}

		/// <summary>
		/// An object that is already a RemParameter is returned as the same instance. Any other
		/// parameter is copied into a new Rem object of the matching kind.
		/// </summary>
		public static RemParameter ToRemParameter(this IParameter param, string localizableObjectText
			, ILocalizationValuesService localizationValuesService)
		{
			if (param is RemParameter remParameter)
			{
				// When the service forces unit use, an existing remote variable parameter is
				// switched on in place.
				if (localizationValuesService != null && localizationValuesService.ForceUseUnitOnVariableParameter && param is RemVariableParameter remVariableParameter)
				{
					remVariableParameter.UseUnitConversion = true;
				}
				return remParameter;
			}

			RemParameter target = null;
			var storable = param.Storable;
			// The first matching case wins, so an object implementing several of these interfaces
			// converts by the earliest one listed.
			switch (param)
			{
				case IFixedValueParameter parameter:
					target = new RemFixedValueParameter { TypeName = parameter.TypeName, Value = parameter.Value };
					break;
				case ISystemTimeParameter parameter:
					target = new RemSystemTimeParameter { UTC = parameter.UTC };
					break;
				case ILocalizableEnumerationParameter parameter:
					target = new RemLocalizableEnumerationParameter
					{
						AvoidCache = parameter.AvoidCache,
						TextGroupFullName = parameter.TextGroupFullName,
						UseUnitConversion = parameter.UseUnitConversion || (localizationValuesService != null && localizationValuesService.ForceUseUnitOnVariableParameter),
						VariableName = parameter.VariableName
					};
					break;
				case IVariableParameter parameter:
					target = new RemVariableParameter
					{
						AvoidCache = parameter.AvoidCache,
						UseUnitConversion = parameter.UseUnitConversion || (localizationValuesService != null && localizationValuesService.ForceUseUnitOnVariableParameter),
						VariableName = parameter.VariableName
					};
					break;
				case ILocalizableTextParameter parameter:
					// Localizable text parameters are always marked storable, whatever the source
					// says.
					storable = true;
					target = new RemLocalizableTextParameter() { LocalizableText = parameter.LocalizableText };
					break;
				case IObjectTextParameter _:
					// Object text parameters take the caller-supplied text; the overload without
					// it passes null.
					target = new RemLocalizableTextParameter() { LocalizableText = localizableObjectText };
					break;
				case ILocalizableValueParameter parameter:
					target = new RemLocalizableValueParameter() { ValueKey = parameter.ValueKey };
					break;
				case IVariableTextParameter parameter:
					target = new RemVariableTextParameter() { VariableName = parameter.VariableName };
					break;
			}

			if (target == null)
			{
				throw new NotImplementedException($"No Remote Conversion of Type '{param.GetType().Name}'");
			}

			// Common properties are copied after the switch, so Storable carries the override set
			// above.
			target.LocalizableName = param.LocalizableName;
			target.Storable = storable;
			target.Index = param.Index;
			target.Name = param.Name;
			target.Comment = param.Comment;

			return target;
		}

		public static RemParameter ToRemParameter(this IParameter param,ILocalizationValuesService localizationValuesService = null)
		{
			return ToRemParameter(param, null, localizationValuesService);
		}

		/// <summary>
		/// Index 0 gives the name "1"; an unindexed parameter keeps its current name.
		/// </summary>
		public static void UpdateNameFromIndex(this IParameter param)
		{
			var paramIndex = param.Index;
			if (paramIndex != null)
			{
				param.Name = (paramIndex + 1).ToString();
			}
		}

		/// <summary>
		/// Reverses the one-based naming: Index wins if set, otherwise a numeric Name "3" gives 2.
		/// When neither applies, the index is -1 and the result is false.
		/// </summary>
		public static bool TryGetIndex(this IParameter param, out int index)
		{
			if (param.Index != null)
			{
				index = param.Index.Value;
				return true;
			}

			if (int.TryParse(param.Name, out var paramIndex))
			{
				index = paramIndex - 1;
				return true;
			}
			index = -1;
			return false;
		}

		/// <summary>
		/// Builds the remote parameter first, so the variable case can see UseUnitConversion after
		/// the service's forcing. The value object is chosen by item.Type rather than by runtime
		/// class.
		/// </summary>
		public static RemParameterValue CreateParameterValue(this IParameter item, ILocalizationValuesService localizationValuesService)
		{
			if (item == null)
			{
				return null;
			}

			var remParameter = item.ToRemParameter(localizationValuesService);
			RemParameterValue value = null;
			switch (item.Type)
			{
				case ParameterType.ILocalizableValueParameter:
					value = new RemLocalizedValueParameterValue();
					break;
				case ParameterType.IFixedValueParameter:
					value = new RemFixedValueParameterValue();
					break;
				case ParameterType.ISystemTimeParameter:
					value = new RemValueParameterValue();
					break;
				case ParameterType.IVariableParameter:
					// If the converted object is not a RemVariableParameter, value stays null and
					// the check below throws.
					if (remParameter is RemVariableParameter remVariableParameter)
						value = remVariableParameter.UseUnitConversion ? new RemUnitVariableParameterValue() : new RemValueParameterValue();
					break;
				case ParameterType.IVariableTextParameter:
				case ParameterType.ILocalizableEnumerationParameter:
				case ParameterType.ILocalizableTextParameter:
				case ParameterType.IObjectTextParameter:
					value = new RemLocalizableTextParameterValue();
					break;
			}

			// Any Type not listed above ends here with an exception.
			if (value == null)
				throw new NotImplementedException($"No ValueType of Parameter '{item.GetType().Name}'");

			value.Parameter = remParameter;
			return value;
		}
	}
}
