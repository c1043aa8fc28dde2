/*
 * Keeps each connection row's Checksum in step with its UserGroupID and RightID, recomputing it in
 * the OnRealValuesAccepted callback and writing it only when the stored value differs.
 */
using System;
using RaldeRen.DataAccessLayerMdb.Data;
using RaldeRen.DataAccessLayerMdb.Extentions;

namespace RaldeRen.DataAccessLayerMdb
{
	/// <summary>
	/// This class represents the object (ugly called `Tusr~TusrConnections~`) corresponding to the table `TusrConnections`.
	/// </summary>
	public class TusrConnections : BaseTable<TusrConnectionsColumns>
	{
		#region Constructor

		public TusrConnections(TableContainer tableContainer)
			: base(tableContainer)
		{
			OnRealValuesAccepted = (row) => {
					// UserGroupID 3 and RightID 7 give the input "37"; a null RightID adds
					// nothing.
					var checksum = (row[TusrConnectionsColumns.UserGroupID].ToString() + row[TusrConnectionsColumns.RightID]?.ToString()).CryptString();
					if(row[TusrConnectionsColumns.Checksum] == null || !row[TusrConnectionsColumns.Checksum].ToString().Equals(checksum.ToString()))
					{
						row[TusrConnectionsColumns.Checksum] = checksum;
					}
			};

		}

		#endregion
	}
}
