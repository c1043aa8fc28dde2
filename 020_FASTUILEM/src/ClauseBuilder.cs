/*
 * Builds remote filter clauses that restrict historical alarm queries to a chosen set of alarm
 * class names.
 */
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using FAST.UI.Logging.Contracts;
using FAST.UI.Mappings;
using FAST.UI.Service.Provider;
using FAST.UI.Runtime;
using FAST.UI.LEM.ServiceModule.Contracts;
using RaldeRen.RemoteService;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.ClauseBuilder;
using RaldeRen.Runtime.ClauseBuilder.Extensions;

namespace FAST.UI.LEM
{
    public static class ClauseBuilder
    {
        public static RemClause[] BuildClauses(string[] desiredClassesList)
        {
            // Starts an empty builder and adds an AND condition that the ClassName column is in
            // the given list. Each collected clause is then converted to its remote form.
            return ClauseBuilder<HistoricalAlarmColumns>.Create()
                .And(HistoricalAlarmColumns.ClassName)
                .In(desiredClassesList)
                .ContainingList.Select(clause => clause.ToRemClause()).ToArray();
        }
    }
}
