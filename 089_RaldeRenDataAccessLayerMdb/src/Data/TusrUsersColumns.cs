#pragma warning disable 1591

namespace RaldeRen.DataAccessLayerMdb.Data
{
	using System.Data.OleDb;
	
	
	public enum TusrUsersColumns
	{
		
		/// <summary>
		/// Member values come from declaration order, so ID is 0 and PlugInSourceProjectID is 13;
		/// inserting or reordering members shifts every later value.
		/// </summary>
		[RaldeRen.DataAccessLayerMdb.Data.AutoIncrement()]
		[RaldeRen.DataAccessLayerMdb.Data.PrimaryKey()]
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.Integer)]
		ID,
		
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.Integer)]
		ParentID,
		
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
		FullName,
		
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
		Name,
		
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.BSTR, Size=20)]
		Password,
		
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.Integer)]
		FailedLogOns,
		
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.Integer)]
		UserState,
		
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.Date)]
		FirstLogOn,
		
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
		Comment,
		
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.Boolean)]
		Deleted,
		
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.BSTR, Size=255)]
		Code,
		
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.Integer)]
		Checksum,
		
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.Integer)]
		PlugInOptions,

		/// <summary>
		/// Only this member carries a ReleasedInVersion attribute, alongside its Integer type.
		/// </summary>
		[RaldeRen.DataAccessLayerMdb.Data.OleDbColumnType(Type=System.Data.OleDb.OleDbType.Integer)]
		[RaldeRen.DataAccessLayerMdb.Data.ReleasedInVersion("7.3.0.3")]
		PlugInSourceProjectID
	}
}
