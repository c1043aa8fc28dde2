/*
 * Lists seven table columns with their OleDbTypes, numbered by position from ID at 0 to
 * PlugInSourceProjectID at 6.
 */
using System;
using System.Data.OleDb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
 	public enum TpdbMultiplexColumns
	{
		[AutoIncrement, PrimaryKey, OleDbColumnType(Type=OleDbType.Integer)]
		ID,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Name,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Comment,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Switch,
		/// <summary>
		/// Like Name, Comment and Switch, DefaultValue is stored as 255-character BSTR text.
		/// </summary>
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		DefaultValue,
		[OleDbColumnType(Type=OleDbType.Integer)]
		PlugInOptions,
		[ReleasedInVersion("7.3.0.3"), OleDbColumnType(Type=OleDbType.Integer)]
		PlugInSourceProjectID,
	}
}
