/*
 * Lists four table columns where no member is tagged PrimaryKey, and UserGroupID and RightID are
 * tagged WhereClause instead.
 */
using System;
using System.Data.OleDb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
 	public enum TusrConnectionsColumns
	{
		[WhereClause, OleDbColumnType(Type=OleDbType.Integer)]
		UserGroupID,
		[WhereClause, OleDbColumnType(Type=OleDbType.Integer)]
		RightID,
		[OleDbColumnType(Type=OleDbType.Integer)]
		Checksum,
		[OleDbColumnType(Type=OleDbType.Boolean)]
		Deleted,
	}
}
