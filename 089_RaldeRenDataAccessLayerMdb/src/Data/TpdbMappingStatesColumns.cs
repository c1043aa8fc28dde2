/*
 * Lists seven table columns with their OleDbTypes, numbered by position, so Switch is 1 and
 * DeviceAddress is 6.
 */
using System;
using System.Data.OleDb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
 	public enum TpdbMappingStatesColumns
	{
		[AutoIncrement, PrimaryKey, OleDbColumnType(Type=OleDbType.Integer)]
		ID,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Switch,
		[OleDbColumnType(Type=OleDbType.Integer)]
		ParentID,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		DeactivatedChannels,
		[OleDbColumnType(Type=OleDbType.Integer)]
		PlugInOptions,
		[ReleasedInVersion("7.3.0.3"), OleDbColumnType(Type=OleDbType.Integer)]
		PlugInSourceProjectID,
		/// <summary>
		/// DeviceAddress comes after the version-tagged member and is an untagged Integer with
		/// value 6.
		/// </summary>
		[OleDbColumnType(Type=OleDbType.Integer)]
		DeviceAddress,
	}
}
