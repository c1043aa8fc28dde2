/*
 * Describes the columns of one OleDb table as enum members. Each member carries an OleDbColumnType
 * attribute with its OleDbType and, for BSTR text, a Size. Values follow declaration order, so ID
 * is 0 and PlugInSourceProjectID is 23, and inserting or reordering a member shifts every later
 * value.
 */
using System;
using System.Data.OleDb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
 	public enum TpdbItemsColumns
	{
		/// <summary>
		/// ID is the only member tagged AutoIncrement and PrimaryKey, and its OleDbType.Integer is
		/// a 32-bit signed value.
		/// </summary>
		[AutoIncrement, PrimaryKey, OleDbColumnType(Type=OleDbType.Integer)]
		ID,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Name,
		[OleDbColumnType(Type=OleDbType.Integer)]
		DeviceID,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		ItemAccess,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=128)]
		AccessPath,
		[OleDbColumnType(Type=OleDbType.Integer)]
		DataType,
		[OleDbColumnType(Type=OleDbType.Integer)]
		AccessRights,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		DefaultVal,
		[OleDbColumnType(Type=OleDbType.Integer)]
		DefaultMode,
		/// <summary>
		/// MaxVal and MinVal are Double, while MaxValItem and MinValItem below hold the same kind
		/// of bound as 255-character BSTR text.
		/// </summary>
		[OleDbColumnType(Type=OleDbType.Double)]
		MaxVal,
		[OleDbColumnType(Type=OleDbType.Double)]
		MinVal,
		[OleDbColumnType(Type=OleDbType.Integer)]
		UnitClassIDDisplayDependent,
		[OleDbColumnType(Type=OleDbType.Integer)]
		UnitClassIDItemDependent,
		[OleDbColumnType(Type=OleDbType.Integer)]
		StructID,
		[OleDbColumnType(Type=OleDbType.Integer)]
		FieldSize,
		[OleDbColumnType(Type=OleDbType.Boolean)]
		WriteThru,
		[OleDbColumnType(Type=OleDbType.Boolean)]
		Enabled,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Comment,
		[OleDbColumnType(Type=OleDbType.Integer)]
		TextID,
		[OleDbColumnType(Type=OleDbType.Integer)]
		Options,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		MaxValItem,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		MinValItem,
		[OleDbColumnType(Type=OleDbType.Integer)]
		PlugInOptions,
		/// <summary>
		/// This is the only member here tagged ReleasedInVersion, and as the last member it takes
		/// the highest value, 23.
		/// </summary>
		[ReleasedInVersion("7.3.0.3"), OleDbColumnType(Type=OleDbType.Integer)]
		PlugInSourceProjectID,
	}
}
