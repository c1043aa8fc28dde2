/*
 * Builds remote clauses for log-note queries, either from optional id and user lists plus a time
 * range, or as a single id match.
 */
using System;
using RaldeRen.Runtime.ClauseBuilder;
using RaldeRen.Runtime.Filter.Extensions;
using RaldeRen.RemoteService;
using static RaldeRen.Runtime.ClauseBuilder.ClauseBuilder<RaldeRen.Runtime.Filter.HistoricalLogNotesColumns>;
using static RaldeRen.Runtime.ClauseBuilder.Filter;

namespace RaldeRen.Runtime.Filter
{
    public static class LogNotesClauseBuilder
    {
        // Build filter clauses for the LogSqlDatasetProvider
        public static RemClause[] BuildClauses(int[] historicalId, string[] userNames, DateTime minTime, DateTime maxTime)
        {
            // Qualified because name lookup finds this class's own Create(int) first, which hides
            // the statically imported Create().
            var builder = ClauseBuilder<HistoricalLogNotesColumns>.Create();

            // Null or empty lists add no condition; the time limits are added regardless.
            if (historicalId.IsNotNullOrEmpty())
            {
                builder.And(HistoricalLogNotesColumns.Id).In(historicalId);
            }

            if (userNames.IsNotNullOrEmpty())
            {
                builder.And(HistoricalLogNotesColumns.User).In(userNames);
            }

            builder.AddTimeLimits(HistoricalLogNotesColumns.Timestamp, minTime, maxTime);

            return builder.ToRemClauses();
        }

        // Build filter clauses for the LogHistoricalNoteSqlDatasetProvider
        public static RemClause[] Create(int historicalId)
        {
            // One condition: Id equals the given historical id.
            var builder = Where(HistoricalLogNotesColumns.Id).Equals(historicalId);

            return builder.ToRemClauses();
        }
    }
}
