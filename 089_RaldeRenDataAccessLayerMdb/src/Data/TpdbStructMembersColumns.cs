/*
 * Lists nineteen table columns with their OleDbTypes, numbered by position from ID at 0 to
 * PlugInSourceProjectID at 18. Apart from ParentID and OrderNum, most members repeat column names
 * from the items column enum, though their positions differ, so their integer values do not line
 * up between the two enums. For example, DataType is 4 here but 5 there.
 */
using System;
using System.Data.OleDb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
 	public enum TpdbStructMembersColumns
	{
		[AutoIncrement, PrimaryKey, OleDbColumnType(Type=OleDbType.Integer)]
		ID,
		[OleDbColumnType(Type=OleDbType.Integer)]
		ParentID,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=128)]
		Name,
		/// <summary>
		/// OrderNum is Single, a 32-bit float, so it can hold fractional positions such as 1.5
		/// between two whole numbers.
		/// </summary>
		[OleDbColumnType(Type=OleDbType.Single)]
		OrderNum,
		[OleDbColumnType(Type=OleDbType.Integer)]
		DataType,
		/// <summary>
		/// DefaultVal is BSTR text even though MaxVal and MinVal below are Double.
		/// </summary>
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		DefaultVal,
		[OleDbColumnType(Type=OleDbType.Double)]
		MaxVal,
		[OleDbColumnType(Type=OleDbType.Double)]
		MinVal,
		[OleDbColumnType(Type=OleDbType.Integer)]
		UnitClassIDDisplayDependent,
		[OleDbColumnType(Type=OleDbType.Integer)]
		UnitClassIDItemDependent,
		[OleDbColumnType(Type=OleDbType.Integer)]
		StructID,
		[OleDbColumnType(Type=OleDbType.Integer)]
		FieldSize,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Comment,
		[OleDbColumnType(Type=OleDbType.Integer)]
		TextID,
		[OleDbColumnType(Type=OleDbType.Integer)]
		Options,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		MaxValItem,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		MinValItem,
		[OleDbColumnType(Type=OleDbType.Integer)]
		PlugInOptions,
		[ReleasedInVersion("7.3.0.3"), OleDbColumnType(Type=OleDbType.Integer)]
		PlugInSourceProjectID,
	}
}
