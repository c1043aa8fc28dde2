/*
 * Lists the columns of one OleDb table in declaration order, each tagged with its OleDbType, so ID
 * is 0 and PlugInSourceProjectID is 8.
 */
using System;
using System.Data.OleDb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
 	public enum TpdbMappingGroupsColumns
	{
		[AutoIncrement, PrimaryKey, OleDbColumnType(Type=OleDbType.Integer)]
		ID,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Name,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Comment,
		[OleDbColumnType(Type=OleDbType.Boolean)]
		Enabled,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		DeactivatedChannels,
		/// <summary>
		/// ColumnConfiguration is LongVarWChar and has no Size, unlike the 255-character BSTR
		/// columns around it.
		/// </summary>
		[OleDbColumnType(Type=OleDbType.LongVarWChar)]
		ColumnConfiguration,
		[OleDbColumnType(Type=OleDbType.Integer)]
		PlugInOptions,
		/// <summary>
		/// The last two members carry different ReleasedInVersion strings.
		/// </summary>
		[ReleasedInVersion("7.3.0.2"), OleDbColumnType(Type=OleDbType.Boolean)]
		VirtualAdaptor,
		[ReleasedInVersion("7.3.0.3"), OleDbColumnType(Type=OleDbType.Integer)]
		PlugInSourceProjectID,
	}
}
