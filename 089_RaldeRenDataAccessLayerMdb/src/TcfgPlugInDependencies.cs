/*
 * Binds BaseTable to its column set and adds no behaviour beyond passing the table container to
 * the base.
 */
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb
{
    public class TcfgPlugInDependencies : BaseTable<TcfgPlugInDependenciesColumns>
    {
        public TcfgPlugInDependencies(TableContainer tableContainer)
            : base(tableContainer)
        {
        }
    }
}
