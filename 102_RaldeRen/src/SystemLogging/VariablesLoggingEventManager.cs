/*
 * Records process-variable changes as logging events in the "Variables" category. Each public
 * method stands for one kind of change and packs its arguments into an array of named parameter
 * values, which it hands to the inherited LogMethodWithParameters. A method's attributes give its
 * display name and message template per locale (1031 German, 1033 English), and the @name@
 * placeholders in a template use the same names as the Name fields set on those parameter values.
 * The four methods differ mainly in which change-source details they attach.
 */
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime;
using RaldeRen.RemoteService;

namespace RaldeRen.SystemLogging
{
	/// <summary>
	/// Class-level names label the whole category, and LoggingCategory gives it the key
	/// "Variables".
	/// </summary>
	[LocalizableName(1031, "Prozessvariablenerfassung")]
	[LocalizableName(1033, "Process variables registration")]
	[LoggingCategory("Variables")]
	public class VariablesLoggingEventManager : LoggingEventManager
	{
		/// <summary>
		/// Here currentValue is a RemVariableValueChange, so the user name, client machine and
		/// change source are read from it and not passed as separate arguments.
		/// </summary>
		[LocalizableName(1033, "Variable change")]
		[LocalizableName(1031, "Variablenänderung")]
		[LocalizableText(1033, "variable \"@variableText.VariableName@\" (@variableText@) has changed: @previousValue@ -> @currentValue@")]
		[LocalizableText(1031, "Variable \"@variableText.VariableName@\" (@variableText@) wurde geändert: @previousValue@ -> @currentValue@")]
		[TextParameter(ParameterType.IFixedValueParameter, "userName")]
		[TextParameter(ParameterType.IFixedValueParameter, "machineName")]
		[TextParameter(ParameterType.IFixedValueParameter, "changeSource")]
		public void VariableChanged([ParameterType(ParameterType.IFixedValueParameter)]string variableFullName, [ParameterType(ParameterType.IFixedValueParameter)]RemVariableValue previousValue, [ParameterType(ParameterType.IFixedValueParameter)]RemVariableValueChange currentValue)
		{
			// Six entries: three fixed values for user, machine and source, the variable text, and
			// the old and new values. Each value entry copies Value, Timestamp and Quality, with
			// Quality cast to int. Unlike in VariableChangedByApplication, the fixed values here
			// leave Storable unset.
			LogMethodWithParameters(null, null, new RemParameterValue[]{
			new RemFixedValueParameterValue()
				{
					// Each fixed entry pairs a descriptor carrying the name declared in
					// TextParameter with a value from currentValue; ChangeSource is turned into
					// text with ToString.
					Parameter = new RemFixedValueParameter()
					{
						Name = "userName",
					},
					Value = currentValue.UserName
				},
			new RemFixedValueParameterValue()
				{
					Parameter = new RemFixedValueParameter()
					{
						Name = "machineName",
					},
					Value = currentValue.ClientMachine
				},
			new RemFixedValueParameterValue()
				{
					Parameter = new RemFixedValueParameter()
					{
						Name = "changeSource",
					},
					Value = currentValue.ChangeSource.ToString()
				},
				new RemLocalizableTextParameterValue()
				{
					Parameter = new RemVariableTextParameter()
					{
						Name = "variableText",
						Storable = true,
						VariableName = variableFullName
					}
				},
				new RemValueParameterValue()
				{
					Parameter = new RemVariableParameter()
					{
						Name = "previousValue",
						Storable = true,
						VariableName = variableFullName
					},
					Quality = (int)previousValue.Quality,
					Value = previousValue.Value,
					Timestamp = previousValue.Timestamp,
				},
				new RemValueParameterValue()
				{
					Parameter = new RemVariableParameter()
					{
						Name = "currentValue",
						Storable = true,
						VariableName = variableFullName
					},
					Quality = (int)currentValue.Quality,
					Value = currentValue.Value,
					Timestamp = currentValue.Timestamp,
				},
			});


		}

		/// <summary>
		/// Logs a change made by the process, with no user, machine or source entries; both values
		/// are plain RemVariableValue.
		/// </summary>
		[LocalizableName(1033, "Variable change by process")]
		[LocalizableName(1031, "Variablenänderung durch den Prozess")]
		[LocalizableText(1033, "variable \"@variableText.VariableName@\" (@variableText@) has changed: @previousValue@ -> @currentValue@")]
		[LocalizableText(1031, "Variable \"@variableText.VariableName@\" (@variableText@) wurde geändert: @previousValue@ -> @currentValue@")]
		public void VariableChangedByProcess([ParameterType(ParameterType.IFixedValueParameter)]string variableFullName, [ParameterType(ParameterType.IFixedValueParameter)]RemVariableValue previousValue, [ParameterType(ParameterType.IFixedValueParameter)]RemVariableValue currentValue)
		{
			// Three entries: the variable text and the old and new values, all tied to
			// variableFullName.
			LogMethodWithParameters(null, null, new RemParameterValue[]{
				new RemLocalizableTextParameterValue()
				{
					// The template's @variableText@ and @variableText.VariableName@ placeholders
					// both name this entry.
					Parameter = new RemVariableTextParameter()
					{
						Name = "variableText",
						Storable = true,
						VariableName = variableFullName,
					}
				},
				new RemValueParameterValue()
				{
					Parameter = new RemVariableParameter()
					{
						Name = "previousValue",
						Storable = true,
						VariableName = variableFullName
					},
					Value = previousValue.Value,
					Quality = (int)previousValue.Quality,
					Timestamp = previousValue.Timestamp,

				},
				new RemValueParameterValue()
				{
					Parameter = new RemVariableParameter()
					{
						Name = "currentValue",
						Storable = true,
						VariableName = variableFullName
					},
					Value = currentValue.Value,
					Quality = (int)currentValue.Quality,
					Timestamp = currentValue.Timestamp,
				},
			});
		}

