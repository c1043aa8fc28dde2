/*
 * Lists the columns of an alias table: an auto-incrementing Integer primary key ID, then two BSTR
 * text columns of size 255.
 */
#pragma warning disable 1591

namespace RaldeRen.DataAccessLayerMdb.Data
{
	using System.Data.OleDb;
	
	
	public enum TvbfAliasColumns
	{
		
		[RaldeRen.DataAccessLayerMdb.Data.AutoIncrement()]
		[RaldeRen.DataAccessLayerMdb.Data.PrimaryKey()]
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.Integer)]
		ID,
		
		/// <summary>
		/// ItemID is typed as text, not Integer.
		/// </summary>
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
		ItemID,
		
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
		VBAlias
	}
}
