/*
 * Presents one data-access item row as a set of typed, attributed properties for editing. Each
 * getter reads a named column through the helper instance for its own type (string, int, double,
 * bool or AccessRights). Each setter assigns the column in the row and then calls the inherited
 * OnChanged, so the row stays the only store of the values. EditDialogTypes lists two dialog
 * types, common and extended, for editing the item. Several property names differ from their
 * columns; LocalizedText, for example, is kept in "Text".
 */
namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	using System;
	using System.Data;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;


	using Helper = MelveLor.PDB.Helper.DataRowObjectHelper<string>;

	[Serializable]
	public class DataAccessItemRowObject : MelveLor.Development.DataRowObjectBase
	{
		#region Constructors

		/// <summary>
		/// Holds no state of its own; the page and row go to the base, whose _dataRow every
		/// property below reads and writes.
		/// </summary>
		public DataAccessItemRowObject(IDataPage dataPage, DataRow dataRow)
			: base(dataPage, dataRow)
		{
		}
		
		#endregion
		
		/// <summary>
		/// A new two-element array is built on every get, so callers cannot change what later calls
		/// return by editing it.
		/// </summary>
		public override Type[] EditDialogTypes
		{
			get
			{
				return new Type[]{typeof(EditDialogs.DataAccess.Items.Common),typeof(EditDialogs.DataAccess.Items.Extended)};
			}
		}

		#region Public properties

		[Category("Property Object"),DisplayName("Name")]
		[Description("The object identifier in the PDB namespace in which the object was defined.")]
		[ReadOnly(false)]
		[DefaultValue("")]
		public string Name
		{
			// The column name itself contains a dot; DataRow looks it up by that exact string, so
			// a rename in the table schema must be mirrored here.
			get {return Helper.TryToGet(_dataRow,"TpdbItems.Name");}
			set 
			{
				// If the assignment throws, for example when the column rejects the value,
				// OnChanged is not reached and no change is reported.
				_dataRow["TpdbItems.Name"] = value;
				OnChanged();
			}
		}

		[Category("Specific"),DisplayName("Namespace")]
		[Description("In which namespace the object is defined.")]
		[ReadOnly(true)]
		[DefaultValue("")]
		internal string Namespace
		{
			// Read-only and internal: it has no setter, so nothing in this class writes the
			// namespace column, and only this assembly can read it.
			get {return Helper.TryToGet(_dataRow,"Namespace");}
		}


		[Category("Property Object"),DisplayName("Device ID")]
		[Description("Shortname of the device.")]
		[DefaultValue(-1)]
		public int DeviceID
		{
			// Uses the int form of the helper; the setter stores the int boxed, so the column must
			// accept an int value.
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<int>.TryToGet(_dataRow,"DeviceID");}
			set 
			{
				_dataRow["DeviceID"] = value;
				OnChanged();
			}
		}

		[Category("Property Object"),DisplayName("Item ID")]
		[Description("Shortname of the Item.")]
		[DefaultValue("")]
		public string ItemAccess
		{
			get {return Helper.TryToGet(_dataRow,"ItemAccess");}
			set 
			{
				_dataRow["ItemAccess"] = value;
				OnChanged();
			}
		}

		[Category("Property Object"),DisplayName("Path")]
		[Description("Device specific path to a PLC variable or drivers configuration database.")]
		[DefaultValue("")]
		public string AccessPath
		{
			get 
			{
				return Helper.TryToGet(_dataRow,"AccessPath");
			}
			set
			{
				_dataRow["AccessPath"] = value;
				OnChanged();
			}
		}

		[Category("Property Object"),DisplayName("Data Type")]
		[Description("Type of the object value.")]
		[DefaultValue(-1)]
		public int DataType
		{
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<int>.TryToGet(_dataRow,"DataType");}
			set 
			{
				_dataRow["DataType"] = value;
				OnChanged();
			}
		}

		[Category("Property Object"),DisplayName("Access")]
		[Description("Access from RaldeRen.")]
		[DefaultValue("")]
		public AccessRights AccessRight
		{
			get {
				// The enum is read through a helper typed to AccessRights, and the setter stores
				// the enum value itself in the AccessRights column.
				return MelveLor.PDB.Helper.DataRowObjectHelper<AccessRights>.TryToGet(_dataRow,"AccessRights");
			}
			set 
			{
				_dataRow["AccessRights"] = value;
				OnChanged();
			}
		}

		[Category("Property Object"),DisplayName("Default Value")]
		[Description("Default value of the object.")]
		[DefaultValue("")]
		public string DefaultVal
		{
			get {return Helper.TryToGet(_dataRow,"DefaultVal");}
			set 
			{
				_dataRow["DefaultVal"] = value;
				OnChanged();
			}
		}

		[Category("Property Object"),DisplayName("Max. Value")]
		[Description("Maximum value of the object.")]
		[DefaultValue("")]
		public double MaxVal
		{
			// Each bound is read and written on its own as a double; no check here relates MaxVal
			// to MinVal.
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<double>.TryToGet(_dataRow,"MaxVal");}
			set 
			{
				_dataRow["MaxVal"] = value;
				OnChanged();
			}
		}

		[Category("Property Object"),DisplayName("Min. Value")]
		[Description("Minimum value of the object.")]
		[DefaultValue("")]
		public double MinVal
		{
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<double>.TryToGet(_dataRow,"MinVal");}
			set 
			{
				_dataRow["MinVal"] = value;
				OnChanged();
			}
		}
		
		[Category("Property Object"),DisplayName("Unit class")]
		[Description("In which unit is a value displayed")]
		[DefaultValue("")]
		public string UnitClassIDDisplayDependent
		{
			get {return Helper.TryToGet(_dataRow,"UnitClassIDDisplayDependent");}
			set 
			{
				_dataRow["UnitClassIDDisplayDependent"] = value;
				OnChanged();
			}
		}

		[Category("Property Object"),DisplayName("Unit class item")]
		[Description("How is the item value converted into a display value")]
		[DefaultValue("")]
		public string UnitClassIDItemDependent
		{
			get {return Helper.TryToGet(_dataRow,"UnitClassIDItemDependent");}
			set 
			{
				_dataRow["UnitClassIDItemDependent"] = value;
				OnChanged();
			}
		}

		[Category("Property Object"),DisplayName("Size of string / array")]
		[Description("Size of the string")]
		[DefaultValue(0)]
		public int FieldSize
		{
			// Int column; the DefaultValue of 0 tells the property grid which value counts as
			// unchanged for reset and bold display.
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<int>.TryToGet(_dataRow,"FieldSize");}
			set 
			{
				_dataRow["FieldSize"] = value;
				OnChanged();
			}
		}

		[Category("Property Object"),DisplayName("Enabled")]
		[Description("Enabled")]
		[DefaultValue(false)]
		public bool Enabled
		{
			// The bool flags in this class (Enabled, OPCKernel, Logging, PowerTags, ClientIntern)
			// all share one pattern: the bool helper reads the column, and the setter stores the
			// bool before calling OnChanged.
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow,"Enabled");}
			set 
			{
				_dataRow["Enabled"] = value;
				OnChanged();
			}
		}


		[Category("Specific"),DisplayName("Comment")]
		[Description("A comment of this object")]
		[DefaultValue("")]
		public string Comment
		{
			get {return Helper.TryToGet(_dataRow,"Comment");}
			set
			{
				_dataRow["Comment"] = value;
				OnChanged();
			}
		}

		[Category("Specific"),DisplayName("Localized text")]
		[Description("Text value displayed")]
		[DefaultValue("")]
		public string LocalizedText
		{
			// The localized text lives in the "Text" column, not in a column named after the
			// property.
			get {return Helper.TryToGet(_dataRow,"Text");}
			set
			{
				_dataRow["Text"] = value;
				OnChanged();
			}
		}

		[Category("Specific"),DisplayName("Parameter names")]
		[Description("Names of text parameters seperated by semicolon")]
		[DefaultValue("")]
		public string ParamNames
		{
			// Kept as one string; this class does not split or check the semicolon-separated
			// names.
			get {return Helper.TryToGet(_dataRow,"ParamNames");}
			set
			{
				_dataRow["ParamNames"] = value;
				OnChanged();
			}
		}

		
		[Category("Specific"),DisplayName("OPC kernel")]
		[Description("If enabled a OPC Kernel A&E item will be created.")]
		[DefaultValue(false)]
		public bool OPCKernel
		{
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow,"OPCKernel");}
			set
			{
				_dataRow["OPCKernel"] = value;
				OnChanged();
			}
		}

		
		[Category("Specific"),DisplayName("Logging")]
		[Description("If enabled a VD Logging A&E item will be created.")]
		[DefaultValue(false)]
		public bool Logging
		{
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow,"Logging");}
			set
			{
				_dataRow["Logging"] = value;
				OnChanged();
			}
		}

		[Category("Specific"),DisplayName("PowerTags")]
		[Description("If enabled this item will be put into PowerTag library.")]
		[DefaultValue(false)]
		public bool PowerTags
		{
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow,"PowerTags");}
			set
			{
				_dataRow["PowerTags"] = value;
				OnChanged();
			}
		}
		
		
		[Category("Specific"),DisplayName("ClientIntern")]
		[Description("If enabled object will not be written to Client (old visualization OS) database. Use this for new features.")]
		[DefaultValue(false)]
		public bool ClientIntern
		{
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow,"ClientIntern");}
			set
			{
				_dataRow["ClientIntern"] = value;
				OnChanged();
			}
		}

		#endregion
	}
}
