/*
 * Lists eight table columns with their OleDbTypes, numbered by position from ID at 0 to
 * PlugInSourceProjectID at 7.
 */
using System;
using System.Data.OleDb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
 	public enum TpdbMappingOutsColumns
	{
		[AutoIncrement, PrimaryKey, OleDbColumnType(Type=OleDbType.Integer)]
		ID,
		[OleDbColumnType(Type=OleDbType.Integer)]
		ParentID,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		OutItem,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		DefaultItem,
		[OleDbColumnType(Type=OleDbType.Boolean)]
		Enabled,
		/// <summary>
		/// This is an Integer column, separate from the 255-character DefaultItem text just above
		/// it.
		/// </summary>
		[OleDbColumnType(Type=OleDbType.Integer)]
		DataTypeDefaultItem,
		[OleDbColumnType(Type=OleDbType.Integer)]
		PlugInOptions,
		[ReleasedInVersion("7.3.0.3"), OleDbColumnType(Type=OleDbType.Integer)]
		PlugInSourceProjectID,
	}
}
