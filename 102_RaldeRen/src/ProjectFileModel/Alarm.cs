/*
 * Defines one alarm owned by an AlarmGroup, with the variables and bit numbers that raise it,
 * report its state and acknowledge it. The constructor sets string properties to empty and Enabled
 * to true, and sets the type to Bit. Localization keys are built from the full name under
 * "@AlarmSystem.Alarms.".
 */
using System;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
	public class Alarm : LocalizableItemDefinitionBase<AlarmGroup>
	{
		public Alarm()
		{
			this.Enabled = true;
			this.Type = AlarmType.Bit;
			this.ClassName = "Alarm";
			this.Comment = String.Empty;
			this.TypeName = String.Empty;
			this.EventVariableFullName = String.Empty;
			this.StateVariableFullName = String.Empty;
			this.AcknowledgeVariableFullName = String.Empty;
			this.EnableStatusChangeByInterface = true;
		}

		private string name;
		public string Name
		{
			get { return this.name; }
			// GetName returns Name, so oldName is read before the field changes and NameHasChanged
			// receives the replaced name.
			set { var oldName = GetName(); this.name = value; this.NameHasChanged(oldName); }
		}

		//---------------------------------------------------
		// Project File Properties
		public string EventVariableFullName { get; set; }
		public int EventVariableBitNumber { get; set; }
		public string ClassName { get; set; }
		public int Priority { get; set; }
		public bool LowActive { get; set; }
		public string StateVariableFullName { get; set; }
		public int StateVariableBitNumber { get; set; }
		public string AcknowledgeVariableFullName { get; set; }
		public int AcknowledgeVariableBitNumber { get; set; }
		public bool Enabled { get; set; }
		public AlarmType Type { get; set; }
		public string TypeName { get; set; }

		public bool EnableStatusChangeByInterface { get; set; }

		public override string GetName() => Name;
		public string LocalizableText => "@AlarmSystem.Alarms." + this.GetFullName() + "Text";
		public string TextId => GetServerTextId(LocalizableText);

		protected override string GetLocalizableName()
		{
			return "@AlarmSystem.Alarms." + this.GetFullName();
		}
	}
}
