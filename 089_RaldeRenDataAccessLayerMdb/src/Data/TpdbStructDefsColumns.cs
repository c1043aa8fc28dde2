/*
 * Lists six table columns with their OleDbTypes, numbered by position from ID at 0 to
 * PlugInSourceProjectID at 5.
 */
using System;
using System.Data.OleDb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
 	public enum TpdbStructDefsColumns
	{
		[AutoIncrement, PrimaryKey, OleDbColumnType(Type=OleDbType.Integer)]
		ID,
		/// <summary>
		/// Name is limited to 128 characters, while Comment below allows 255.
		/// </summary>
		[OleDbColumnType(Type=OleDbType.BSTR, Size=128)]
		Name,
		[OleDbColumnType(Type=OleDbType.Boolean)]
		OrderByOffset,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Comment,
		[OleDbColumnType(Type=OleDbType.Integer)]
		PlugInOptions,
		[ReleasedInVersion("7.3.0.3"), OleDbColumnType(Type=OleDbType.Integer)]
		PlugInSourceProjectID,
	}
}
