/*
 * Wraps one DataRow of a logging category as an editable object whose attributes name, describe
 * and group each value. Every property reads its column through the shared helper, typed to the
 * property's type. Every setter writes the column straight into the row and then calls the
 * inherited OnChanged. EditDialogTypes names the single dialog type used to edit a category.
 */
namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	using System;
	using System.Data;
	using System.ComponentModel;
	using System.Windows.Forms;

	using Helper = MelveLor.PDB.Helper.DataRowObjectHelper<string>;

	/// <summary>
	/// DataRowObject for Category
	/// </summary>
	[Serializable]
	public class CategoryNode : MelveLor.Development.DataRowObjectBase 
	{
		public CategoryNode(IDataPage dataPage, DataRow dataRow)
			: base(dataPage, dataRow)
		{
		}

		/// <summary>
		/// Builds a new one-element array on each get, so a caller that alters the array leaves
		/// later calls untouched.
		/// </summary>
		public override Type[] EditDialogTypes
		{
			get
			{
				return new Type[]{typeof(EditDialogs.Logging.Category)};
			}
		}

		#region Public properties

		[Category("Category properties"),DisplayName("Enabled")]
		[Description("Event that fits this category is logged, if this  element is true.")]
		[DefaultValue("")]
		public bool ActiveAtRuntime 
		{
			// The Enabled flag is kept in the column "On" and is read through the bool form of the
			// helper rather than the string alias.
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<bool>.TryToGet(_dataRow,"On");}
			set
			{
				_dataRow["On"] = value;
				OnChanged();
			}
		}	

		[Category("Category properties"),DisplayName("Comment")]
		[Description("A comment of the category.")]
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

		[Category("Category properties"),DisplayName("Name")]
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
		[Description("Text displayed for category.")]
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
		[Description("The textparameters of the localized text displayed seperated by a semicolon.")]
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
		#endregion
	}
}
