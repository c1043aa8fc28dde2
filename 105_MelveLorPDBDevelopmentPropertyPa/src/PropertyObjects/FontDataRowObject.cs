namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	using System;
	using System.Data;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;
	using Convert = System.Convert;

	using Helper = MelveLor.PDB.Helper.DataRowObjectHelper<string>;

	/// <summary>
	/// Represents a <see cref="System.Windows.Forms.FontDialog"/> object
	/// </summary>
	public class FontDataRowObject : MelveLor.Development.DataRowObjectBase 
	{
		public FontDataRowObject(IDataPage dataPage, DataRow dataRow)
			: base(dataPage, dataRow)
		{
		}
		
		public override Type[] EditDialogTypes
		{
			get
			{
				// Returns a new one-element array naming the font dialog on each get.
				return new Type[]{typeof(EditDialogs.Language.Font)};
			}
		}

		#region Public properties

		[Category("Font properties"),DisplayName("Name")]
		[Description("Font name.")]
		[ReadOnly(false)]
		[DefaultValue("")]
		public string FontName
		{
			get {return Helper.TryToGet(_dataRow,"FontName");}
			set 
			{
				_dataRow["FontName"] = value;
				OnChanged();
			}
		}

		[Category("Font properties"),DisplayName("Size")]
		[Description("Font size in points.")]
		[DefaultValue("")]
		public double Size
		{
			get {return Convert.ToDouble(_dataRow["Size"]);}
			set 
			{
				_dataRow["Size"] = value;
				OnChanged();
			}
		}

		[Category("Font properties"),DisplayName("Italic")]
		[Description("If true, the font is italic.")]
		[DefaultValue(false)]
		public bool Italic
		{
			// A direct unboxing cast: the column must hold a boxed bool, and DBNull or any other
			// type throws InvalidCastException.
			get {return (bool)_dataRow["Italic"];}
			set 
			{
				_dataRow["Italic"] = value;
				OnChanged();
			}
		}

		[Category("Font properties"),DisplayName("Underline")]
		[Description("If true, the font is underlined.")]
		[DefaultValue(false)]
		public bool Underline
		{
			get {return (bool)_dataRow["Underline"];}
			set 
			{
				_dataRow["Underline"] = value;
				OnChanged();
			}
		}

		[Category("Font properties"),DisplayName("Strikethrough")]
		[Description("If true, the font is striked-through.")]
		[DefaultValue(false)]
		public bool Strikethrough
		{
			get {return (bool)_dataRow["Strikethrough"];}
			set 
			{
				_dataRow["Strikethrough"] = value;
				OnChanged();
			}
		}

		[Category("Font properties"),DisplayName("Bold")]
		[Description("If true, the font is heavier than normal.")]
		[DefaultValue(false)]
		public bool Bold
		{
			get {return (bool)_dataRow["Bold"];}
			set 
			{
				_dataRow["Bold"] = value;
				OnChanged();
			}
		}

		[Category("Font properties"),DisplayName("Identifier")]
		[Description("Identifier in PDB. Can be changed by dialog.")]
		[ReadOnly(false)]
		[DefaultValue("")]
		public string Name
		{
			// Written without checking; an empty or duplicate identifier is stored as given.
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
