/*
 * Defines an alarm class under the AlarmSystem: how its alarms are acknowledged, whether they are
 * saved, and which logging category they use. Defaults are Acknowledge with saving off. Renames
 * pass the previous name to NameHasChanged. Text keys for the five alarm states are built from
 * Name alone, not from a hierarchical full name.
 */
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
	public class AlarmClass : LocalizableItemDefinitionBase<AlarmSystem>
	{
		public AlarmClass()
		{
			this.AcknowledgeType = AcknowledgeType.Acknowledge;
			this.Save = false;
		}

		private string name;
		public string Name
		{
			get { return this.name; }
			set { var oldName = GetName(); this.name = value; this.NameHasChanged(oldName); }
		}

		//---------------------------------------------------
		// Project File Properties
		public AcknowledgeType AcknowledgeType { get; set; }
		public bool SingleAcknowledge { get; set; }
		public bool Save { get; set; }
		public string LoggingCategoryName { get; set; }

		public override string GetName() => Name;
		public string LocalizableTextActive => "@AlarmSystem.Classes." + this.Name + ".Active";
		public string LocalizableTextActiveAcknowledged => "@AlarmSystem.Classes." + this.Name + ".ActiveAcknowledged";
		public string LocalizableTextInactive => "@AlarmSystem.Classes." + this.Name + ".Inactive";
		public string LocalizableTextAcknowledgedInactive => "@AlarmSystem.Classes." + this.Name + ".AcknowledgedInactive";
		public string LocalizableTextCleared => "@AlarmSystem.Classes." + this.Name + ".Cleared";
		public string TextIdActive => GetServerTextId(LocalizableTextActive);
		public string TextIdActiveAcknowledged => GetServerTextId(LocalizableTextActiveAcknowledged);
		public string TextIdInactive => GetServerTextId(LocalizableTextInactive);
		public string TextIdAcknowledgedInactive => GetServerTextId(LocalizableTextAcknowledgedInactive);
		public string TextIdCleared => GetServerTextId(LocalizableTextCleared);

		protected override string GetLocalizableName()
		{
			return "@AlarmSystem.Classes." + Name + "";
		}
	}
}
