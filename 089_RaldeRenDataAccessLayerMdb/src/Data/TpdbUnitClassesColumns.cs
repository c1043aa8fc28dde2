/*
 * Lists seven table columns with their OleDbTypes, numbered by position from ID at 0 to
 * PlugInSourceProjectID at 6.
 */
using System;
using System.Data.OleDb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
 	public enum TpdbUnitClassesColumns
	{
		[AutoIncrement, PrimaryKey, OleDbColumnType(Type=OleDbType.Integer)]
		ID,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=128)]
		Name,
		/// <summary>
		/// SwitchType is an Integer, while Switch just below is 128-character text.
		/// </summary>
		[OleDbColumnType(Type=OleDbType.Integer)]
		SwitchType,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=128)]
		Switch,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Comment,
		[OleDbColumnType(Type=OleDbType.Integer)]
		PlugInOptions,
		[ReleasedInVersion("7.3.0.3"), OleDbColumnType(Type=OleDbType.Integer)]
		PlugInSourceProjectID,
	}
}
