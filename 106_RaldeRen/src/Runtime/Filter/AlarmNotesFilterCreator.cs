/*
 * Turns where clauses on alarm-note columns into an AlarmNotesSqlFilter, which holds either a user
 * and a time range or an alarm id. The validation override reads what the filter already holds, so
 * the order of clauses matters. A user clause passes only while no time or user is set. Time and
 * state-id clauses pass only while no alarm id is set. The property-setting override then copies
 * each clause's parameters.
 */
using System;
using RaldeRen.Runtime.ClauseBuilder;
using RaldeRen.Runtime.Filter.Extensions;
using RaldeRen.RemoteService;
using static RaldeRen.Runtime.ClauseBuilder.ClauseBuilder<RaldeRen.Runtime.Filter.HistoricalAlarmNotesColumns>;

namespace RaldeRen.Runtime.Filter
{

    /// <summary>
    /// Create a <see cref="RaldeRen.RemoteService.RemSQLAlarmNotesFilter"/>
    /// </summary>
    public class AlarmNotesFilterCreator : FilterObjectFactory<HistoricalAlarmNotesColumns, AlarmNotesFilterCreator.AlarmNotesSqlFilter>
    {
        /// <summary>
        /// Nullable members stay null until a matching clause sets them; validation uses this to
        /// tell set from unset.
        /// </summary>
        public class AlarmNotesSqlFilter
        {
            public string UserName { get; set; }
            public DateTime? MinTime { get; set; }
            public DateTime? MaxTime { get; set; }
            public int? AlarmId { get; set; }
        }

        protected override bool OnValidateColumnOnFilter(HistoricalAlarmNotesColumns column, AlarmNotesSqlFilter filter)
        {
            switch (column)
            {
                case HistoricalAlarmNotesColumns.User:
                    // For example, if a Timestamp clause has already set MinTime, a following User
                    // clause returns false. User first, then Timestamp, passes both checks.
                    return (!filter.MaxTime.HasValue 
                        && !filter.MinTime.HasValue
                        && filter.UserName == null);

                case HistoricalAlarmNotesColumns.Timestamp:
                case HistoricalAlarmNotesColumns.StateId:
                    // Once an alarm id is present, further time or state-id clauses are refused.
                    return !filter.AlarmId.HasValue;
            }

            // Columns without a case here fall back to the base rule.
            return base.OnValidateColumnOnFilter(column, filter);
        }

        protected override void OnSetFilterPropertyValue(HistoricalAlarmNotesColumns column, RemWhereClause whereClause, AlarmNotesFilterCreator.AlarmNotesSqlFilter filter)
        {
            switch (column)
            {
                case HistoricalAlarmNotesColumns.User :
                    filter.UserName = whereClause.ToSingleParameter<string>();
                    break;

                case HistoricalAlarmNotesColumns.Timestamp:
                    // Only the bounds present are copied; an absent bound leaves its property
                    // null.
                    var timeRange = whereClause.ToLimitParameters<System.DateTime>();
                    if (timeRange.Min.HasValue)
                    {
                        filter.MinTime = timeRange.Min.Value;
                    }
                    if (timeRange.Max.HasValue)
                    {
                        filter.MaxTime = timeRange.Max.Value;
                    }
                    break;

                case HistoricalAlarmNotesColumns.StateId:
                    filter.AlarmId = whereClause.ToSingleParameter<int>();
                    break;

                default:
                    // Columns without a case throw NotSupportedException.
                    throw new NotSupportedException($"Statement ist not supported! Column of clause:{whereClause}");
            }
        }
    }
}
