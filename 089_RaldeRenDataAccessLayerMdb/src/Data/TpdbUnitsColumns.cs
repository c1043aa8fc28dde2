/*
 * Lists twelve table columns with their OleDbTypes, numbered by position from ID at 0 to
 * PlugInSourceProjectID at 11.
 */
using System;
using System.Data.OleDb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
 	public enum TpdbUnitsColumns
	{
		[AutoIncrement, PrimaryKey, OleDbColumnType(Type=OleDbType.Integer)]
		ID,
		[OleDbColumnType(Type=OleDbType.Integer)]
		ParentID,
		[OleDbColumnType(Type=OleDbType.Integer)]
		SwitchID,
		[OleDbColumnType(Type=OleDbType.Integer)]
		PhysicalUnitDim,
		[OleDbColumnType(Type=OleDbType.Integer)]
		DecPointDisp,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=128)]
		PhysicalUnitText,
		/// <summary>
		/// x1, y1, x2 and y2 take values 6 to 9 and are 255-character BSTR text rather than
		/// numbers. Enum ToString returns these lowercase names exactly as written.
		/// </summary>
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		x1,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		y1,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		x2,
		[OleDbColumnType(Type=OleDbType.BSTR, Size=255)]
		y2,
		[OleDbColumnType(Type=OleDbType.Integer)]
		PlugInOptions,
		[ReleasedInVersion("7.3.0.3"), OleDbColumnType(Type=OleDbType.Integer)]
		PlugInSourceProjectID,
	}
}
