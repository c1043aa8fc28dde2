/*
 * Declares the TpdbMultiplex table, the top of a three-level tree that parallels the mapping
 * tables. Its ID matches ParentID in both TpdbMultiplexStates and TpdbMultiplexOuts, and both of
 * those link on to TpdbMultiplexItems. The constructor adds both relationship objects to
 * ForeignCollection through their lazy properties. InitializeChildRelationShips then assigns each
 * one a function that fetches its child table from the shared TableContainer.
 */
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb {
    public class TpdbMultiplex : BaseTable<TpdbMultiplexColumns> {

        TpdbMultiplex.RelationshipTpdbMultiplexTpdbMultiplexStates foreignTpdbMultiplexStates;
        TpdbMultiplex.RelationshipTpdbMultiplexTpdbMultiplexOuts foreignTpdbMultiplexOuts;

        public TpdbMultiplex(TableContainer tableContainer) : base(tableContainer) {
            ForeignCollection.Add(ForeignTpdbMultiplexStates);
            ForeignCollection.Add(ForeignTpdbMultiplexOuts);
        }

        /// <summary>
        /// The null-coalescing assignment builds the object on first access and caches it in the
        /// field, so repeated reads return one instance.
        /// </summary>
        public TpdbMultiplex.RelationshipTpdbMultiplexTpdbMultiplexStates ForeignTpdbMultiplexStates {
            get { return this.foreignTpdbMultiplexStates ?? (this.foreignTpdbMultiplexStates = new TpdbMultiplex.RelationshipTpdbMultiplexTpdbMultiplexStates()); }
        }

        public TpdbMultiplex.RelationshipTpdbMultiplexTpdbMultiplexOuts ForeignTpdbMultiplexOuts {
            get { return this.foreignTpdbMultiplexOuts ?? (this.foreignTpdbMultiplexOuts = new TpdbMultiplex.RelationshipTpdbMultiplexTpdbMultiplexOuts()); }
        }

        internal override void InitializeChildRelationShips() {
            ForeignTpdbMultiplexStates.GetTableFunc = () => (BaseTable)TableContainer.Tables.GetTable<TpdbMultiplexStates>();
            ForeignTpdbMultiplexOuts.GetTableFunc = () => (BaseTable)TableContainer.Tables.GetTable<TpdbMultiplexOuts>();
        }


        public class RelationshipTpdbMultiplexTpdbMultiplexStates : BaseRowRelationShip<TpdbMultiplexColumns, TpdbMultiplexStatesColumns> {
            public override TpdbMultiplexStatesColumns ForeignColumn => TpdbMultiplexStatesColumns.ParentID;
            public override TpdbMultiplexColumns PrimaryColumn => TpdbMultiplexColumns.ID;
        }

        /// <summary>
        /// Both links key on ParentID, each in its own child table's column enum.
        /// </summary>
        public class RelationshipTpdbMultiplexTpdbMultiplexOuts : BaseRowRelationShip<TpdbMultiplexColumns, TpdbMultiplexOutsColumns> {
            public override TpdbMultiplexOutsColumns ForeignColumn => TpdbMultiplexOutsColumns.ParentID;
            public override TpdbMultiplexColumns PrimaryColumn => TpdbMultiplexColumns.ID;
        }
    }
}
