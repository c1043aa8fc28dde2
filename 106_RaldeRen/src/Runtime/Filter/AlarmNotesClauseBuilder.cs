/*
 * Builds remote clause arrays for alarm-note queries, either from an optional user plus a time
 * range or from a single alarm state id.
 */
using System;
using RaldeRen.Runtime.ClauseBuilder;
using RaldeRen.Runtime.Filter.Extensions;
using RaldeRen.RemoteService;
using static RaldeRen.Runtime.ClauseBuilder.ClauseBuilder<RaldeRen.Runtime.Filter.HistoricalAlarmNotesColumns>;
using static RaldeRen.Runtime.ClauseBuilder.Filter;

namespace RaldeRen.Runtime.Filter
{
    public static class AlarmNotesClauseBuilder
    {
        // Build filter clauses for the AlarmSqlDatasetProvider
        public static RemClause[] BuildClauses(string userName, DateTime minTime, DateTime maxTime)
        {
            var builder = Create();

            // A null or empty user name adds no user condition, so notes from all users match.
            if (!string.IsNullOrEmpty(userName))
            {
                builder = builder.And(HistoricalAlarmNotesColumns.User).Equals(userName);
            }

            // The time limits are added on every call, even when the bounds are default DateTime
            // values.
            builder.AddTimeLimits(HistoricalAlarmNotesColumns.Timestamp, minTime, maxTime);

            return builder.ToRemClauses();
        }

        // Build filter clauses for the AlarmHistoricalNoteSqlDatasetProvider
        public static RemClause[] BuildClauses(int alarmId)
        {
            // Exactly one condition: the StateId column equals the given id.
            var builder = Where(HistoricalAlarmNotesColumns.StateId).Equals(alarmId);

            return builder.ToRemClauses();
        }
    }
}
