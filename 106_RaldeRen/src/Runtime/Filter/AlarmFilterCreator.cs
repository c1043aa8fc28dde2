/*
 * Converts remote where clauses on historical alarm columns into an AlarmFilterServer, the
 * settings object for an alarm query. The override here only maps each clause's column to the
 * property it fills. It uses the parameter extensions to read a list, a single value or a min/max
 * range. Properties that no clause touches keep their defaults: empty arrays, -1 priorities,
 * DateTime.MinValue times, and null user and machine.
 */
using System;
using RaldeRen.Runtime.ClauseBuilder;
using RaldeRen.Runtime.Filter.Extensions;
using RaldeRen.RemoteService;
using static RaldeRen.Runtime.ClauseBuilder.ClauseBuilder<RaldeRen.Runtime.Filter.HistoricalAlarmColumns>;

namespace RaldeRen.Runtime.Filter
{
    /// <summary>
    /// Create a <see cref="RaldeRen.RemoteService.RemSQLAlarmFilter"/>
    /// </summary>
    public class AlarmFilterCreator : FilterObjectFactory<HistoricalAlarmColumns, AlarmFilterCreator.AlarmFilterServer>
    {
        /// <summary>
        /// Result object filled clause by clause. The array properties start empty rather than
        /// null, so readers can enumerate them without a null check.
        /// </summary>
        public class AlarmFilterServer
        {
            public string[] DesiredClasses { get; internal set; } = Array.Empty<string>();

            public string[] DesiredGroups { get; internal set; } = Array.Empty<string>();

            public RemAlarmStates[] DesiredStates { get; internal set; } = Array.Empty<RemAlarmStates>();

            public string[] FileNames { get; internal set; } = Array.Empty<string>();

            internal static string[] EmptyArray = new string[] { string.Empty };

            public AlarmFilterServer()
            {
                // -1 marks a priority bound that no clause has set. A Priority clause with only an
                // upper bound leaves MinPriority at -1.
                MinPriority = -1;
                MaxPriority = -1;
            }

            public int MaxPriority { get; internal set; }

            public int MinPriority { get; internal set; }

            public DateTime MinTime { get; set; }

            public DateTime MaxTime { get; set; }

            public string User { get; internal set; }

            public string Machine { get; internal set; }
        }

        /// <summary>
        /// Override of the factory hook: copies one clause's parameters into the property for its
        /// column. Each call assigns, so a second clause on the same list or single-value column
        /// replaces the earlier value instead of merging with it.
        /// </summary>
        protected override void OnSetFilterPropertyValue(HistoricalAlarmColumns column, RemWhereClause whereClause, AlarmFilterServer alarmFilter)
        {
            switch (column)
            {
                case HistoricalAlarmColumns.FileName:
                    alarmFilter.FileNames = whereClause.ToArrayParameter<string>();
                    break;

                case HistoricalAlarmColumns.ClassName:
                    alarmFilter.DesiredClasses = whereClause.ToArrayParameter<string>();
                    break;

                case HistoricalAlarmColumns.GroupFullName:
                    alarmFilter.DesiredGroups = whereClause.ToArrayParameter<string>();
                    break;

                case HistoricalAlarmColumns.Priority:
                    // Only the bounds present in the clause are copied. For example, a clause
                    // giving only Max 500 sets MaxPriority to 500 and keeps MinPriority as it was.
                    var priorityRange = whereClause.ToLimitParameters<int>();
                    if (priorityRange.Max.HasValue)
                    {
                        alarmFilter.MaxPriority = priorityRange.Max.Value;
                    }
                    if (priorityRange.Min.HasValue)
                    {
                        alarmFilter.MinPriority = priorityRange.Min.Value;
                    }
                    break;

                case HistoricalAlarmColumns.Timestamp:
                    // As with priority, an absent bound leaves the time at its previous value,
                    // DateTime.MinValue if never set.
                    var timeRange = whereClause.ToLimitParameters<DateTime>();
                    if (timeRange.Min.HasValue)
                    {
                        alarmFilter.MinTime = timeRange.Min.Value;
                    }
                    if (timeRange.Max.HasValue)
                    {
                        alarmFilter.MaxTime = timeRange.Max.Value;
                    }
                    break;

                case HistoricalAlarmColumns.User:
                    alarmFilter.User = whereClause.ToSingleParameter<string>();
                    break;

                case HistoricalAlarmColumns.Machine:
                    alarmFilter.Machine = whereClause.ToSingleParameter<string>();
                    break;

                case HistoricalAlarmColumns.State:
                    alarmFilter.DesiredStates = whereClause.ToArrayParameter<RemAlarmStates>();
                    break;

                    // Any column without a case here is rejected with NotSupportedException, and
                    // the message includes the clause.
                    default: throw new NotSupportedException($"Statement ist not supported! Column of clause:{whereClause}");
            }
        }
    }
}
