using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb
{
	/// <summary>
	/// This class represents the object (ugly called `Tpsv~TpsvGroups~`) corresponding to the table `TpsvGroups`.
	/// This class manages the relations to all dependent tables.
	/// </summary>
	public class TpsvGroups : BaseTable<TpsvGroupsColumns>
	{
		#region Constructor

		/// <summary>
		/// Groups form a tree: a group can hold child groups as well as supervisions, both linked
		/// through ParentID.
		/// </summary>
		public TpsvGroups(TableContainer tableContainer)
			: base(tableContainer)
		{
			ForeignCollection.Add(ForeignTpsvGroups);
			ForeignCollection.Add(ForeignTpsvSupervisions);

		}

		#endregion
		#region Relationships

		/// <summary>
		/// Relation is created lazily on first access and cached for later calls.
		/// </summary>
		private RelationshipTpsvGroupsTpsvGroups foreignTpsvGroups;
		public RelationshipTpsvGroupsTpsvGroups ForeignTpsvGroups 
		{ 
			get { return foreignTpsvGroups ?? (foreignTpsvGroups = new RelationshipTpsvGroupsTpsvGroups()); } 
		}
		private RelationshipTpsvGroupsTpsvSupervisions foreignTpsvSupervisions;
		public RelationshipTpsvGroupsTpsvSupervisions ForeignTpsvSupervisions 
		{ 
			get { return foreignTpsvSupervisions ?? (foreignTpsvSupervisions = new RelationshipTpsvGroupsTpsvSupervisions()); } 
		}

		/// <summary>
		/// This class represents the relation between `TpsvGroups` and `TpsvGroups` using the column `ParentID`.
		/// </summary>
		public class RelationshipTpsvGroupsTpsvGroups : BaseRowRelationShip <TpsvGroupsColumns, TpsvGroupsColumns>
		{
			/// <summary>
			/// Self-referencing relation: a group's ParentID points to another group's ID, so
			/// dependent groups are nested subgroups.
			/// </summary>
			public override TpsvGroupsColumns ForeignColumn { get { return TpsvGroupsColumns.ParentID; } }
			public override TpsvGroupsColumns PrimaryColumn { get { return TpsvGroupsColumns.ID; } }
		}
		/// <summary>
		/// This class represents the relation between `TpsvGroups` and `TpsvSupervisions` using the column `ParentID`.
		/// </summary>
		public class RelationshipTpsvGroupsTpsvSupervisions : BaseRowRelationShip <TpsvGroupsColumns, TpsvSupervisionsColumns>
		{
			public override TpsvSupervisionsColumns ForeignColumn { get { return TpsvSupervisionsColumns.ParentID; } }
			public override TpsvGroupsColumns PrimaryColumn { get { return TpsvGroupsColumns.ID; } }
		}

		#region BaseTable<TpsvGroupsColumns> implementation
		internal override void InitializeChildRelationShips()
		{
			// This resolves to this same table type, as the relation is self-referencing.
			ForeignTpsvGroups.GetTableFunc = () => { return TableContainer.Tables.GetTable<TpsvGroups>();};
			ForeignTpsvSupervisions.GetTableFunc = () => { return TableContainer.Tables.GetTable<TpsvSupervisions>();};

		}

		#endregion
		#endregion


	}
}
