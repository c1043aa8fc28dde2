using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb
{
	/// <summary>
	/// This class represents the object (ugly called `Tusr~TusrGroupConnections~`) corresponding to the table `TusrGroupConnections`.
	/// This class manages no relations to any dependent table.
	/// </summary>
	public class TusrGroupConnections : BaseTable<TusrGroupConnectionsColumns>
	{
		#region Constructor

		/// <summary>
		/// Only holds rows and declares no relations.
		/// </summary>
		public TusrGroupConnections(TableContainer tableContainer)
			: base(tableContainer)
		{

		}

		#endregion
	}
}
