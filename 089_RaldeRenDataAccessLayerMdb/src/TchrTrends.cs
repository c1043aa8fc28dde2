/*
 * Binds BaseTable to its column set and adds nothing beyond passing the container on.
 */
using RaldeRen.DataAccessLayerMdb.Data;

namespace RaldeRen.DataAccessLayerMdb
{
    public class TchrTrends : BaseTable<TchrTrendsColumns>
    {
        public TchrTrends(TableContainer tableContainer)
            : base(tableContainer)
        {
        }
    }
}
