/*
 * Declares the TpdbSimulation table over TpdbSimulationColumns, with no relationships defined
 * here.
 */
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb {
    public class TpdbSimulation : BaseTable<TpdbSimulationColumns> {
        public TpdbSimulation(TableContainer tableContainer) : base(tableContainer) {
        }
    }
}
