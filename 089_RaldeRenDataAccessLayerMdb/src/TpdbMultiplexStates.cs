/*
 * Declares the TpdbMultiplexStates table, which links each state row to the TpdbMultiplexItems
 * rows whose StateID equals its ID. It sits under TpdbMultiplex through ParentID. The relationship
 * is registered in the constructor and receives its table lookup in InitializeChildRelationShips.
 */
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb {
    public class TpdbMultiplexStates : BaseTable<TpdbMultiplexStatesColumns> {

        TpdbMultiplexStates.RelationshipTpdbMultiplexStatesTpdbMultiplexItems foreignTpdbMultiplexItems;

        public TpdbMultiplexStates(TableContainer tableContainer) : base(tableContainer) {
            ForeignCollection.Add(ForeignTpdbMultiplexItems);
        }

        public TpdbMultiplexStates.RelationshipTpdbMultiplexStatesTpdbMultiplexItems ForeignTpdbMultiplexItems {
            get { return this.foreignTpdbMultiplexItems ?? (this.foreignTpdbMultiplexItems = new TpdbMultiplexStates.RelationshipTpdbMultiplexStatesTpdbMultiplexItems()); }
        }

        internal override void InitializeChildRelationShips() {
            ForeignTpdbMultiplexItems.GetTableFunc = () => (BaseTable)TableContainer.Tables.GetTable<TpdbMultiplexItems>();
        }


        public class RelationshipTpdbMultiplexStatesTpdbMultiplexItems : BaseRowRelationShip<TpdbMultiplexStatesColumns, TpdbMultiplexItemsColumns> {
            /// <summary>
            /// Pairs TpdbMultiplexStates.ID with TpdbMultiplexItems.StateID, while
            /// TpdbMultiplexOuts uses OutID on the same item table.
            /// </summary>
            public override TpdbMultiplexItemsColumns ForeignColumn => TpdbMultiplexItemsColumns.StateID;
            public override TpdbMultiplexStatesColumns PrimaryColumn => TpdbMultiplexStatesColumns.ID;
        }
    }
}
