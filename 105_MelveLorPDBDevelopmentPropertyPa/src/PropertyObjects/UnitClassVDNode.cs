/*
 * Wraps a unit-class row for the process side, with a comment, a name and a switch variable. Each
 * is read through the string helper and written back before OnChanged is called. EditDialogTypes
 * names the unit-class-process dialog.
 */
namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	using System;
	using System.Data;
	using System.ComponentModel;
	using System.Windows.Forms;

	using Helper = MelveLor.PDB.Helper.DataRowObjectHelper<string>;

	[Serializable]
	public class UnitClassVDNode : MelveLor.Development.DataRowObjectBase  
	{
		public UnitClassVDNode(IDataPage dataPage, DataRow dataRow)
			: base(dataPage, dataRow)
		{
		}
		
		#region Public properties

		[Category("Unit class properties"), DisplayName("Comment")]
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

		[Category("Unit class properties"), DisplayName("Name")]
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

		[Category("Specific"), DisplayName("Switch variable")]
		[Description("Device variable (value+status).")]
		[DefaultValue("")]
		public string SwitchVariable
		{
			get 
			{
				// Here "Switch" holds the name of a variable as a string, while the language-side
				// class reads the same column name as an int.
				return Helper.TryToGet(_dataRow,"Switch");
			}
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
				// Builds a fresh one-element array on each get.
				return new Type[]{typeof(EditDialogs.DataAccess.UnitClassProcess)};
			}
		}
		#endregion
	}
}
