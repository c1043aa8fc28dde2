/*
 * Lists six table columns with their OleDbTypes, numbered by position from ID at 0 to Index at 5.
 */
using System;
using System.Data.OleDb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
 	public enum TpdbMultiplexStatesColumns
	{
		[AutoIncrement, PrimaryKey, OleDbColumnType(Type=OleDbType.Integer)]
		ID,
		[OleDbColumnType(Type=OleDbType.Integer)]
		ParentID,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Value,
		[OleDbColumnType(Type=OleDbType.Integer)]
		PlugInOptions,
		[ReleasedInVersion("7.3.0.3"), OleDbColumnType(Type=OleDbType.Integer)]
		PlugInSourceProjectID,
		/// <summary>
		/// Index comes after the version-tagged member and takes value 5.
		/// </summary>
		[OleDbColumnType(Type=OleDbType.Integer)]
		Index,
	}
}
