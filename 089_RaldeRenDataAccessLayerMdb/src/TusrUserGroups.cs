using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb
{
	/// <summary>
	/// This class represents the object corresponding to the table `TusrUserGroups`.
	/// This class manages the relations to all dependent tables.
	/// </summary>
	public class TusrUserGroups : BaseTable<TusrUserGroupsColumns>
	{
		#region Constructor

		/// <summary>
		/// Registers the links to users, which refer to their group through ParentID, and to
		/// connections, which refer to a group through UserGroupID.
		/// </summary>
		public TusrUserGroups(TableContainer tableContainer)
			: base(tableContainer)
		{
			ForeignCollection.Add(ForeignTusrUsers);
			ForeignCollection.Add(ForeignTusrConnections);
		}

		#endregion
		#region Relationships

		private RelationshipTusrUserGroupsTusrUsers foreignTusrUsers;
		public RelationshipTusrUserGroupsTusrUsers ForeignTusrUsers
		{
			get { return foreignTusrUsers ?? (foreignTusrUsers = new RelationshipTusrUserGroupsTusrUsers()); }
		}

		/// <summary>
		/// This class represents the relation between `TusrUserGroups` and `TusrUsers` using the column `ParentID`.
		/// </summary>
		public class RelationshipTusrUserGroupsTusrUsers : BaseRowRelationShip <TusrUserGroupsColumns, TusrUsersColumns>
		{
			public override TusrUsersColumns ForeignColumn { get { return TusrUsersColumns.ParentID; } }
			public override TusrUserGroupsColumns PrimaryColumn { get { return TusrUserGroupsColumns.ID; } }
		}

		private RelationshipTusrUserGroupsTusrConnections foreignTusrConnections;
		public RelationshipTusrUserGroupsTusrConnections ForeignTusrConnections
		{
			get { return foreignTusrConnections ?? (foreignTusrConnections = new RelationshipTusrUserGroupsTusrConnections()); }
		}

		/// <summary>
		/// This class represents the relation between `TusrUserGroups` and `TusrConnections` using the column `UserGroupID`.
		/// </summary>
		public class RelationshipTusrUserGroupsTusrConnections : BaseRowRelationShip <TusrUserGroupsColumns, TusrConnectionsColumns>
		{
			public override TusrConnectionsColumns ForeignColumn { get { return TusrConnectionsColumns.UserGroupID; } }
			public override TusrUserGroupsColumns PrimaryColumn { get { return TusrUserGroupsColumns.ID; } }
		}

		#region BaseTable<TusrUserGroupsColumns> implementation
		/// <summary>
		/// The users and connections tables are resolved lazily through the container.
		/// </summary>
		internal override void InitializeChildRelationShips()
		{
			ForeignTusrUsers.GetTableFunc = () => { return TableContainer.Tables.GetTable<TusrUsers>();};
			ForeignTusrConnections.GetTableFunc = () => { return TableContainer.Tables.GetTable<TusrConnections>();};
		}

		#endregion
		#endregion
	}
}
