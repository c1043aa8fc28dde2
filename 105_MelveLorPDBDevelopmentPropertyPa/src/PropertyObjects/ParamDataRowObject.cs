/*
 * Exposes one logging parameter row as typed, attributed properties. Each getter reads its column
 * through the helper typed as int, uint or string, and each setter writes the row and then calls
 * the inherited OnChanged. Some columns differ from the property names: Index is "Idx" and
 * LocalizedText is "LanguageText".
 */
namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	using System;
	using System.Data;
	using System.ComponentModel;
	using System.Windows.Forms;

	using Helper = MelveLor.PDB.Helper.DataRowObjectHelper<string>;

	/// <summary>
	/// DataRowObject for Param for Logging
	/// </summary>
	[Serializable]
	public class ParamDataRowObject : MelveLor.Development.DataRowObjectBase
	{
		public ParamDataRowObject(IDataPage dataPage, DataRow dataRow)
			: base(dataPage, dataRow)
		{
		}

		/// <summary>
		/// Returns a fresh one-element array on every get.
		/// </summary>
		public override Type[] EditDialogTypes
		{
			get
			{
				return new Type[]{typeof(EditDialogs.Logging.Param)};
			}
		}

		#region Public properties

		[Category("Parameter properties"),DisplayName("Type")]
		[Description("The type may be none, vareat or an userdefined database.")]
		[DefaultValue("")]
		public int Type 
		{
			// Type is a plain int code; nothing here limits it to a known set of values.
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<int>.TryToGet(_dataRow,"Type");}
			set
			{
				_dataRow["Type"] = value;
				OnChanged();
			}
		}	

		[Category("Parameter properties"),DisplayName("Index")]
		[Description("With which number the parameter is addressed.")]
		[DefaultValue("")]
		public uint Index 
		{
			// Read via the uint helper and stored as a boxed uint, so negative indices cannot be
			// set through this property.
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<uint>.TryToGet(_dataRow,"Idx");}
			set
			{
				_dataRow["Idx"] = value;
				OnChanged();
			}
		}		

		[Category("Parameter properties"),DisplayName("Source")]
		[Description("A eventually numbered user defined database (Language database).")]
		[DefaultValue("")]
		public string Source 
		{
			// The source is kept as free text; no lookup of the named database happens here.
			get {return Helper.TryToGet(_dataRow,"Source");}
			set
			{
				_dataRow["Source"] = value;
				OnChanged();
			}
		}		

		[Category("Parameter properties"),DisplayName("Identifier")]
		[Description("The identifier.")]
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


		[Category("Specific"),DisplayName("Localized text")]
		[Description("Text displayed for a localized text as parameter.")]
		[DefaultValue("")]
		public string LocalizedText
		{
			get {return Helper.TryToGet(_dataRow,"LanguageText");}
			set
			{
				_dataRow["LanguageText"] = value;
				OnChanged();
			}
		}

		[Category("Specific"),DisplayName("Parameter names")]
		[Description("The shortnames of the textparameters separated with a ;")]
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

		[Category("Specific"),DisplayName("Comment")]
		[Description("A comment about the parameter.")]
		[DefaultValue("")]
		public string Comment 
		{
			// Comment is in column "Comment", not the "Cmt" column used by the event and category
			// rows.
			get {return Helper.TryToGet(_dataRow,"Comment");}
			set
			{
				_dataRow["Comment"] = value;
				OnChanged();
			}
		}
		#endregion
	}
}
