/*
 * Resolves how an alarm type item and the alarm definition it is applied to are combined into one
 * activated alarm. Mode enums decide the outcome: whose class is used, whether strings are taken
 * from one side or joined, whether priorities are taken or summed, and how attached parameters are
 * merged by name. CreateNewActivatedAlarmFromTypeAsync calls these helpers for each field of a
 * structured alarm.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;

namespace RaldeRen.Runtime.AlarmServer.Internals
{
	internal static class AlarmTypeExtensions
	{
		internal static AlarmClass GetAlarmClassByMode(this AlarmClassMode alarmClassMode, AlarmClass alarmClass, string typeDefinitionClassName)
		{
			// With no class name on the type item, or the same name as the definition's class, the
			// definition's class is used whatever the mode.
			if (string.IsNullOrEmpty(typeDefinitionClassName) || typeDefinitionClassName == alarmClass.Name)
			{
				return alarmClass;
			}

			switch (alarmClassMode)
			{
				case AlarmClassMode.UseAlarmDefinition:
					return alarmClass;

				case AlarmClassMode.UseAlarmTypeDefinition:
					// May return null when the parent alarm system has no class by that name. The
					// caller guards against this.
					return alarmClass.Parent.AlarmClasses.GetValueOrDefault(typeDefinitionClassName);

				default:
					return alarmClass;
			}
		}

		internal static string GetStringByMode(this AlarmTypeStringParameterMode alarmTypeTextMode, string alarmDefinitionText, string typeDefinitionText)
		{
			switch (alarmTypeTextMode)
			{
				case AlarmTypeStringParameterMode.UseAlarmDefinitionString:
					return alarmDefinitionText;
				case AlarmTypeStringParameterMode.UseAlarmTypeDefinitionString:
					return typeDefinitionText;
				case AlarmTypeStringParameterMode.AddAlarmTypeDefinitionStringToAlarmDefinitionString:
					// For example, definition "Motor" and type "Overheat" give "OverheatMotor". An
					// empty definition text gives just "Overheat".
					return string.IsNullOrEmpty(alarmDefinitionText) ? typeDefinitionText : typeDefinitionText + alarmDefinitionText;
				case AlarmTypeStringParameterMode.AddAlarmDefinitionStringToAlarmTypeDefinitionString:
					return string.IsNullOrEmpty(typeDefinitionText) ? alarmDefinitionText : alarmDefinitionText + typeDefinitionText;
				default:
					// Unknown modes use the type item's text here, while GetValueByMode falls back
					// to the definition's value.
					return typeDefinitionText;
			}
		}

		internal static int GetValueByMode(this AlarmTypeValueParameterMode alarmTypeParameterMode, int alarmDefinitionPriority, int typeDefinitionPriority)
		{
			switch (alarmTypeParameterMode)
			{
				case AlarmTypeValueParameterMode.UseAlarmDefinitionValue:
					return alarmDefinitionPriority;
				case AlarmTypeValueParameterMode.UseAlarmTypeValue:
					return typeDefinitionPriority;
				case AlarmTypeValueParameterMode.AddAlarmDefinitionAndAlarmTypeValues:
					// For example, definition priority 3 and type priority 2 give 5, with no range
					// check.
					return alarmDefinitionPriority + typeDefinitionPriority;
				default:
					return alarmDefinitionPriority;
			}
		}

		internal static IEnumerable<RemParameter> ReplaceObjectTextWithLocalizableTextParameter(this ParameterCollection parameters, string localizableObjectText)
		{
			// Returns null rather than an empty sequence, and GetAttachedParametersByMode reads
			// null as "no parameters". The projection is deferred, so ToRemParameter runs only
			// when the result is enumerated.
			if (parameters == null || parameters.Count == 0)
				return null;

			return from paramDefinition in parameters
				   select paramDefinition.ToRemParameter(localizableObjectText, null);
		}

		internal static IEnumerable<RemParameter> GetAttachedParametersByMode(this AlarmTypeBase alarmType, IEnumerable<RemParameter> alarmDefinitionParameters, IEnumerable<RemParameter> alarmTypeItemAttachedParameters)
		{
			if ((alarmDefinitionParameters == null))
			{
				// When both sides are null, the result is an empty sequence.
				var parameter = alarmTypeItemAttachedParameters ?? Enumerable.Empty<RemParameter>();
				return parameter;
			}

			if (alarmTypeItemAttachedParameters == null)
				return alarmDefinitionParameters;

			var parameters = new Dictionary<string, RemParameter>();
			var alarmTypeItemArray = alarmTypeItemAttachedParameters as RemParameter[] ?? alarmTypeItemAttachedParameters.ToArray();
			var alarmDefinitionArray = alarmDefinitionParameters as RemParameter[] ?? alarmDefinitionParameters.ToArray();

			// Parameters that have a merge mode are resolved first. A second merge mode for the
			// same parameter name makes Dictionary.Add throw ArgumentException.
			foreach (var item in alarmType.AttachedParameterMergeModes)
			{
				// SingleOrDefault throws InvalidOperationException if two parameters on the same
				// side share this name.
				var attachedParameter = alarmTypeItemArray.SingleOrDefault(p => p.Name == item.ParameterName);
				var definitionParameter = alarmDefinitionArray.SingleOrDefault(p => p.Name == item.ParameterName);

				var newParameter = item.MergeAttachedParameter(attachedParameter, definitionParameter);

				// A null merge result adds nothing here. The loops below can still add the
				// parameter from whichever side has it, for example the type item's copy when the
				// mode asks for the definition's and only the type item has one.
				if (newParameter != null)
					parameters.Add(newParameter.Name, newParameter);
			}

			// Name clashes without a merge mode are won by the type item, because its parameters
			// are added before the definition's.
			foreach (var param in alarmTypeItemArray)
			{
				if (!parameters.ContainsKey(param.Name))
					parameters.Add(param.Name, param);
			}

			foreach (var param in alarmDefinitionArray)
			{
				if (!parameters.ContainsKey(param.Name))
					parameters.Add(param.Name, param);
			}

			return parameters.Values;
		}

		public static RemParameter MergeAttachedParameter(this AttachedParameterMergeModeBase mergeMode, RemParameter alarmTypeParameter, RemParameter alarmDefinitionParameter)
		{
			var textMergeMode = mergeMode as AttachedParameterTextMergeMode;
			if (textMergeMode != null)
				return textMergeMode.MergeAttachedTextParameter(alarmTypeParameter, alarmDefinitionParameter);

			var valueMergeMode = mergeMode as AttachedParameterValueMergeMode;
			if (valueMergeMode != null)
				return valueMergeMode.MergeAttachedValueParameter(alarmTypeParameter, alarmDefinitionParameter);

			// Merge modes of any other kind return null, which leaves the parameter to the
			// fallback loops in GetAttachedParametersByMode.
			return null;
		}

		public static RemParameter MergeAttachedTextParameter(this AttachedParameterTextMergeMode mergeMode, RemParameter alarmTypeParameter, RemParameter alarmDefinitionParameter)
		{
			switch (mergeMode.Mode)
			{
				case AlarmTypeStringParameterMode.UseAlarmDefinitionString:
					return alarmDefinitionParameter;
				case AlarmTypeStringParameterMode.UseAlarmTypeDefinitionString:
					return alarmTypeParameter;
				case AlarmTypeStringParameterMode.AddAlarmTypeDefinitionStringToAlarmDefinitionString:
					// The combination uses RemParameter's + operator with the type parameter on
					// the left. The next case puts the definition parameter on the left.
					alarmTypeParameter += alarmDefinitionParameter;
					return alarmTypeParameter;
				case AlarmTypeStringParameterMode.AddAlarmDefinitionStringToAlarmTypeDefinitionString:
					alarmDefinitionParameter += alarmTypeParameter;
					return alarmDefinitionParameter;
				default:
					// A mode value outside the four handled cases throws instead of picking a
					// side.
					throw new ArgumentOutOfRangeException();
			}
		}

		public static RemParameter MergeAttachedValueParameter(this AttachedParameterValueMergeMode mergeMode, RemParameter alarmTypeParameter, RemParameter alarmDefinitionParameter)
		{
			switch (mergeMode.Mode)
			{
				case AlarmTypeValueParameterMode.UseAlarmDefinitionValue:
					return alarmDefinitionParameter;
				case AlarmTypeValueParameterMode.UseAlarmTypeValue:
					return alarmTypeParameter;
				case AlarmTypeValueParameterMode.AddAlarmDefinitionAndAlarmTypeValues:
					// Summing uses RemParameter's + operator with the definition parameter on the
					// left.
					alarmDefinitionParameter += alarmTypeParameter;
					return alarmDefinitionParameter;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
		
	}
}
