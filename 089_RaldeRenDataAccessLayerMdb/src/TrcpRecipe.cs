using System;
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb
{
	/// <summary>
	/// This class represents the object (ugly called `Trcp~TrcpRecipe~`) corresponding to the table `TrcpRecipe`.
	/// This class manages the relations to all dependent tables.
	/// </summary>
	public class TrcpRecipe : BaseTable<TrcpRecipeColumns>
	{
		#region Constructor

		/// <summary>
		/// A recipe is referenced by members both as owner (ParentID) and as child (ChildID), and
		/// also by index group rows.
		/// </summary>
		public TrcpRecipe(TableContainer tableContainer)
			: base(tableContainer)
		{
			ForeignCollection.Add(ForeignTrcpRecipeMember);
			ForeignCollection.Add(ForeignTrcpRecipeMemberChildID);
			ForeignCollection.Add(ForeignTidxGroups);

		}

		#endregion
		#region Relationships

		/// <summary>
		/// Relation is created lazily on first access and cached for later calls.
		/// </summary>
		private RelationshipTrcpRecipeTrcpRecipeMember foreignTrcpRecipeMember;
		public RelationshipTrcpRecipeTrcpRecipeMember ForeignTrcpRecipeMember 
		{ 
			get { return foreignTrcpRecipeMember ?? (foreignTrcpRecipeMember = new RelationshipTrcpRecipeTrcpRecipeMember()); } 
		}
		private RelationshipTrcpRecipeTrcpRecipeMemberChildID foreignTrcpRecipeMemberChildID;
		public RelationshipTrcpRecipeTrcpRecipeMemberChildID ForeignTrcpRecipeMemberChildID 
		{ 
			get { return foreignTrcpRecipeMemberChildID ?? (foreignTrcpRecipeMemberChildID = new RelationshipTrcpRecipeTrcpRecipeMemberChildID()); } 
		}
		private RelationshipTrcpRecipeTidxGroupsColumns foreignTidxGroups;
		public RelationshipTrcpRecipeTidxGroupsColumns ForeignTidxGroups 
		{ 
			get { return foreignTidxGroups ?? (foreignTidxGroups = new RelationshipTrcpRecipeTidxGroupsColumns()); } 
		}

		/// <summary>
		/// This class represents the relation between `TrcpRecipe` and `TrcpRecipeMember` using the column `ParentID`.
		/// </summary>
		public class RelationshipTrcpRecipeTrcpRecipeMember : BaseRowRelationShip <TrcpRecipeColumns, TrcpRecipeMemberColumns>
		{
			public override TrcpRecipeMemberColumns ForeignColumn { get { return TrcpRecipeMemberColumns.ParentID; } }
			public override TrcpRecipeColumns PrimaryColumn { get { return TrcpRecipeColumns.ID; } }
		}
		/// <summary>
		/// This class represents the relation between `TrcpRecipe` and `TrcpRecipeMember` using the column `ChildID`.
		/// </summary>
		public class RelationshipTrcpRecipeTrcpRecipeMemberChildID : BaseRowRelationShip <TrcpRecipeColumns, TrcpRecipeMemberColumns>
		{
			/// <summary>
			/// A recipe can appear as ChildID in another recipe's members, so a recipe row can be
			/// referenced from member rows that belong to other recipes.
			/// </summary>
			public override TrcpRecipeMemberColumns ForeignColumn { get { return TrcpRecipeMemberColumns.ChildID; } }
			public override TrcpRecipeColumns PrimaryColumn { get { return TrcpRecipeColumns.ID; } }
		}
		/// <summary>
		/// This class represents the relation between `TrcpRecipe` and `TidxGroupsColumns` using the column `Parameter` (additional constraint `Type = -6`).
		/// </summary>
		public class RelationshipTrcpRecipeTidxGroupsColumns : BaseRowRelationShip <TrcpRecipeColumns, TidxGroupsColumns>
		{
			/// <summary>
			/// The second constraint value is the string "-6", not an integer, so the comparison
			/// depends on how the base relation matches it against Type.
			/// </summary>
			public override object SecondForeignValue { get { return $"{-6}"; } }
			public override TidxGroupsColumns? SecondForeignColumn { get { return TidxGroupsColumns.Type; } }
			/// <summary>
			/// Only TidxGroups rows whose Parameter equals the recipe ID and whose Type is -6 count
			/// as dependents.
			/// </summary>
			public override TidxGroupsColumns ForeignColumn { get { return TidxGroupsColumns.Parameter; } }
			public override TrcpRecipeColumns PrimaryColumn { get { return TrcpRecipeColumns.ID; } }
		}

		#region BaseTable<TrcpRecipeColumns> implementation
		/// <summary>
		/// Target tables are resolved lazily; both member relations point to the same
		/// TrcpRecipeMember table.
		/// </summary>
		internal override void InitializeChildRelationShips()
		{
			ForeignTrcpRecipeMember.GetTableFunc = () => { return TableContainer.Tables.GetTable<TrcpRecipeMember>();};
			ForeignTrcpRecipeMemberChildID.GetTableFunc = () => { return TableContainer.Tables.GetTable<TrcpRecipeMember>();};
			ForeignTidxGroups.GetTableFunc = () => { return TableContainer.Tables.GetTable<TidxGroups>();};

		}

		#endregion
		#endregion


	}
}
