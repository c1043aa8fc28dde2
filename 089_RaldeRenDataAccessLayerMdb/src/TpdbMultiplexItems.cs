/*
 * Declares the TpdbMultiplexItems table, a leaf reached from both TpdbMultiplexStates and
 * TpdbMultiplexOuts.
 */
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb {
    public class TpdbMultiplexItems : BaseTable<TpdbMultiplexItemsColumns> {
        public TpdbMultiplexItems(TableContainer tableContainer) : base(tableContainer) {
        }
    }
}