		[LocalizableName(1033, "Variable change by system")]
		[LocalizableName(1031, "Variablenänderung aus einem System")]
		[LocalizableText(1033, "variable \"@variableText.VariableName@\" (@variableText@) has changed: @previousValue@ -> @currentValue@")]
		[LocalizableText(1031, "Variable \"@variableText.VariableName@\" (@variableText@) wurde geändert: @previousValue@ -> @currentValue@")]
		public void VariableChangedBySystem([ParameterType(ParameterType.IFixedValueParameter)]string variableFullName, [ParameterType(ParameterType.IFixedValueParameter)]RemVariableValue previousValue, [ParameterType(ParameterType.IFixedValueParameter)]RemVariableValue currentValue, RemChangeSources changeSource)
		{
			// The source as text, followed by the same three entries as VariableChangedByProcess.
			LogMethodWithParameters(null, null, new RemParameterValue[]{
				new RemFixedValueParameterValue()
				{
					// Marked Storable, like every entry in this method.
					Parameter = new RemFixedValueParameter()
					{
						Name = "changeSource",
						Storable = true,
					},
					Value = changeSource.ToString()
				},
				new RemLocalizableTextParameterValue()
				{
					Parameter = new RemVariableTextParameter()
					{
						Name = "variableText",
						Storable = true,
						VariableName = variableFullName
					}
				},
				new RemValueParameterValue()
				{
					Parameter = new RemVariableParameter()
					{
						Name = "previousValue",
						Storable = true,
						VariableName = variableFullName
					},
					Value = previousValue.Value,
					Quality = (int)previousValue.Quality,
					Timestamp = previousValue.Timestamp,

				},
				new RemValueParameterValue()
				{
					Parameter = new RemVariableParameter()
					{
						Name = "currentValue",
						Storable = true,
						VariableName = variableFullName
					},
					Value = currentValue.Value,
					Quality = (int)currentValue.Quality,
					Timestamp = currentValue.Timestamp,
				},
			});
		}



		[LocalizableName(1033, "Variable change by Application")]
		[LocalizableName(1031, "Variablenänderung aus der Application")]
		[LocalizableText(1033, "variable \"@variableText.VariableName@\" (@variableText@) has ben changed by @userName@ : @previousValue@ -> @currentValue@")]
		[LocalizableText(1031, "Variable \"@variableText.VariableName@\" (@variableText@) wurde durch @userName@ geändert: @previousValue@ -> @currentValue@")]
		[TextParameter(ParameterType.IFixedValueParameter, "userName")]
		[TextParameter(ParameterType.IFixedValueParameter, "machineName")]
		[TextParameter(ParameterType.IFixedValueParameter, "changeSource")]
		public void VariableChangedByApplication([ParameterType(ParameterType.IFixedValueParameter)]string variableFullName, [ParameterType(ParameterType.IFixedValueParameter)]RemVariableValue previousValue, [ParameterType(ParameterType.IFixedValueParameter)]RemVariableValueChange currentValue)
		{
			// Same six entries, in the same order, as VariableChanged, but every one is marked
			// Storable.
			LogMethodWithParameters(null, null, new RemParameterValue[]{
				new RemFixedValueParameterValue()
				{
					// The values come straight from currentValue, so a null UserName or
					// ClientMachine is passed on unchanged.
					Parameter = new RemFixedValueParameter()
					{
						Name = "userName",
						Storable = true,
					},
					Value = currentValue.UserName
				},
				new RemFixedValueParameterValue()
				{
					Parameter = new RemFixedValueParameter()
					{
						Name = "machineName",
						Storable = true,
					},
					Value = currentValue.ClientMachine
				},
				new RemFixedValueParameterValue()
				{
					Parameter = new RemFixedValueParameter()
					{
						Name = "changeSource",
						Storable = true,
					},
					Value = currentValue.ChangeSource.ToString()
				},
				new RemLocalizableTextParameterValue()
				{
					Parameter = new RemVariableTextParameter()
					{
						Name = "variableText",
						Storable = true,
						VariableName = variableFullName,
					}
				},
				new RemValueParameterValue()
				{
					Parameter = new RemVariableParameter()
					{
						Name = "previousValue",
						Storable = true,
						VariableName = variableFullName
					},
					Quality = (int)previousValue.Quality,
					Value = previousValue.Value,
					Timestamp = previousValue.Timestamp,
				},
				new RemValueParameterValue()
				{
					Parameter = new RemVariableParameter()
					{
						Name = "currentValue",
						Storable = true,
						VariableName = variableFullName
					},
					Quality = (int)currentValue.Quality,
					Value = currentValue.Value,
					Timestamp = currentValue.Timestamp,
				},
			});


		}

	}
}
