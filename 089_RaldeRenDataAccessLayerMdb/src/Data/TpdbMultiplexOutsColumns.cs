/*
 * Lists six table columns with their OleDbTypes, numbered by position from ID at 0 to
 * PlugInSourceProjectID at 5.
 */
using System;
using System.Data.OleDb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
 	public enum TpdbMultiplexOutsColumns
	{
		[AutoIncrement, PrimaryKey, OleDbColumnType(Type=OleDbType.Integer)]
		ID,
		[OleDbColumnType(Type=OleDbType.Integer)]
		ParentID,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Item,
		/// <summary>
		/// Integer column placed next to the 255-character Item text, with value 3.
		/// </summary>
		[OleDbColumnType(Type=OleDbType.Integer)]
		DataTypeDefaultItem,
		[OleDbColumnType(Type=OleDbType.Integer)]
		PlugInOptions,
		[ReleasedInVersion("7.3.0.3"), OleDbColumnType(Type=OleDbType.Integer)]
		PlugInSourceProjectID,
	}
}
