/*
 * Lists the columns of a parameter table, with Integer AliasID and ParentID and two Boolean flags,
 * In and Out.
 */
#pragma warning disable 1591

namespace RaldeRen.DataAccessLayerMdb.Data
{
	using System.Data.OleDb;
	
	
	public enum TvbfParamsColumns
	{
		
		/// <summary>
		/// AliasID is the primary key but, unlike the ID columns of the other tables here, carries
		/// no AutoIncrement attribute.
		/// </summary>
		[RaldeRen.DataAccessLayerMdb.Data.PrimaryKey()]
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.Integer)]
		AliasID,
		
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.Integer)]
		ParentID,
		
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.Boolean)]
		In,
		
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.Boolean)]
		Out
	}
}
