/*
 * Declares the TpdbConnections table, with no child links, though TpdbGroups and TpdbItems both
 * point at it.
 */
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb {
    public class TpdbConnections : BaseTable<TpdbConnectionsColumns> {
        public TpdbConnections(TableContainer tableContainer) : base(tableContainer) {
        }
    }
}
