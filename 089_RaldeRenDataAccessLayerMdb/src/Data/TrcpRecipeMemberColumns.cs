/*
 * Lists ten table columns with their OleDbTypes, numbered by position from ID at 0 to
 * PlugInSourceProjectID at 9. Only the first five members have no ReleasedInVersion tag.
 */
using System;
using System.Data.OleDb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
 	public enum TrcpRecipeMemberColumns
	{
		[AutoIncrement, PrimaryKey, OleDbColumnType(Type=OleDbType.Integer)]
		ID,
		[OleDbColumnType(Type=OleDbType.Integer)]
		ParentID,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		VarRecipe,
		[OleDbColumnType(Type=OleDbType.Integer)]
		ChildID,
		[OleDbColumnType(Type=OleDbType.Integer)]
		PlugInOptions,
		/// <summary>
		/// DefaultValue is LongVarWChar with no Size. It and the next three members share one
		/// ReleasedInVersion string.
		/// </summary>
		[ReleasedInVersion("7.3.0.0"), OleDbColumnType(Type=OleDbType.LongVarWChar)]
		DefaultValue,
		[ReleasedInVersion("7.3.0.0"), OleDbColumnType(Type=OleDbType.Integer)]
		TextID,
		[ReleasedInVersion("7.3.0.0"), OleDbColumnType(Type=OleDbType.Integer)]
		SortIndex,
		[ReleasedInVersion("7.3.0.0"), OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Comment,
		/// <summary>
		/// PlugInSourceProjectID carries a different ReleasedInVersion string from the four members
		/// above and takes value 9.
		/// </summary>
		[ReleasedInVersion("7.3.0.3"), OleDbColumnType(Type=OleDbType.Integer)]
		PlugInSourceProjectID,
	}
}
