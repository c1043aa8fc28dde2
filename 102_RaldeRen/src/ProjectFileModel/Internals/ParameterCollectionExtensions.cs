/*
 * Builds and reads typed parameters for alarm classes, alarm groups, alarms and trends. The enum
 * value's name becomes the parameter name. Each enum member decides whether its value is stored as
 * a fixed value, as fixed content holding a file name, or as localizable text.
 * GetAlarmClassParameterValue reads values back using the same member-to-type mapping that
 * AddAlarmClassParameter uses to write them.
 */
using System;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.ProjectFileModel.Internals
{
	public static class ParameterCollectionExtensions
	{
		public static void AddAlarmClassParameter(this ParameterCollection parameters,
			AttachedAlarmClassParameterNames parameter, Object value)
		{
			// Only the listed names are stored; any other AttachedAlarmClassParameterNames value
			// falls through and adds nothing.
			switch (parameter)
			{
				case AttachedAlarmClassParameterNames.DisplayTime:
				case AttachedAlarmClassParameterNames.DisplayDate:
				case AttachedAlarmClassParameterNames.ResetTime:
				case AttachedAlarmClassParameterNames.ResetDate:
				case AttachedAlarmClassParameterNames.AcknowledgeExTime:
				case AttachedAlarmClassParameterNames.AcknowledgeExDate:
				case AttachedAlarmClassParameterNames.AcknowledgeTime:
				case AttachedAlarmClassParameterNames.AcknowledgeDate:
				case AttachedAlarmClassParameterNames.ReverseDisplayTime:
				case AttachedAlarmClassParameterNames.ReverseDisplayDate:
					parameters.Add(new FixedValueParameter
					{
						Name = parameter.ToString(),
						Value = value
					});
					break;

				case AttachedAlarmClassParameterNames.AlarmMessageLocation:
				case AttachedAlarmClassParameterNames.ResetColor:
				case AttachedAlarmClassParameterNames.AcknowledgeExColor:
				case AttachedAlarmClassParameterNames.AcknowledgeColor:
				case AttachedAlarmClassParameterNames.ReverseDisplayColor:
					// Location and colour values are kept as a FixedContentParameter whose
					// FileName is value.ToString(); value must not be null here.
					parameters.Add(new FixedContentParameter()
						{
							Name = parameter.ToString (),
							FileName = value.ToString()
						});
					break;
			}
		}

		public static T GetAlarmClassParameterValue<T>(this ParameterCollection parameters,
			AttachedAlarmClassParameterSectionalNames parameterNamePräfix, AttachedAlarmClassParameterSectionalNames parameterNameSuffix)
		{
			// The two sectional names are OR-ed into one flag value; the reader only finds
			// something if that combination equals one of the members handled in the switch.
			return GetAlarmClassParameterValue<T>(parameters, (AttachedAlarmClassParameterNames)(parameterNamePräfix | parameterNameSuffix));
		}

		public static T GetAlarmClassParameterValue<T>(this ParameterCollection parameters, AttachedAlarmClassParameterNames parameterName)
		{
			// A null collection, a missing parameter or a name outside the switch all give
			// default(T) rather than an exception.
			if (parameters == null)
			{
				return default(T);
			}
			IHierarchicalItem item =  parameters.GetNamedElement(parameterName.ToString());
			if (item == null)
			{
				return default(T);
			}
			// Both the cast to the parameter type and the unboxing to T can fail, for example
			// reading an int when a string is stored; either failure becomes default(T).
			try
			{
				switch (parameterName)
				{
					case AttachedAlarmClassParameterNames.DisplayTime:
					case AttachedAlarmClassParameterNames.DisplayDate:
					case AttachedAlarmClassParameterNames.ResetTime:
					case AttachedAlarmClassParameterNames.ResetDate:
					case AttachedAlarmClassParameterNames.AcknowledgeExTime:
					case AttachedAlarmClassParameterNames.AcknowledgeExDate:
					case AttachedAlarmClassParameterNames.AcknowledgeTime:
					case AttachedAlarmClassParameterNames.AcknowledgeDate:
					case AttachedAlarmClassParameterNames.ReverseDisplayTime:
					case AttachedAlarmClassParameterNames.ReverseDisplayDate:
						return (T)((FixedValueParameter)item).Value;
					case AttachedAlarmClassParameterNames.AlarmMessageLocation:
					case AttachedAlarmClassParameterNames.ResetColor:
					case AttachedAlarmClassParameterNames.AcknowledgeExColor:
					case AttachedAlarmClassParameterNames.AcknowledgeColor:
					case AttachedAlarmClassParameterNames.ReverseDisplayColor:
						return (T) ((FixedContentParameter) item).Value;
				}
			}
			catch (InvalidCastException)
			{
				return default(T);
			}
			return default(T);
		}

		public static void AddAlarmGroupParameter(this ParameterCollection parameters,
			AttachedAlarmGroupParameterNames parameter, Object value)
		{
			// Only AlarmMessageLocation is stored as content with a file name; every other group
			// parameter is a plain fixed value.
			if (parameter == AttachedAlarmGroupParameterNames.AlarmMessageLocation)
			{
				parameters.Add(new FixedContentParameter()
				{
					Name = parameter.ToString(),
					FileName = value.ToString()
				});
			}
			else
			{
				parameters.Add(new FixedValueParameter()
				{
					Name = parameter.ToString(),
					Value = value
				});
			}
		}

		public static void AddAlarmParameter(this ParameterCollection parameters,
			AttachedSystemParameterNames parameter, Object value)
		{
			switch (parameter)
			{
				// Alarm parameters use ToName() for their names, not ToString() as the other
				// methods here do, and all of them are marked Storable.
				case AttachedSystemParameterNames.Text:

					var textValue = value.ToString();

					if (String.IsNullOrEmpty(textValue))
					{
						break;
					}
					
					// A leading '@' marks localizable text, and it is stripped before storing:
					// "@Door open" becomes LocalizableText "Door open"; other text is kept as the
					// original value.
					if (textValue[0] == '@')
					{
						parameters.Add(new LocalizableTextParameter()
						{
							Name = parameter.ToName(),
							LocalizableText = textValue.Remove(0, 1),
							Storable = true
						});
					}
					else
					{
						parameters.Add(new FixedValueParameter()
						{
							Name = parameter.ToName(),
							Value = value,
							Storable = true
						});
					}

					break;
				default:
					// do not add Priority "0" 
					// do not add configured Complex attributes (zero bit value == 0)
					if (value == null || (value is int && (int) value == 0))
					{
						break;
					}
					parameters.Add(new FixedValueParameter()
					{
						Name = parameter.ToName(),
						Value = value,
						Storable = true
					});
					break;
			}
		}

		public static void AddTrendParameter(this ParameterCollection parameters,
			AttachedTrendParameterNames parameter, Object value)
		{
			// Trend parameters are added for every name, with no filtering of null or zero values.
			parameters.Add (new FixedValueParameter
			{
				Name = parameter.ToString (),
				Value = value
			});
		}
	}
}
