/*
 * Declares the TlogCategories table and its two child links. Rows relate to TlogEvents by matching
 * CatID, and to TidxGroups by matching CatID against Parameter plus a second condition on Type.
 * The constructor registers both relationship objects in ForeignCollection, and
 * InitializeChildRelationShips later gives each one a function that reaches its child table
 * through the shared TableContainer.
 */
using System;
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb {
    public class TlogCategories : BaseTable<TlogCategoriesColumns> {

        TlogCategories.RelationshipTlogCategoriesTidxGroupsColumns foreignTidxGroupsColumns;
        TlogCategories.RelationshipTlogCategoriesTlogEvents foreignTlogEvents;

        /// <summary>
        /// Adding through the properties creates each relationship here, so the objects in
        /// ForeignCollection are the same ones that InitializeChildRelationShips configures later.
        /// </summary>
        public TlogCategories(TableContainer tableContainer) : base(tableContainer) {
            ForeignCollection.Add(ForeignTidxGroupsColumns);
            ForeignCollection.Add(ForeignTlogEvents);
        }

        public TlogCategories.RelationshipTlogCategoriesTidxGroupsColumns ForeignTidxGroupsColumns {
            get { return this.foreignTidxGroupsColumns ?? (this.foreignTidxGroupsColumns = new TlogCategories.RelationshipTlogCategoriesTidxGroupsColumns()); }
        }

        public TlogCategories.RelationshipTlogCategoriesTlogEvents ForeignTlogEvents {
            get { return this.foreignTlogEvents ?? (this.foreignTlogEvents = new TlogCategories.RelationshipTlogCategoriesTlogEvents()); }
        }

        internal override void InitializeChildRelationShips() {
            ForeignTidxGroupsColumns.GetTableFunc = () => (BaseTable)TableContainer.Tables.GetTable<TidxGroups>();
            ForeignTlogEvents.GetTableFunc = () => (BaseTable)TableContainer.Tables.GetTable<TlogEvents>();
        }


        public class RelationshipTlogCategoriesTlogEvents : BaseRowRelationShip<TlogCategoriesColumns, TlogEventsColumns> {
            public override TlogEventsColumns ForeignColumn => TlogEventsColumns.CatID;
            public override TlogCategoriesColumns PrimaryColumn => TlogCategoriesColumns.CatID;
        }

        public class RelationshipTlogCategoriesTidxGroupsColumns : BaseRowRelationShip<TlogCategoriesColumns, TidxGroupsColumns> {
            /// <summary>
            /// Besides CatID matching Parameter, this link carries a second foreign column, Type,
            /// with a fixed value that is the string "-5" rather than a number.
            /// </summary>
            public override object SecondForeignValue => "-5";
            public override TidxGroupsColumns? SecondForeignColumn => TidxGroupsColumns.Type;
            public override TidxGroupsColumns ForeignColumn => TidxGroupsColumns.Parameter;
            public override TlogCategoriesColumns PrimaryColumn => TlogCategoriesColumns.CatID;
        }
    }
}
