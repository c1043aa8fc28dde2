using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb
{
	/// <summary>
	/// This class represents the object (ugly called `Tpdb~TpdbStructMembers~`) corresponding to the table `TpdbStructMembers`.
	/// </summary>
	public class TpdbStructMembers : BaseTable<TpdbStructMembersColumns>
	{
		#region Constructor

		/// <summary>
		/// Only holds rows; the links to its parents are declared on TpdbStructDefs and
		/// TpdbUnitClasses.
		/// </summary>
		public TpdbStructMembers(TableContainer tableContainer)
			: base(tableContainer)
		{

		}

		#endregion
	}
}
