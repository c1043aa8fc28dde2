/*
 * Turns a set of optional alarm-history filter settings into an array of RemClause conditions.
 * Callers set the properties and then call BuildClauses. It appends a condition group to one
 * clause builder over the historical alarm columns for each filter that is set, joining the groups
 * with And, and converts the collected clauses at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.Runtime.ClauseBuilder;
using RaldeRen.Runtime.ClauseBuilder.Extensions;
using RaldeRen.Runtime.Filter.Extensions;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.Filter
{
    public class AlarmFilterClauseBuilder
    {
        /// <summary>
        /// Sentinel meaning "no priority bound", so a real priority of -1 cannot be used as a
        /// bound.
        /// </summary>
        internal const int PrioDefault = -1;

        /// <summary>
        /// Both priority bounds start unset, so a fresh builder does not filter on priority.
        /// </summary>
        public AlarmFilterClauseBuilder()
        {
            MaxPriority = PrioDefault;
            MinPriority = PrioDefault;
        }

        public string[] FileNames { get; set; }

        public string[] DesiredClasses { get; set; }

        public string[] DesiredGroups { get; set; }

        public RemAlarmStates DesiredStates { get; set; }

        public int MaxPriority { get; set; }

        public int MinPriority { get; set; }

        public DateTime MinTime { get; set; }

        public DateTime MaxTime { get; set; }

        public string User { get; set; }

        public string Machine { get; set; }

        /// <summary>
        /// Filters are appended in a fixed order: file names, classes, groups, states, priority,
        /// time, user and machine.
        /// </summary>
        public RemClause[] BuildClauses()
        {
            ClauseBuilder<HistoricalAlarmColumns> builder = ClauseBuilder<HistoricalAlarmColumns>.Create();

            // The file, class and group filters each match their column against the whole array
            // with In, and are skipped when IsNotNullOrEmpty returns false.
            if (FileNames.IsNotNullOrEmpty())
            {
                builder.And(HistoricalAlarmColumns.FileName)
                    .In(FileNames);
            }

            if (DesiredClasses.IsNotNullOrEmpty())
            {
                builder.And(HistoricalAlarmColumns.ClassName)
                    .In(DesiredClasses);
            }

            if (DesiredGroups.IsNotNullOrEmpty())
            {
                builder.And(HistoricalAlarmColumns.GroupFullName)
                    .In(DesiredGroups);
            }

            // Each flag set in DesiredStates adds its own integer code, so Active | Cleared gives
            // In(1, 16); a value of zero adds no state clause.
            if (DesiredStates != 0)
            {
                List<int> states = new List<int>();
                if ((DesiredStates & RemAlarmStates.Active) != 0)
                {
                    states.Add(1);
                }

                if ((DesiredStates & RemAlarmStates.ActiveAck) != 0)
                {
                    states.Add(4);
                }

                if ((DesiredStates & RemAlarmStates.Cleared) != 0)
                {
                    states.Add(16);
                }

                if ((DesiredStates & RemAlarmStates.Inactive) != 0)
                {
                    states.Add(2);
                }

                if ((DesiredStates & RemAlarmStates.InactiveAck) != 0)
                {
                    states.Add(8);
                }

                builder.And(HistoricalAlarmColumns.State)
                    .In(states.ToArray());
            }

            // Only bounds that differ from PrioDefault are used. Min 3 with Max 3 gives Priority
            // == 3, Min 2 with Max 5 gives Priority <= 5 And Priority >= 2, and Max 5 alone gives
            // Priority <= 5.
            if (MinPriority != PrioDefault || MaxPriority != PrioDefault)
            {
                if (MinPriority != PrioDefault && MaxPriority != PrioDefault)
                {
                    if (MinPriority == MaxPriority)
                    {
                        builder.And(HistoricalAlarmColumns.Priority)
                            .Equals(MaxPriority);
                    }
                    else
                    {
                        builder.And(HistoricalAlarmColumns.Priority)
                            .LessOrEquals(MaxPriority)
                            .And(HistoricalAlarmColumns.Priority)
                            .GreaterOrEquals(MinPriority);
                    }
                }
                else if (MaxPriority != PrioDefault)
                {
                    builder.And(HistoricalAlarmColumns.Priority)
                        .LessOrEquals(MaxPriority);
                }
                else
                {
                    builder.And(HistoricalAlarmColumns.Priority)
                        .GreaterOrEquals(MinPriority);
                }
            }

            // Called with both time bounds whatever their values, so a DateTime property that was
            // never set is passed as its default value.
            builder.AddTimeLimits(HistoricalAlarmColumns.Timestamp, MinTime, MaxTime);

            // User and Machine each add an equality clause only when they are not null or empty.
            if (!string.IsNullOrEmpty(User))
            {
                builder.And(HistoricalAlarmColumns.User).Equals(User);
            }

            if (!string.IsNullOrEmpty(Machine))
            {
                builder.And(HistoricalAlarmColumns.Machine).Equals(Machine);
            }

            // Every clause the builder collected is converted with ToRemClause, in the order it
            // was added.
            return builder.ContainingList.Select(clause => clause.ToRemClause()).ToArray();
        }
    }
}
