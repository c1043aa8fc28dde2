using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb
{
	/// <summary>
	/// This class represents the object (ugly called `Tpdb~TpdbUnits~`) corresponding to the table `TpdbUnits`.
	/// </summary>
	public class TpdbUnits : BaseTable<TpdbUnitsColumns>
	{
		#region Constructor

		/// <summary>
		/// Only holds rows; the link to the owning unit class is declared on TpdbUnitClasses.
		/// </summary>
		public TpdbUnits(TableContainer tableContainer)
			: base(tableContainer)
		{

		}

		#endregion
	}
}
