/*
 * Declares the TpdbMappingOuts table, which links each out row to the TpdbMappingItems rows whose
 * OutID equals its ID. It is itself a child of TpdbMappingGroups through ParentID, so it sits
 * between groups and items.
 */
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb {
    public class TpdbMappingOuts : BaseTable<TpdbMappingOutsColumns> {

        TpdbMappingOuts.RelationshipTpdbMappingOutsTpdbMappingItems foreignTpdbMappingItems;

        public TpdbMappingOuts(TableContainer tableContainer) : base(tableContainer) {
            ForeignCollection.Add(ForeignTpdbMappingItems);
        }

        public TpdbMappingOuts.RelationshipTpdbMappingOutsTpdbMappingItems ForeignTpdbMappingItems {
            get { return this.foreignTpdbMappingItems ?? (this.foreignTpdbMappingItems = new TpdbMappingOuts.RelationshipTpdbMappingOutsTpdbMappingItems()); }
        }

        internal override void InitializeChildRelationShips() {
            // TpdbMappingStates also targets TpdbMappingItems, so two relationship objects resolve
            // to the same table type.
            ForeignTpdbMappingItems.GetTableFunc = () => (BaseTable)TableContainer.Tables.GetTable<TpdbMappingItems>();
        }


        public class RelationshipTpdbMappingOutsTpdbMappingItems : BaseRowRelationShip<TpdbMappingOutsColumns, TpdbMappingItemsColumns> {
            public override TpdbMappingItemsColumns ForeignColumn => TpdbMappingItemsColumns.OutID;
            public override TpdbMappingOutsColumns PrimaryColumn => TpdbMappingOutsColumns.ID;
        }
    }
}
