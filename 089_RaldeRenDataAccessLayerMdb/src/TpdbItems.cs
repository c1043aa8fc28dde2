/*
 * Declares the TpdbItems table, which links each item to the TpdbConnections rows whose ItemID
 * matches the item's ID. TpdbConnections is therefore the child of both this table and TpdbGroups,
 * reached through separate relationship objects.
 */
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb {
    public class TpdbItems : BaseTable<TpdbItemsColumns> {

        TpdbItems.RelationshipTpdbItemsTpdbConnections foreignTpdbConnections;

        public TpdbItems(TableContainer tableContainer) : base(tableContainer) {
            ForeignCollection.Add(ForeignTpdbConnections);
        }

        public TpdbItems.RelationshipTpdbItemsTpdbConnections ForeignTpdbConnections {
            get { return this.foreignTpdbConnections ?? (this.foreignTpdbConnections = new TpdbItems.RelationshipTpdbItemsTpdbConnections()); }
        }

        internal override void InitializeChildRelationShips() {
            // Runs after the constructor has registered the relationship, and fills in the table
            // lookup on that same instance.
            ForeignTpdbConnections.GetTableFunc = () => (BaseTable)TableContainer.Tables.GetTable<TpdbConnections>();
        }


        public class RelationshipTpdbItemsTpdbConnections : BaseRowRelationShip<TpdbItemsColumns, TpdbConnectionsColumns> {
            public override TpdbConnectionsColumns ForeignColumn => TpdbConnectionsColumns.ItemID;
            public override TpdbItemsColumns PrimaryColumn => TpdbItemsColumns.ID;
        }
    }
}
