/*
 * Builds remote clauses for historical log queries from optional lists of machines, categories,
 * events, files and users, plus a time range. Each non-empty list becomes an In or Equals
 * condition joined by And. Categories and events are combined according to how their counts match.
 * The result is every clause collected in the builder, each converted with ToRemClause.
 */
using System;
using System.Linq;
using RaldeRen.Runtime.ClauseBuilder;
using RaldeRen.Runtime.ClauseBuilder.Extensions;
using RaldeRen.Runtime.Filter.Extensions;
using RaldeRen.RemoteService;
using static RaldeRen.Runtime.ClauseBuilder.ClauseBuilder<RaldeRen.Runtime.Filter.HistoricalLogEntryColumns>;

namespace RaldeRen.Runtime.Filter
{
    public static class LogFilterClauseBuilder
    {
        /// <summary>
        /// Note the parameter order: maxTime comes before minTime, the reverse of the AddTimeLimits
        /// call below.
        /// </summary>
        public static RemClause[] BuildClauses(string[] categoryNames, string[] clientMachines, string[] eventNames, string[] fileNames, DateTime? maxTime, DateTime? minTime, string[] users)
        {
            var clauseBuilder = Create();

            // Clients
            if (clientMachines.IsNotNullOrEmpty())
            {
                clauseBuilder.And(HistoricalLogEntryColumns.Machine).In(clientMachines);
            }

            // Categories
            if ( categoryNames.IsNotNullOrEmpty())
            {
                // Easy case. We have the same number of category and event names. This also means
                // that we only have one category
                if (eventNames != null && categoryNames.Length == eventNames.Length)
                {
                    // Builds a nested group of (category AND event) pairs joined by Or. For
                    // example, categories [A, A] and events [x, y] give (A and x) or (A and y).
                    clauseBuilder.And((sub) =>
                    {
                        var clbSub = new ClauseBuilder<HistoricalLogEntryColumns>(sub.Clauses);
                        for(int z = 0; z < categoryNames.Length; z++)
                        {
                            clbSub
                                .Or(HistoricalLogEntryColumns.CategoryFullName).Equals(categoryNames[z])
                                .And(HistoricalLogEntryColumns.EventName).Equals(eventNames[z]);
                        }
                    });
                }
                else
                {
                    // The counts differ; with exactly one category, the events can still be added
                    // as a list.
                    if (categoryNames.Length == 1)
                    {
                        clauseBuilder = clauseBuilder.And(HistoricalLogEntryColumns.CategoryFullName).Equals(categoryNames[0]);
                        if (eventNames.IsNotNullOrEmpty())
                        {
                            clauseBuilder = clauseBuilder.And(HistoricalLogEntryColumns.EventName).In(eventNames);
                        }
                    }
                    else
                    {
                        // With several categories and a mismatched event list, the event names are
                        // dropped and only the categories filter.
                        clauseBuilder = clauseBuilder.And(HistoricalLogEntryColumns.CategoryFullName).In(categoryNames);
                    }
                }
            }
            else if (eventNames.IsNotNullOrEmpty())
            {
                // With no categories, the event names alone filter.
                clauseBuilder = clauseBuilder.And(HistoricalLogEntryColumns.EventName).In(eventNames);
            }

            // File names
            if (fileNames.IsNotNullOrEmpty())
            {
                clauseBuilder.And(HistoricalLogEntryColumns.FileName).In(fileNames);
            }

            // Users
            if (users.IsNotNullOrEmpty())
            {
                clauseBuilder.And(HistoricalLogEntryColumns.User).In(users);
            }

            // Time filter
            clauseBuilder.AddTimeLimits(HistoricalLogEntryColumns.Timestamp, minTime, maxTime);

            // Converts every clause in the builder's list, not only the last one added.
            return clauseBuilder.ContainingList.Select(c => c.ToRemClause()).ToArray();
        }
    }
}
