/*
 * Declares the TpdbDevices table with one child link: each device row relates to the TpdbItems
 * rows whose DeviceID equals the device's ID. The constructor creates and registers the link
 * object, and its target table is resolved later through the TableContainer.
 */
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb {
    public class TpdbDevices : BaseTable<TpdbDevicesColumns> {

        TpdbDevices.RelationshipTpdbDevicesTpdbItems foreignTpdbItems;

        public TpdbDevices(TableContainer tableContainer) : base(tableContainer) {
            ForeignCollection.Add(ForeignTpdbItems);
        }

        public TpdbDevices.RelationshipTpdbDevicesTpdbItems ForeignTpdbItems {
            get { return this.foreignTpdbItems ?? (this.foreignTpdbItems = new TpdbDevices.RelationshipTpdbDevicesTpdbItems()); }
        }

        internal override void InitializeChildRelationShips() {
            // The lookup runs each time the lambda is invoked, not when this method runs.
            ForeignTpdbItems.GetTableFunc = () => (BaseTable)TableContainer.Tables.GetTable<TpdbItems>();
        }


        public class RelationshipTpdbDevicesTpdbItems : BaseRowRelationShip<TpdbDevicesColumns, TpdbItemsColumns> {
            public override TpdbItemsColumns ForeignColumn => TpdbItemsColumns.DeviceID;
            public override TpdbDevicesColumns PrimaryColumn => TpdbDevicesColumns.ID;
        }
    }
}
