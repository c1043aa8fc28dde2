/*
 * Lists seven table columns in declaration order, so StateID is 1, OutID is 2 and ActiveState is
 * 6.
 */
using System;
using System.Data.OleDb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
 	public enum TpdbMultiplexItemsColumns
	{
		[AutoIncrement, PrimaryKey, OleDbColumnType(Type=OleDbType.Integer)]
		ID,
		[OleDbColumnType(Type=OleDbType.Integer)]
		StateID,
		[OleDbColumnType(Type=OleDbType.Integer)]
		OutID,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Item,
		[OleDbColumnType(Type=OleDbType.Integer)]
		PlugInOptions,
		[ReleasedInVersion("7.3.0.3"), OleDbColumnType(Type=OleDbType.Integer)]
		PlugInSourceProjectID,
		/// <summary>
		/// ActiveState comes after the version-tagged member and is an untagged Integer with value
		/// 6.
		/// </summary>
		[OleDbColumnType(Type=OleDbType.Integer)]
		ActiveState,
	}
}
