using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb
{
	/// <summary>
	/// This class represents the object corresponding to the table `TusrUserGroups`.
	/// This class manages no relations to any dependent table.
	/// </summary>
	public class TusrUserGroups : BaseTable<TusrUserGroupsColumns>
	{
		#region Constructor

		public TusrUserGroups(TableContainer tableContainer)
			: base(tableContainer)
		{

		}

		#endregion
	}
}
