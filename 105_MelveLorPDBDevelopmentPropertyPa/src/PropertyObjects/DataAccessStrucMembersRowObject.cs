/*
 * Exposes one structure-member row for editing, with each typed property mapped to a column. Many
 * columns carry short names unlike their properties: DefaultVal reads "Def", MaxVal "Max", MinVal
 * "Min", FieldSize "Cnt", Comment "Cmt", and the two unit classes "UnitDisp" and "UnitProc".
 * Getters go through the helper typed to each property's type, and setters write the row and then
 * call the inherited OnChanged. EditDialogTypes names the common and extended dialogs for
 * structure items.
 */
namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	using System;
	using System.Data;
	using System.ComponentModel;
	using System.Windows.Forms;

	using Helper = MelveLor.PDB.Helper.DataRowObjectHelper<string>;

	/// <summary>
	/// Business logic unit representing a member (item) of a structure.
	/// </summary>
	[Serializable]
	public class DataAccessStrucMembersRowObject : MelveLor.Development.DataRowObjectBase
	{
		/// <summary>
		/// Only forwards the page and row to the base; the row supplied must carry the member
		/// columns used below.
		/// </summary>
		public DataAccessStrucMembersRowObject(IDataPage dataPage ,DataRow dataRow)
			: base(dataPage, dataRow)
		{
		}

		/// <summary>
		/// Returns a new array on each call, holding the two dialog types in common-then-extended
		/// order.
		/// </summary>
		public override Type[] EditDialogTypes
		{
			get
			{
				return new Type[]{typeof(EditDialogs.DataAccess.StructureItems.Common),typeof(EditDialogs.DataAccess.StructureItems.Extended)};
			}
		}


		#region Public properties

		[Category("Member properties"), DisplayName("Name")]
		[Description("Identifier in PDB. Can be changed by dialog.")]
		[ReadOnly(false)]
		[DefaultValue("")]
		public string Name
		{
			// The name is written straight into the row with no uniqueness check here, so
			// duplicate identifiers are not caught by this class.
			get {return Helper.TryToGet(_dataRow,"Name");}
			set 
			{
				_dataRow["Name"] = value;
				OnChanged();
			}
		}


		[Category("Member properties"), DisplayName("Ordering index")]
		[Description("Ordering index (Ordnum)")]
		[ReadOnly(false)]
		[DefaultValue("")]
		public float OrderNum
		{
			// The ordering index is a float, read with the float helper and stored as a boxed
			// float, so fractional values such as 2.5 are kept as given.
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<float>.TryToGet(_dataRow,"OrderNum");}
			set 
			{
				_dataRow["OrderNum"] = value;
				OnChanged();
			}
		}


		[Category("Member properties"), DisplayName("Data type")]
		[Description("Data type of member. (Type)")]
		[DefaultValue(-1)]
		public int DataType
		{
			// Data type is held as a plain int code; the DefaultValue of -1 marks the value the
			// property grid treats as its default.
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<int>.TryToGet(_dataRow,"DataType");}
			set
			{
				_dataRow["DataType"] = value;
				OnChanged();
			}
		}


		[Category("Member properties"), DisplayName("Default value")]
		[Description("Default value of the member. (Def)")]
		[DefaultValue("")]
		public string  DefaultVal
		{
			// The default value stays a string whatever DataType says, so no conversion happens
			// here.
			get {return Helper.TryToGet(_dataRow,"Def");}
			set 
			{
				_dataRow["Def"] = value;
				OnChanged();
			}
		}


		[Category("Member properties"), DisplayName("Max. value")]
		[Description("Maximum value of the member (Max)")]
		[DefaultValue("")]
		public double MaxVal
		{
			// The bounds are doubles in "Max" and "Min"; no check here relates one to the other.
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<double>.TryToGet(_dataRow,"Max");}
			set 
			{
				_dataRow["Max"] = value;
				OnChanged();
			}
		}


		[Category("Member properties"), DisplayName("Min. value")]
		[Description("Minimum value of the member (Min)")]
		[DefaultValue("")]
		public double MinVal
		{
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<double>.TryToGet(_dataRow,"Min");}
			set 
			{
				_dataRow["Min"] = value;
				OnChanged();
			}
		}



		[Category("Member properties"), DisplayName("Unit class display")]
		[Description("Unit class for network conversion (UnitDisp)")]
		[DefaultValue("")]
		public string UnitClassDisplay
		{
			// Both unit-class links are stored as strings, not as resolved objects.
			get {return Helper.TryToGet(_dataRow,"UnitDisp");}
			set 
			{
				_dataRow["UnitDisp"] = value;
				OnChanged();
			}
		}


		[Category("Member properties"), DisplayName("Unit class process")]
		[Description("Unit class for conversion of unit adaption (UnitProc)")]
		[DefaultValue("")]
		public string UnitClassProcess
		{
			get {return Helper.TryToGet(_dataRow,"UnitProc");}
			set 
			{
				_dataRow["UnitProc"] = value;
				OnChanged();
			}
		}


		[Category("Member properties"), DisplayName("Field size")]
		[Description("Field size of the member. (Cnt)")]
		[DefaultValue("")]
		public int FieldSize
		{
			// Stored as an int under "Cnt"; no lower bound is checked before the write.
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<int>.TryToGet(_dataRow,"Cnt");}
			set 
			{
				_dataRow["Cnt"] = value;
				OnChanged();
			}
		}


		[Category("Member properties"), DisplayName("Comment")]
		[Description("Comment for member. (Cmt)")]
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


		[Category("Member properties"), DisplayName("Localized text")]
		[Description("Localized text for display. (Text)")]
		[DefaultValue("")]
		public string  LocalizedText
		{
			// Text and ParamNames are kept as separate strings; nothing here checks that the names
			// match placeholders in the text.
			get {return Helper.TryToGet(_dataRow,"Text");}
			set 
			{
				_dataRow["Text"] = value;
				OnChanged();
			}
		}


		[Category("Member properties"), DisplayName("Parameter names")]
		[Description("Names of text parameters separated by semicolon. (ParamNames)")]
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

		[Category("Member properties"), DisplayName("OPC kernel")]
		[Description("If enabled a OPC Kernel A&E item will be created. (OPCKernel)")]
		[DefaultValue("")]
		public bool OPCKernel
		{
			// The bool switches here follow the same read/write pattern as the other properties;
			// each write calls OnChanged separately, so setting three flags produces three change
			// calls.
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow,"OPCKernel");}
			set
			{
				_dataRow["OPCKernel"] = value;
				OnChanged();
			}
		}

		[Category("Member properties"), DisplayName("Logging")]
		[Description("If enabled a VD Logging A&E item will be created. (Logging)")]
		[DefaultValue("")]
		public bool Logging
		{
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow,"Logging");}
			set
			{
				_dataRow["Logging"] = value;
				OnChanged();
			}
		}
		
		[Category("Member properties"), DisplayName("PowerTags")]
		[Description("If enabled this member will be put into PowerTag library. (PowerTags)")]
		[DefaultValue("")]
		public bool PowerTags
		{
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow,"PowerTags");}
			set
			{
				_dataRow["PowerTags"] = value;
				OnChanged();
			}
		}

		
		[Category("Member properties"), DisplayName("ClientIntern")]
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
