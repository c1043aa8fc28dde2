using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb
{
	/// <summary>
	/// This class represents the object (ugly called `Tpsv~TpsvSupervisions~`) corresponding to the table `TpsvSupervisions`.
	/// </summary>
	public class TpsvSupervisions : BaseTable<TpsvSupervisionsColumns>
	{
		#region Constructor

		/// <summary>
		/// Only holds rows; the link to the owning group is declared on TpsvGroups.
		/// </summary>
		public TpsvSupervisions(TableContainer tableContainer)
			: base(tableContainer)
		{

		}

		#endregion
	}
}
