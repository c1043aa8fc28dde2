/*
 * Declares the TpdbMappingStates table, which links each state row to the TpdbMappingItems rows
 * whose StateID equals its ID. It sits under TpdbMappingGroups through ParentID. The relationship
 * is created in the constructor and receives its table lookup when InitializeChildRelationShips
 * runs.
 */
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb {
    public class TpdbMappingStates : BaseTable<TpdbMappingStatesColumns> {

        TpdbMappingStates.RelationshipTpdbMappingStatesTpdbMappingItems foreignTpdbMappingItems;

        public TpdbMappingStates(TableContainer tableContainer) : base(tableContainer) {
            ForeignCollection.Add(ForeignTpdbMappingItems);
        }

        public TpdbMappingStates.RelationshipTpdbMappingStatesTpdbMappingItems ForeignTpdbMappingItems {
            get { return this.foreignTpdbMappingItems ?? (this.foreignTpdbMappingItems = new TpdbMappingStates.RelationshipTpdbMappingStatesTpdbMappingItems()); }
        }

        internal override void InitializeChildRelationShips() {
            ForeignTpdbMappingItems.GetTableFunc = () => (BaseTable)TableContainer.Tables.GetTable<TpdbMappingItems>();
        }


        public class RelationshipTpdbMappingStatesTpdbMappingItems : BaseRowRelationShip<TpdbMappingStatesColumns, TpdbMappingItemsColumns> {
            /// <summary>
            /// StateID here and OutID in TpdbMappingOuts are separate columns of TpdbMappingItems,
            /// so one item row carries both keys.
            /// </summary>
            public override TpdbMappingItemsColumns ForeignColumn => TpdbMappingItemsColumns.StateID;
            public override TpdbMappingStatesColumns PrimaryColumn => TpdbMappingStatesColumns.ID;
        }
    }
}
