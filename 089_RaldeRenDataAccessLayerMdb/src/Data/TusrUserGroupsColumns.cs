/*
 * Lists thirteen table columns with their OleDbTypes, numbered by position from ID at 0 to
 * PlugInSourceProjectID at 12.
 */
using System;
using System.Data.OleDb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
 	public enum TusrUserGroupsColumns
	{
		[AutoIncrement, PrimaryKey, OleDbColumnType(Type=OleDbType.Integer)]
		ID,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Name,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Comment,
		/// <summary>
		/// AutoLogOffTime, RenewPassword and InvalidateAfterFailedLogOns are Integers, while
		/// PermitDelete between them is a Boolean.
		/// </summary>
		[OleDbColumnType(Type=OleDbType.Integer)]
		AutoLogOffTime,
		[OleDbColumnType(Type=OleDbType.Boolean)]
		PermitDelete,
		[OleDbColumnType(Type=OleDbType.Integer)]
		RenewPassword,
		[OleDbColumnType(Type=OleDbType.Integer)]
		InvalidateAfterFailedLogOns,
		[OleDbColumnType(Type=OleDbType.Boolean)]
		Deleted,
		[OleDbColumnType(Type=OleDbType.Integer)]
		TextID,
		[OleDbColumnType(Type=OleDbType.Integer)]
		Checksum,
		/// <summary>
		/// Level is an Integer with value 10, placed after Checksum.
		/// </summary>
		[OleDbColumnType(Type=OleDbType.Integer)]
		Level,
		[OleDbColumnType(Type=OleDbType.Integer)]
		PlugInOptions,
		[ReleasedInVersion("7.3.0.3"), OleDbColumnType(Type=OleDbType.Integer)]
		PlugInSourceProjectID,
	}
}
