/*
 * Lists ten table columns with their OleDbTypes, numbered by position from ID at 0 to
 * PlugInSourceProjectID at 9.
 */
using System;
using System.Data.OleDb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
 	public enum TpsvGroupsColumns
	{
		[AutoIncrement, PrimaryKey, OleDbColumnType(Type=OleDbType.Integer)]
		ID,
		[OleDbColumnType(Type=OleDbType.Integer)]
		ParentID,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Name,
		/// <summary>
		/// This member is named Type, separate from the Type property set inside its own attribute.
		/// </summary>
		[OleDbColumnType(Type=OleDbType.Integer)]
		Type,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		VarDisabled,
		/// <summary>
		/// VarDisabledBitNo is an Integer paired with the VarDisabled text column above it.
		/// </summary>
		[OleDbColumnType(Type=OleDbType.Integer)]
		VarDisabledBitNo,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Comment,
		[OleDbColumnType(Type=OleDbType.Boolean)]
		Enabled,
		[OleDbColumnType(Type=OleDbType.Integer)]
		PlugInOptions,
		[ReleasedInVersion("7.3.0.3"), OleDbColumnType(Type=OleDbType.Integer)]
		PlugInSourceProjectID,
	}
}
