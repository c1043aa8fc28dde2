using System;
using RaldeRen.DataAccessLayerMdb.Data;
using RaldeRen.DataAccessLayerMdb.Extentions;

namespace RaldeRen.DataAccessLayerMdb
{
	/// <summary>
	/// This class represents the object (ugly called `Tusr~TusrRights~`) corresponding to the table `TusrRights`.
	/// This class manages the relations to all dependent tables.
	/// </summary>
	public class TusrRights : BaseTable<TusrRightsColumns>
	{
		#region Constructor

		/// <summary>
		/// Registers the link to connections, which refer to a right through RightID.
		/// </summary>
		public TusrRights(TableContainer tableContainer)
			: base(tableContainer)
		{
			ForeignCollection.Add(ForeignTusrConnections);

			// Stamps a checksum over ID and Name whenever values are accepted, so renaming a right
			// changes its checksum.
			OnRealValuesAccepted = (row) => {
					var checkSum = (row[TusrRightsColumns.ID].ToString() + row[TusrRightsColumns.Name]?.ToString()).CryptString();
					// Writes only when the stored value is missing or differs, which avoids
					// rewriting an unchanged row.
					if(row[TusrRightsColumns.Checksum] == null || !row[TusrRightsColumns.Checksum].ToString().Equals(checkSum.ToString()))
					{
						row[TusrRightsColumns.Checksum] = checkSum;
					}
			};

		}

		#endregion
		#region Relationships

		private RelationshipTusrRightsTusrConnections foreignTusrConnections;
		public RelationshipTusrRightsTusrConnections ForeignTusrConnections 
		{ 
			get { return foreignTusrConnections ?? (foreignTusrConnections = new RelationshipTusrRightsTusrConnections()); } 
		}

		/// <summary>
		/// This class represents the relation between `TusrRights` and `TusrConnections` using the column `RightID`.
		/// </summary>
		public class RelationshipTusrRightsTusrConnections : BaseRowRelationShip <TusrRightsColumns, TusrConnectionsColumns>
		{
			public override TusrConnectionsColumns ForeignColumn { get { return TusrConnectionsColumns.RightID; } }
			public override TusrRightsColumns PrimaryColumn { get { return TusrRightsColumns.ID; } }
		}

		#region BaseTable<TusrRightsColumns> implementation
		/// <summary>
		/// The connections table is resolved lazily through the container.
		/// </summary>
		internal override void InitializeChildRelationShips()
		{
			ForeignTusrConnections.GetTableFunc = () => { return TableContainer.Tables.GetTable<TusrConnections>();};

		}

		#endregion
		#endregion


	}
}
