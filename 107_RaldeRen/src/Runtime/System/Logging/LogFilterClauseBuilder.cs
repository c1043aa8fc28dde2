/*
 * Turns optional filter arrays and a time range into remote clauses for the historical log. Each
 * array with content adds an AND-joined IN condition on its column, and a null or empty array adds
 * nothing. The time bounds are applied to the Timestamp column.
 */
using System;
using System.Linq;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.ClauseBuilder;
using RaldeRen.Runtime.ClauseBuilder.Extensions;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.Filter.Extensions;

namespace RaldeRen.Runtime.System.Logging
{
    public static class LogFilterClauseBuilder
    {
        /// <summary>
        /// maxTime comes before minTime in the parameter list, so callers must pass them in that
        /// order.
        /// </summary>
        public static RemClause[] BuildClauses(string[] categoryNames, string[] clientMachines, string[] eventNames, string[] fileNames, DateTime? maxTime, DateTime? minTime, string[] users)
        {

            ClauseBuilder<HistoricalLogEntryColumns> builder = ClauseBuilder<HistoricalLogEntryColumns>.Create();
            if (clientMachines.IsNotNullOrEmpty())
            {
                builder.And(HistoricalLogEntryColumns.Machine).In(clientMachines);
            }
            if (categoryNames.IsNotNullOrEmpty())
            {
                builder.And(HistoricalLogEntryColumns.CategoryFullName).In(categoryNames);
            }
            if (eventNames.IsNotNullOrEmpty())
            {
                builder = builder.And(HistoricalLogEntryColumns.EventName).In(eventNames);
            }
            if (fileNames.IsNotNullOrEmpty())
            {
                builder.And(HistoricalLogEntryColumns.FileName).In(fileNames);
            }
            if (users.IsNotNullOrEmpty())
            {
                builder.And(HistoricalLogEntryColumns.User).In(users);
            }

            // Adds the range from minTime and maxTime on Timestamp; both are nullable and are
            // handed over unchanged.
            builder.AddTimeLimits(HistoricalLogEntryColumns.Timestamp, minTime, maxTime);

            // Every condition collected in the builder's list is converted to the remote clause
            // type.
            return builder.ContainingList.Select((Clause c) => c.ToRemClause()).ToArray();
        }

    }

}
