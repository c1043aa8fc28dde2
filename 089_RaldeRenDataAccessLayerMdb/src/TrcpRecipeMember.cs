using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb
{
	/// <summary>
	/// This class represents the object (ugly called `Trcp~TrcpRecipeMember~`) corresponding to the table `TrcpRecipeMember`.
	/// </summary>
	public class TrcpRecipeMember : BaseTable<TrcpRecipeMemberColumns>
	{
		#region Constructor

		/// <summary>
		/// Only holds rows; links to recipes are declared on TrcpRecipe.
		/// </summary>
		public TrcpRecipeMember(TableContainer tableContainer)
			: base(tableContainer)
		{

		}

		#endregion
	}
}
