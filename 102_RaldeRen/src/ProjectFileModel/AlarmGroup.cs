/*
 * Defines an alarm group that can hold nested groups as well as alarms, and names the variables
 * for deactivation, state, acknowledgement and priority. Each child collection is created on first
 * access with this group as its parent, so reading either property never returns null. Variable
 * names default to empty and Enabled to true. Renames pass the previous name to NameHasChanged,
 * and the localizable name comes from LocalizableKeyConstants using the full name.
 */
using System;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
	public class AlarmGroup : LocalizableGroupDefinitionBase<AlarmSystem, AlarmGroup>
	{
		public AlarmGroup()
		{
			this.Enabled = true;
			this.Comment = String.Empty;
			this.AcknowledgeVariableFullName = String.Empty;
			this.DeactivationVariableFullName = String.Empty;
			this.PriorityVariableFullName = String.Empty;
			this.StateVariableFullName = String.Empty;
		}

		private AlarmGroupCollection alarmGroups;
		public AlarmGroupCollection AlarmGroups
		{
			get
			{
				// A group whose subgroups are never read keeps this field null.
				if (this.alarmGroups == null)
				{
					this.alarmGroups = new AlarmGroupCollection(this);
				}
				return this.alarmGroups;
			}
		}

		private AlarmCollection alarms;
		public AlarmCollection Alarms
		{
			get
			{
				if (this.alarms == null)
				{
					this.alarms = new AlarmCollection(this);
				}
				return this.alarms;
			}
		}

		private string name;
		public string Name
		{
			get { return this.name; }
			set { var oldName = GetName(); this.name = value; this.NameHasChanged(oldName); }
		}

		//---------------------------------------------------
		// Project File Properties
		public bool Enabled { get; set; }
		public string DeactivationVariableFullName { get; set; }
		public int DeactivationVariableBitNo { get; set; }
		public string StateVariableFullName { get; set; }
		public int StateVariableBitNo { get; set; }
		public string AcknowledgeVariableFullName { get; set; }
		public int AcknowledgeVariableBitNo { get; set; }
		public string PriorityVariableFullName { get; set; }

		public StateBitMode StateVariableBitMode { get; set; }


		public override string GetName() => Name;
		protected override string GetLocalizableName() => LocalizableKeyConstants.GetLocalizableAlarmGroupName(this.GetFullName());
	}
}
