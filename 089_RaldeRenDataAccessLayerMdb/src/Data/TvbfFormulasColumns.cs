/*
 * Lists the columns of a formula table as enum members whose attributes give each column's OleDb
 * type and text size, with ID as the auto-incrementing primary key.
 */
#pragma warning disable 1591

namespace RaldeRen.DataAccessLayerMdb.Data
{
	using System.Data.OleDb;
	
	
	public enum TvbfFormulasColumns
	{
		
		[RaldeRen.DataAccessLayerMdb.Data.AutoIncrement()]
		[RaldeRen.DataAccessLayerMdb.Data.PrimaryKey()]
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.Integer)]
		ID,
		
		/// <summary>
		/// Text sizes differ per column here: Name allows 80, ProgID 39 and Comment 255.
		/// </summary>
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.BSTR, Size=80)]
		Name,
		
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.BSTR, Size=39)]
		ProgID,
		
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.Integer)]
		Type,
		
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.Integer)]
		ScanTime,
		
		/// <summary>
		/// Enabled is this table's only Boolean column.
		/// </summary>
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.Boolean)]
		Enabled,
		
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
		Comment
	}
}
