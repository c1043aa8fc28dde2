/*
 * Exposes one event row for editing through attributed properties, each mapped to a column and
 * read via a typed helper. Setters write the column and then call the inherited OnChanged; the
 * event key has no setter, so this class only reads it. The event carries two pairs of text and
 * parameter names, one for display ("Text", "ParamNames") and one for logging ("LogText",
 * "ParamNamesLogText").
 */
namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	using System;
	using System.Data;
	using System.ComponentModel;
	using System.Windows.Forms;

	using Helper = MelveLor.PDB.Helper.DataRowObjectHelper<string>;

	/// <summary>
	/// DataRowObject for Event
	/// </summary>
	[Serializable]
	public class EventDataRowObject : MelveLor.Development.DataRowObjectBase 
	{
		public EventDataRowObject(IDataPage dataPage, DataRow dataRow)
			: base(dataPage, dataRow)
		{
		}

		/// <summary>
		/// A fresh single-element array is returned on each get.
		/// </summary>
		public override Type[] EditDialogTypes
		{
			get
			{
				return new Type[]{typeof(EditDialogs.Logging.Event)};
			}
		}

		#region Public properties

		[Category("Event properties"),DisplayName("Enabled")]
		[Description("If this set is closed (false), the event will not be logged.")]
		[DefaultValue("")]
		public bool ActiveAtRuntime 
		{
			// The enabled state lives in column "On" and is read with the bool helper.
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow,"On");}
			set
			{
				_dataRow["On"] = value;
				OnChanged();
			}
		}	

		[Category("Event properties"),DisplayName("Comment")]
		[Description("A comment on the event.")]
		[DefaultValue("")]
		public string Comment 
		{
			get {return Helper.TryToGet(_dataRow,"Cmt");}
			set
			{
				_dataRow["Cmt"] = value;
				OnChanged();
			}
		}		

		[Category("Event properties"),DisplayName("Name")]
		[Description("An identifier that can be used to search for this event in the PDB.")]
		[DefaultValue("")]
		public string Name 
		{
			get {return Helper.TryToGet(_dataRow,"Name");}
			set
			{
				_dataRow["Name"] = value;
				OnChanged();
			}
		}		

		[Category("Specific"),DisplayName("Event key")]
		[Description("The number part of the event category.")]
		[DefaultValue("")]
		public string EventKey 
		{
			// Read-only: no setter exists, so the property grid shows it but cannot change it, and
			// the value must be set elsewhere in the row.
			get {return Helper.TryToGet(_dataRow,"EventKey");}
		}		

		[Category("Specific"),DisplayName("Localized text")]
		[Description("Text displayed for event message.")]
		[DefaultValue("")]
		public string LocalizedText 
		{
			get {return Helper.TryToGet(_dataRow,"Text");}
			set
			{
				_dataRow["Text"] = value;
				OnChanged();
			}
		}		

		[Category("Specific"),DisplayName("Parameter names")]
		[Description("Names of the event text parameter.")]
		[DefaultValue("")]
		public string ParamNames 
		{
			get {return Helper.TryToGet(_dataRow,"ParamNames");}
			set
			{
				_dataRow["ParamNames"] = value;
				OnChanged();
			}
		}		

		[Category("Specific"),DisplayName("Log text")]
		[Description("Text to be logged.")]
		[DefaultValue("")]
		public string LogText 
		{
			// The logged text is separate from LocalizedText, so changing one leaves the other
			// unchanged.
			get {return Helper.TryToGet(_dataRow,"LogText");}
			set
			{
				_dataRow["LogText"] = value;
				OnChanged();
			}
		}		

		[Category("Specific"),DisplayName("Log parameter names")]
		[Description("Names of parameters separated by ; that will be logged.")]
		[DefaultValue("")]
		public string ParamNamesLogText 
		{
			// The names string is stored as typed, with no splitting on ';' here.
			get {return Helper.TryToGet(_dataRow,"ParamNamesLogText");}
			set
			{
				_dataRow["ParamNamesLogText"] = value;
				OnChanged();
			}
		}		
		#endregion
	}
}
