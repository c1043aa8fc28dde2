/*
 * Declares the TpdbGroups table, whose rows link to the TpdbConnections rows whose GroupID equals
 * the group's ID. The constructor registers the lazily created relationship, and
 * InitializeChildRelationShips supplies the function that fetches TpdbConnections from the shared
 * TableContainer.
 */
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb {
    public class TpdbGroups : BaseTable<TpdbGroupsColumns> {

        TpdbGroups.RelationshipTpdbGroupsTpdbConnections foreignTpdbConnections;

        public TpdbGroups(TableContainer tableContainer) : base(tableContainer) {
            ForeignCollection.Add(ForeignTpdbConnections);
        }

        public TpdbGroups.RelationshipTpdbGroupsTpdbConnections ForeignTpdbConnections {
            // Created on first read, and the constructor makes that first read, so this returns
            // the same instance that was registered.
            get { return this.foreignTpdbConnections ?? (this.foreignTpdbConnections = new TpdbGroups.RelationshipTpdbGroupsTpdbConnections()); }
        }

        internal override void InitializeChildRelationShips() {
            ForeignTpdbConnections.GetTableFunc = () => (BaseTable)TableContainer.Tables.GetTable<TpdbConnections>();
        }


        public class RelationshipTpdbGroupsTpdbConnections : BaseRowRelationShip<TpdbGroupsColumns, TpdbConnectionsColumns> {
            public override TpdbConnectionsColumns ForeignColumn => TpdbConnectionsColumns.GroupID;
            public override TpdbGroupsColumns PrimaryColumn => TpdbGroupsColumns.ID;
        }
    }
}
