/*
 * Declares the TpdbMappingItems table, which has no child links but is the target of two.
 */
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb {
    public class TpdbMappingItems : BaseTable<TpdbMappingItemsColumns> {
        public TpdbMappingItems(TableContainer tableContainer) : base(tableContainer) {
        }
    }
}
