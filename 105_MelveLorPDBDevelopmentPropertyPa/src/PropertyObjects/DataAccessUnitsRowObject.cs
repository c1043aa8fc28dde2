/*
 * Holds the properties shared by the two unit row kinds. Each column is read through a typed
 * helper and written back before the inherited OnChanged is called. The class is abstract and does
 * not override EditDialogTypes, so each subclass supplies its own dialog list. The four x and y
 * values are stored as strings, not numbers.
 */
namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
	using System;
	using System.Data;
	using System.ComponentModel;
	using System.Windows.Forms;

	using Helper = MelveLor.PDB.Helper.DataRowObjectHelper<string>;

	
	public abstract class DataAccessUnitsRowObject : MelveLor.Development.DataRowObjectBase
	{

		/// <summary>
		/// The constructor is public, but the class is abstract, so only subclasses can call it.
		/// </summary>
		public DataAccessUnitsRowObject(IDataPage dataPage, DataRow dataRow)
		
			: base(dataPage, dataRow)
		{
		}
		

		#region Public properties

		[Category("Specific"),DisplayName("Switch ID")]
		[Description("In which case is the item displayed in a certain unit.")]
		[DefaultValue("-1")]
		public int SwitchID
		{
			// SwitchID and DecPointDisp use the int helper and store ints.
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<int>.TryToGet(_dataRow,"SwitchID");}
			set 
			{
				_dataRow["SwitchID"] = value;
				OnChanged();
			}
		}

		[Category("Specific"),DisplayName("Decimal Position")]
		[Description("How many decimals after comma see description on 'name' in DataAccess.chm file.")]
		[DefaultValue("")]
		public int DecPointDisp
		{
			get {return MelveLor.PDB.Helper.DataRowObjectHelper<int>.TryToGet(_dataRow,"DecPointDisp");}
			set 
			{
				_dataRow["DecPointDisp"] = value;
				OnChanged();
			}
		}

		[Category("Specific"),DisplayName("Physical unit")]
		[Description("Physical unit in which item is coded.")]
		[DefaultValue("")]
		public string PhysicalUnitText
		{
			// The physical unit is free text kept in "PhysicalUnitText".
			get {return Helper.TryToGet(_dataRow,"PhysicalUnitText");}
			set 
			{
				_dataRow["PhysicalUnitText"] = value;
				OnChanged();
			}
		}

		[Category("Specific"),DisplayName("x1")]
		[Description("How many decimals after comma see description on 'name' in DataAccess.chm file.")]
		[DefaultValue("")]
		public string x1
		{
			// x1, y1, x2 and y2 each read and write a column of the same name; the values are
			// text, so nothing here parses or checks them as numbers.
			get {return Helper.TryToGet(_dataRow,"x1");}
			set
			{
				_dataRow["x1"] = value;
				OnChanged();
			}
		}

		[Category("Specific"),DisplayName("y1")]
		[Description("How many decimals after comma see description on 'name' in DataAccess.chm file.")]
		[DefaultValue("")]
		public string y1
		{
			get {return Helper.TryToGet(_dataRow,"y1");}
			set
			{
				_dataRow["y1"] = value;
				OnChanged();
			}
		}

		[Category("Specific"),DisplayName("x2")]
		[Description("How many decimals after comma see description on 'name' in DataAccess.chm file.")]
		[DefaultValue("")]
		public string x2
		{
			get {return Helper.TryToGet(_dataRow,"x2");}
			set
			{
				_dataRow["x2"] = value;
				OnChanged();
			}
		}

		[Category("Specific"),DisplayName("y2")]
		[Description("How many decimals after comma see description on 'name' in DataAccess.chm file.")]
		[DefaultValue("")]
		public string y2
		{
			get {return Helper.TryToGet(_dataRow,"y2");}
			set
			{
				_dataRow["y2"] = value;
				OnChanged();
			}
		}

		#endregion
	}
}
