/*
 * Declares the TpdbMappingGroups table with two child links that share one key: its ID matches
 * ParentID in both TpdbMappingStates and TpdbMappingOuts. The constructor creates both
 * relationship objects lazily and adds them to ForeignCollection, states first and then outs.
 * InitializeChildRelationShips later attaches to each a function that fetches its child table from
 * the TableContainer. Both child tables link on to TpdbMappingItems, through StateID and OutID.
 */
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb {
    public class TpdbMappingGroups : BaseTable<TpdbMappingGroupsColumns> {

        TpdbMappingGroups.RelationshipTpdbMappingGroupsTpdbMappingStates foreignTpdbMappingStates;
        TpdbMappingGroups.RelationshipTpdbMappingGroupsTpdbMappingOuts foreignTpdbMappingOuts;

        public TpdbMappingGroups(TableContainer tableContainer) : base(tableContainer) {
            ForeignCollection.Add(ForeignTpdbMappingStates);
            ForeignCollection.Add(ForeignTpdbMappingOuts);
        }

        public TpdbMappingGroups.RelationshipTpdbMappingGroupsTpdbMappingStates ForeignTpdbMappingStates {
            get { return this.foreignTpdbMappingStates ?? (this.foreignTpdbMappingStates = new TpdbMappingGroups.RelationshipTpdbMappingGroupsTpdbMappingStates()); }
        }

        public TpdbMappingGroups.RelationshipTpdbMappingGroupsTpdbMappingOuts ForeignTpdbMappingOuts {
            get { return this.foreignTpdbMappingOuts ?? (this.foreignTpdbMappingOuts = new TpdbMappingGroups.RelationshipTpdbMappingGroupsTpdbMappingOuts()); }
        }

        internal override void InitializeChildRelationShips() {
            ForeignTpdbMappingStates.GetTableFunc = () => (BaseTable)TableContainer.Tables.GetTable<TpdbMappingStates>();
            // Each lambda captures this and reads TableContainer when it is called, so the lookup
            // sees the container's tables at that moment.
            ForeignTpdbMappingOuts.GetTableFunc = () => (BaseTable)TableContainer.Tables.GetTable<TpdbMappingOuts>();
        }


        public class RelationshipTpdbMappingGroupsTpdbMappingStates : BaseRowRelationShip<TpdbMappingGroupsColumns, TpdbMappingStatesColumns> {
            public override TpdbMappingStatesColumns ForeignColumn => TpdbMappingStatesColumns.ParentID;
            public override TpdbMappingGroupsColumns PrimaryColumn => TpdbMappingGroupsColumns.ID;
        }

        /// <summary>
        /// Uses the same ParentID name as the states link, but on TpdbMappingOutsColumns, a
        /// different enum.
        /// </summary>
        public class RelationshipTpdbMappingGroupsTpdbMappingOuts : BaseRowRelationShip<TpdbMappingGroupsColumns, TpdbMappingOutsColumns> {
            public override TpdbMappingOutsColumns ForeignColumn => TpdbMappingOutsColumns.ParentID;
            public override TpdbMappingGroupsColumns PrimaryColumn => TpdbMappingGroupsColumns.ID;
        }
    }
}
