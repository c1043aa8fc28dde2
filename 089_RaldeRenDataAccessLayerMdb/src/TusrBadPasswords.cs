using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb
{
	/// <summary>
	/// This class represents the object (ugly called `Tusr~TusrBadPasswords~`) corresponding to the table `TusrBadPasswords`.
	/// This class manages no relations to any dependent table.
	/// </summary>
	public class TusrBadPasswords : BaseTable<TusrBadPasswordsColumns>
	{
		#region Constructor

		/// <summary>
		/// Only holds rows and declares no relations, so it is never reached as a dependent of
		/// another table.
		/// </summary>
		public TusrBadPasswords(TableContainer tableContainer)
			: base(tableContainer)
		{

		}

		#endregion
	}
}
