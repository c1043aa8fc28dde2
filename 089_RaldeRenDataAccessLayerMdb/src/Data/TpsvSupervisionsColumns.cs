/*
 * Lists eighteen table columns with their OleDbTypes, numbered by position from ID at 0 to
 * PlugInSourceProjectID at 17.
 */
using System;
using System.Data.OleDb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
 	public enum TpsvSupervisionsColumns
	{
		[AutoIncrement, PrimaryKey, OleDbColumnType(Type=OleDbType.Integer)]
		ID,
		[OleDbColumnType(Type=OleDbType.Integer)]
		ParentID,
		/// <summary>
		/// Name here allows only 50 characters, while the other text columns allow 255.
		/// </summary>
		[OleDbColumnType(Type=OleDbType.BSTR, Size=50)]
		Name,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		DefSupervise,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		VarSet,
		/// <summary>
		/// VarSetBitNo is an Integer paired with the VarSet text just above it.
		/// </summary>
		[OleDbColumnType(Type=OleDbType.Integer)]
		VarSetBitNo,
		/// <summary>
		/// Parameter1 through Parameter8 run consecutively, so ParameterN has the value N plus 5.
		/// For example, Parameter8 is 13. Adding a ninth parameter before Comment would shift
		/// Comment and every later member.
		/// </summary>
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Parameter1,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Parameter2,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Parameter3,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Parameter4,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Parameter5,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Parameter6,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Parameter7,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		Parameter8,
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
