using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb
{
	/// <summary>
	/// This class represents the object (ugly called `Tpdb~TpdbStructDefs~`) corresponding to the table `TpdbStructDefs`.
	/// This class manages the relations to all dependent tables.
	/// </summary>
	public class TpdbStructDefs : BaseTable<TpdbStructDefsColumns>
	{
		#region Constructor

		/// <summary>
		/// Registers each child relation in ForeignCollection so the base table can find rows in
		/// dependent tables that point at this row.
		/// </summary>
		public TpdbStructDefs(TableContainer tableContainer)
			: base(tableContainer)
		{
			ForeignCollection.Add(ForeignTpdbStructMembers);
			ForeignCollection.Add(ForeignTpdbStructMembersStructID);
			ForeignCollection.Add(ForeignTpdbItems);

		}

		#endregion
		#region Relationships

		/// <summary>
		/// Relation objects are created lazily on first access and then reused, so the constructor
		/// and InitializeChildRelationShips work on the same instance.
		/// </summary>
		private RelationshipTpdbStructDefsTpdbStructMembers foreignTpdbStructMembers;
		public RelationshipTpdbStructDefsTpdbStructMembers ForeignTpdbStructMembers 
		{ 
			get { return foreignTpdbStructMembers ?? (foreignTpdbStructMembers = new RelationshipTpdbStructDefsTpdbStructMembers()); } 
		}
		private RelationshipTpdbStructDefsTpdbStructMembersStructID foreignTpdbStructMembersStructID;
		public RelationshipTpdbStructDefsTpdbStructMembersStructID ForeignTpdbStructMembersStructID 
		{ 
			get { return foreignTpdbStructMembersStructID ?? (foreignTpdbStructMembersStructID = new RelationshipTpdbStructDefsTpdbStructMembersStructID()); } 
		}
		private RelationshipTpdbStructDefsTpdbItems foreignTpdbItems;
		public RelationshipTpdbStructDefsTpdbItems ForeignTpdbItems 
		{ 
			get { return foreignTpdbItems ?? (foreignTpdbItems = new RelationshipTpdbStructDefsTpdbItems()); } 
		}

		/// <summary>
		/// This class represents the relation between `TpdbStructDefs` and `TpdbStructMembers` using the column `ParentID`.
		/// </summary>
		public class RelationshipTpdbStructDefsTpdbStructMembers : BaseRowRelationShip <TpdbStructDefsColumns, TpdbStructMembersColumns>
		{
			/// <summary>
			/// Members are linked to their owning structure through ParentID; this is distinct from
			/// the StructID relation below.
			/// </summary>
			public override TpdbStructMembersColumns ForeignColumn { get { return TpdbStructMembersColumns.ParentID; } }
			public override TpdbStructDefsColumns PrimaryColumn { get { return TpdbStructDefsColumns.ID; } }
		}
		/// <summary>
		/// This class represents the relation between `TpdbStructDefs` and `TpdbStructMembers` using the column `StructID`.
		/// </summary>
		public class RelationshipTpdbStructDefsTpdbStructMembersStructID : BaseRowRelationShip <TpdbStructDefsColumns, TpdbStructMembersColumns>
		{
			/// <summary>
			/// A member whose own type is a structure refers to that structure through StructID, so
			/// one structure row can be both owner and type of members.
			/// </summary>
			public override TpdbStructMembersColumns ForeignColumn { get { return TpdbStructMembersColumns.StructID; } }
			public override TpdbStructDefsColumns PrimaryColumn { get { return TpdbStructDefsColumns.ID; } }
		}
		/// <summary>
		/// This class represents the relation between `TpdbStructDefs` and `TpdbItems` using the column `StructID`.
		/// </summary>
		public class RelationshipTpdbStructDefsTpdbItems : BaseRowRelationShip <TpdbStructDefsColumns, TpdbItemsColumns>
		{
			/// <summary>
			/// Items typed by a structure refer to it through StructID.
			/// </summary>
			public override TpdbItemsColumns ForeignColumn { get { return TpdbItemsColumns.StructID; } }
			public override TpdbStructDefsColumns PrimaryColumn { get { return TpdbStructDefsColumns.ID; } }
		}

		#region BaseTable<TpdbStructDefsColumns> implementation
		/// <summary>
		/// The target tables are resolved through delegates rather than at construction, because
		/// the other tables in the container may not exist yet when this table is built.
		/// </summary>
		internal override void InitializeChildRelationShips()
		{
			ForeignTpdbStructMembers.GetTableFunc = () => { return TableContainer.Tables.GetTable<TpdbStructMembers>();};
			ForeignTpdbStructMembersStructID.GetTableFunc = () => { return TableContainer.Tables.GetTable<TpdbStructMembers>();};
			ForeignTpdbItems.GetTableFunc = () => { return TableContainer.Tables.GetTable<TpdbItems>();};

		}

		#endregion
		#endregion


	}
}
