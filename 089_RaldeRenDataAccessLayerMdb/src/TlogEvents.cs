/*
 * Declares the TlogEvents table, the child that TlogCategories links to through CatID.
 */
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb {
    public class TlogEvents : BaseTable<TlogEventsColumns> {
        public TlogEvents(TableContainer tableContainer) : base(tableContainer) {
        }
    }
}
