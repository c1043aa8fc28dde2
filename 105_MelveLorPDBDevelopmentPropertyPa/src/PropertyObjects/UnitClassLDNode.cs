/*
 * Wraps a unit-class row for the language side, exposing a comment, a name and a default language.
 * Each is read and written through a typed helper, with OnChanged called after each write.
 * EditDialogTypes names the unit-class-language dialog.
 */
namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	using System;
	using System.Data;
	using System.ComponentModel;
	using System.Windows.Forms;

	using Helper = MelveLor.PDB.Helper.DataRowObjectHelper<string>;

	[Serializable]
	public class UnitClassLDNode : MelveLor.Development.DataRowObjectBase 
	{
		public UnitClassLDNode(IDataPage dataPage, DataRow dataRow)
			: base(dataPage, dataRow)
		{
		}

		#region Public properties

		[Category("Unit Class properties"),DisplayName("Comment")]
		[Description("Comment.")]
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

		[Category("Unit class properties"),DisplayName("Name")]
		[Description("Identifier in PDB. Can be changed by dialog.")]
		[ReadOnly(false)]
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

		[Category("Specific"), DisplayName("Default language")]
		[Description("Assigned Language.")]
		[DefaultValue("")]
		public int DefaultLanguage
		{
			// The default language is an int kept in the "Switch" column; the process-side
			// unit-class type stores a string in a column of the same name.
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<int>.TryToGet(_dataRow,"Switch");}
			set
			{
				_dataRow["Switch"] = value;
				OnChanged();
			}
		}

		public override Type[] EditDialogTypes
		{
			get
			{
				return new Type[]{typeof(EditDialogs.DataAccess.UnitClassLanguage)};
			}
		}
		#endregion
	}
}
