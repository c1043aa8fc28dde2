/*
 * Binds BaseTable to its column set and adds no behaviour beyond passing the table container to
 * the base.
 */
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb
{
    public class TcfgPlugInSourceProjects : BaseTable<TcfgPlugInSourceProjectsColumns>
    {
        public TcfgPlugInSourceProjects(TableContainer tableContainer)
            : base(tableContainer)
        {
        }
    }
}
