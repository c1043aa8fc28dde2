/*
 * Declares the TpdbMultiplexOuts table, whose rows link to the TpdbMultiplexItems rows whose OutID
 * equals their ID. The table is in turn a child of TpdbMultiplex through ParentID. Its one
 * relationship is created in the constructor and wired to its child table when
 * InitializeChildRelationShips runs.
 */
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb {
    public class TpdbMultiplexOuts : BaseTable<TpdbMultiplexOutsColumns> {

        TpdbMultiplexOuts.RelationshipTpdbMultiplexOutsTpdbMultiplexItems foreignTpdbMultiplexItems;

        public TpdbMultiplexOuts(TableContainer tableContainer) : base(tableContainer) {
            ForeignCollection.Add(ForeignTpdbMultiplexItems);
        }

        public TpdbMultiplexOuts.RelationshipTpdbMultiplexOutsTpdbMultiplexItems ForeignTpdbMultiplexItems {
            get { return this.foreignTpdbMultiplexItems ?? (this.foreignTpdbMultiplexItems = new TpdbMultiplexOuts.RelationshipTpdbMultiplexOutsTpdbMultiplexItems()); }
        }

        internal override void InitializeChildRelationShips() {
            // The cast turns the typed table returned by GetTable into the BaseTable that the
            // lambda returns.
            ForeignTpdbMultiplexItems.GetTableFunc = () => (BaseTable)TableContainer.Tables.GetTable<TpdbMultiplexItems>();
        }


        public class RelationshipTpdbMultiplexOutsTpdbMultiplexItems : BaseRowRelationShip<TpdbMultiplexOutsColumns, TpdbMultiplexItemsColumns> {
            public override TpdbMultiplexItemsColumns ForeignColumn => TpdbMultiplexItemsColumns.OutID;
            public override TpdbMultiplexOutsColumns PrimaryColumn => TpdbMultiplexOutsColumns.ID;
        }
    }
}
