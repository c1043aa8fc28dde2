/*
 * Models the unit-class table as a primary table with five one-to-many links, all keyed on its ID:
 * child units via ParentID, and struct members and items each through two separate columns,
 * UnitClassIDDisplayDependent and UnitClassIDItemDependent. The constructor registers each
 * relationship object in ForeignCollection, the lazy properties create each object once and return
 * that same instance afterwards, and InitializeChildRelationShips later gives each one a delegate
 * that finds its target table in the shared TableContainer.
 */
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb
{
	/// <summary>
	/// This class represents the object (ugly called `Tpdb~TpdbUnitClasses~`) corresponding to the table `TpdbUnitClasses`.
	/// This class manages the relations to all dependent tables.
	/// </summary>
	public class TpdbUnitClasses : BaseTable<TpdbUnitClassesColumns>
	{
		#region Constructor

		/// <summary>
		/// Reading each Foreign property here is what creates the relationship objects; their
		/// GetTableFunc stays unset until InitializeChildRelationShips runs.
		/// </summary>
		public TpdbUnitClasses(TableContainer tableContainer)
			: base(tableContainer)
		{
			ForeignCollection.Add(ForeignTpdbUnits);
			ForeignCollection.Add(ForeignTpdbStructMembers);
			ForeignCollection.Add(ForeignTpdbStructMembersUnitClassIDItemDependent);
			ForeignCollection.Add(ForeignTpdbItems);
			ForeignCollection.Add(ForeignTpdbItemsUnitClassIDItemDependent);

		}

		#endregion
		#region Relationships

		/// <summary>
		/// The backing field stays null until the property is first read, and every later read
		/// returns the same object, so the instance placed in ForeignCollection is the one that
		/// InitializeChildRelationShips configures.
		/// </summary>
		private RelationshipTpdbUnitClassesTpdbUnits foreignTpdbUnits;
		public RelationshipTpdbUnitClassesTpdbUnits ForeignTpdbUnits 
		{ 
			get { return foreignTpdbUnits ?? (foreignTpdbUnits = new RelationshipTpdbUnitClassesTpdbUnits()); } 
		}
		private RelationshipTpdbUnitClassesTpdbStructMembers foreignTpdbStructMembers;
		public RelationshipTpdbUnitClassesTpdbStructMembers ForeignTpdbStructMembers 
		{ 
			get { return foreignTpdbStructMembers ?? (foreignTpdbStructMembers = new RelationshipTpdbUnitClassesTpdbStructMembers()); } 
		}
		/// <summary>
		/// Two links to the same table are kept as separate objects so that each can carry its own
		/// ForeignColumn.
		/// </summary>
		private RelationshipTpdbUnitClassesTpdbStructMembersUnitClassIDItemDependent foreignTpdbStructMembersUnitClassIDItemDependent;
		public RelationshipTpdbUnitClassesTpdbStructMembersUnitClassIDItemDependent ForeignTpdbStructMembersUnitClassIDItemDependent 
		{ 
			get { return foreignTpdbStructMembersUnitClassIDItemDependent ?? (foreignTpdbStructMembersUnitClassIDItemDependent = new RelationshipTpdbUnitClassesTpdbStructMembersUnitClassIDItemDependent()); } 
		}
		private RelationshipTpdbUnitClassesTpdbItems foreignTpdbItems;
		public RelationshipTpdbUnitClassesTpdbItems ForeignTpdbItems 
		{ 
			get { return foreignTpdbItems ?? (foreignTpdbItems = new RelationshipTpdbUnitClassesTpdbItems()); } 
		}
		private RelationshipTpdbUnitClassesTpdbItemsUnitClassIDItemDependent foreignTpdbItemsUnitClassIDItemDependent;
		public RelationshipTpdbUnitClassesTpdbItemsUnitClassIDItemDependent ForeignTpdbItemsUnitClassIDItemDependent 
		{ 
			get { return foreignTpdbItemsUnitClassIDItemDependent ?? (foreignTpdbItemsUnitClassIDItemDependent = new RelationshipTpdbUnitClassesTpdbItemsUnitClassIDItemDependent()); } 
		}

		/// <summary>
		/// This class represents the relation between `TpdbUnitClasses` and `TpdbUnits` using the column `ParentID`.
		/// </summary>
		public class RelationshipTpdbUnitClassesTpdbUnits : BaseRowRelationShip <TpdbUnitClassesColumns, TpdbUnitsColumns>
		{
			/// <summary>
			/// A unit belongs to a class when its ParentID equals the class ID; for example, the
			/// class with ID 5 matches every unit whose ParentID is 5.
			/// </summary>
			public override TpdbUnitsColumns ForeignColumn { get { return TpdbUnitsColumns.ParentID; } }
			public override TpdbUnitClassesColumns PrimaryColumn { get { return TpdbUnitClassesColumns.ID; } }
		}
		/// <summary>
		/// This class represents the relation between `TpdbUnitClasses` and `TpdbStructMembers` using the column `UnitClassIDDisplayDependent`.
		/// </summary>
		public class RelationshipTpdbUnitClassesTpdbStructMembers : BaseRowRelationShip <TpdbUnitClassesColumns, TpdbStructMembersColumns>
		{
			/// <summary>
			/// The unsuffixed property ForeignTpdbStructMembers maps to the display-dependent
			/// column; the item-dependent link is the one whose name carries its column.
			/// </summary>
			public override TpdbStructMembersColumns ForeignColumn { get { return TpdbStructMembersColumns.UnitClassIDDisplayDependent; } }
			public override TpdbUnitClassesColumns PrimaryColumn { get { return TpdbUnitClassesColumns.ID; } }
		}
		/// <summary>
		/// This class represents the relation between `TpdbUnitClasses` and `TpdbStructMembers` using the column `UnitClassIDItemDependent`.
		/// </summary>
		public class RelationshipTpdbUnitClassesTpdbStructMembersUnitClassIDItemDependent : BaseRowRelationShip <TpdbUnitClassesColumns, TpdbStructMembersColumns>
		{
			public override TpdbStructMembersColumns ForeignColumn { get { return TpdbStructMembersColumns.UnitClassIDItemDependent; } }
			public override TpdbUnitClassesColumns PrimaryColumn { get { return TpdbUnitClassesColumns.ID; } }
		}
		/// <summary>
		/// This class represents the relation between `TpdbUnitClasses` and `TpdbItems` using the column `UnitClassIDDisplayDependent`.
		/// </summary>
		public class RelationshipTpdbUnitClassesTpdbItems : BaseRowRelationShip <TpdbUnitClassesColumns, TpdbItemsColumns>
		{
			/// <summary>
			/// As with struct members, the unsuffixed ForeignTpdbItems uses the display-dependent
			/// column.
			/// </summary>
			public override TpdbItemsColumns ForeignColumn { get { return TpdbItemsColumns.UnitClassIDDisplayDependent; } }
			public override TpdbUnitClassesColumns PrimaryColumn { get { return TpdbUnitClassesColumns.ID; } }
		}
		/// <summary>
		/// This class represents the relation between `TpdbUnitClasses` and `TpdbItems` using the column `UnitClassIDItemDependent`.
		/// </summary>
		public class RelationshipTpdbUnitClassesTpdbItemsUnitClassIDItemDependent : BaseRowRelationShip <TpdbUnitClassesColumns, TpdbItemsColumns>
		{
			public override TpdbItemsColumns ForeignColumn { get { return TpdbItemsColumns.UnitClassIDItemDependent; } }
			public override TpdbUnitClassesColumns PrimaryColumn { get { return TpdbUnitClassesColumns.ID; } }
		}

		#region BaseTable<TpdbUnitClassesColumns> implementation
		/// <summary>
		/// Each delegate looks up its table only when invoked, so the target tables need only be
		/// present in TableContainer.Tables by the time a relationship is used. The two
		/// struct-member links resolve to the same TpdbStructMembers table and differ only in
		/// ForeignColumn, and likewise for the two item links.
		/// </summary>
		internal override void InitializeChildRelationShips()
		{
			ForeignTpdbUnits.GetTableFunc = () => { return TableContainer.Tables.GetTable<TpdbUnits>();};
			ForeignTpdbStructMembers.GetTableFunc = () => { return TableContainer.Tables.GetTable<TpdbStructMembers>();};
			ForeignTpdbStructMembersUnitClassIDItemDependent.GetTableFunc = () => { return TableContainer.Tables.GetTable<TpdbStructMembers>();};
			ForeignTpdbItems.GetTableFunc = () => { return TableContainer.Tables.GetTable<TpdbItems>();};
			ForeignTpdbItemsUnitClassIDItemDependent.GetTableFunc = () => { return TableContainer.Tables.GetTable<TpdbItems>();};

		}

		#endregion
		#endregion


	}
}
