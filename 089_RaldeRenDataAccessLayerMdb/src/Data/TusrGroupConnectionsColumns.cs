/*
 * Lists five table columns, where UserID is tagged PrimaryKey without AutoIncrement and Machine
 * allows 50 characters.
 */
using System;
using System.Data.OleDb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
 	public enum TusrGroupConnectionsColumns
	{
		/// <summary>
		/// Only UserID is tagged PrimaryKey, so UserGroupID is an untagged Integer.
		/// </summary>
		[PrimaryKey, OleDbColumnType(Type=OleDbType.Integer)]
		UserID,
		[OleDbColumnType(Type=OleDbType.Integer)]
		UserGroupID,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=50)]
		Machine,
		[OleDbColumnType(Type=OleDbType.Integer)]
		Checksum,
		[OleDbColumnType(Type=OleDbType.Boolean)]
		Deleted,
	}
}
