/*
 * Binds BaseTable to its column set and adds nothing beyond passing the container to the base.
 */
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb
{
    public class TcfgServerProjects : BaseTable<TcfgServerProjectsColumns>
    {
        public TcfgServerProjects(TableContainer tableContainer)
            : base(tableContainer)
        {
        }
    }
}
