namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	using System;
	using System.Data;
	using System.ComponentModel;
	using System.Windows.Forms;

	using Helper = MelveLor.PDB.Helper.DataRowObjectHelper<string>;

	/// <summary>
	/// Represents a text object in the text group or a text object that is being
	/// added to the PDB.
	/// </summary>
	public class TextGroupNode : MelveLor.Development.DataRowObjectBase
	{
		/// <summary>
		/// Wraps a text group row; only the name is editable here.
		/// </summary>
		public TextGroupNode(IDataPage dataPage, DataRow dataRow)
			: base(dataPage, dataRow)
		{
		}


		public override Type[] EditDialogTypes
		{
			get
			{
				return new Type[]{typeof(EditDialogs.Language.Group)};
			}
		}

		#region Public properties

		[Category("Text group properties"),DisplayName("Name")]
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

		#endregion
	}
}
