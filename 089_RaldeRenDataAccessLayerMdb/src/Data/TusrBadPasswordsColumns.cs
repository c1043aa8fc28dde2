/*
 * Lists three table columns, where the 255-character Password is the member tagged PrimaryKey.
 */
using System;
using System.Data.OleDb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
 	public enum TusrBadPasswordsColumns
	{
		/// <summary>
		/// The key is text rather than an integer ID, and this member has no AutoIncrement tag.
		/// </summary>
		[PrimaryKey, OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Password,
		[OleDbColumnType(Type=OleDbType.Integer)]
		PlugInOptions,
		[ReleasedInVersion("7.3.0.3"), OleDbColumnType(Type=OleDbType.Integer)]
		PlugInSourceProjectID,
	}
}
