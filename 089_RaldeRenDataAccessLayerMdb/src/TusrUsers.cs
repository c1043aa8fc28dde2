using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb
{
	/// <summary>
	/// This class represents the object corresponding to the table `TusrUsers`.
	/// This class manages no relations to any dependent table.
	/// </summary>
	public class TusrUsers : BaseTable<TusrUsersColumns>
	{
		#region Constructor

		public TusrUsers(TableContainer tableContainer)
			: base(tableContainer)
		{

		}

		#endregion
	}
}
