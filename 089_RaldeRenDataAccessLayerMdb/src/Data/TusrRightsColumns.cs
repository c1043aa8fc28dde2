/*
 * Lists eight table columns with their OleDbTypes, numbered by position from ID at 0 to
 * PlugInSourceProjectID at 7.
 */
using System;
using System.Data.OleDb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
 	public enum TusrRightsColumns
	{
		[AutoIncrement, PrimaryKey, OleDbColumnType(Type=OleDbType.Integer)]
		ID,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Name,
		[OleDbColumnType(Type=OleDbType.Integer)]
		TextID,
		/// <summary>
		/// Checksum and Deleted appear here and in the other enums in this namespace whose names
		/// begin with Tusr.
		/// </summary>
		[OleDbColumnType(Type=OleDbType.Integer)]
		Checksum,
		[OleDbColumnType(Type=OleDbType.Boolean)]
		Deleted,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Comment,
		[OleDbColumnType(Type=OleDbType.Integer)]
		PlugInOptions,
		[ReleasedInVersion("7.3.0.3"), OleDbColumnType(Type=OleDbType.Integer)]
		PlugInSourceProjectID,
	}
}
