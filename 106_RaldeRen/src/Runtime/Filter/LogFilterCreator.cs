/*
 * Turns where clauses on log columns into a LogFilterServer of category, event, machine, file and
 * user lists plus a time range. Simple clauses go through the property-setting override.
 * Composition clauses, which carry the Or'ed category/event combinations, go to a nested factory
 * that reads each combination into a CatEvtFilter. These are flattened into equal-length
 * CategoryNames and EventNames arrays. LogFilterClauseBuilder's paired branch turns that form back
 * into (category and event) groups.
 */
using System;
using System.Collections.Generic;
using RaldeRen.Runtime.ClauseBuilder;
using RaldeRen.Runtime.Filter.Extensions;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.Filter
{

    /// <summary>
    /// Create a <see cref="RaldeRen.RemoteService.RemSQLLogFilter"/>
    /// </summary>
    public class LogFilterCreator : FilterObjectFactory<HistoricalLogEntryColumns, LogFilterCreator.LogFilterServer>
    {
        /// <summary>
        /// Reads the clauses of one combination as a category with its event names; only those two
        /// columns are accepted.
        /// </summary>
        internal class CatEvtFilterCreator : FilterObjectFactory<HistoricalLogEntryColumns, CatEvtFilterCreator.CatEvtFilter>
        {
            internal class CatEvtFilter
            {
                public string CategoryName { get; internal set; }

                public string[] EventNames { get; internal set; }
            }

            protected override void OnSetFilterPropertyValue(HistoricalLogEntryColumns column, RemWhereClause whereClause, CatEvtFilter filter)
            {
                switch (column)
                {
                    case HistoricalLogEntryColumns.CategoryFullName:
                        filter.CategoryName = whereClause.ToSingleParameter<string>();
                        break;

                    case HistoricalLogEntryColumns.EventName:
                        filter.EventNames = whereClause.ToArrayParameter<string>();
                        break;

                    // Any other column inside a category/event group throws
                    // ArgumentOutOfRangeException.
                    default: throw new ArgumentOutOfRangeException(nameof(column));
                }
            }
        }

        /// <summary>
        /// Every property stays null, or DateTime.MinValue for the times, until a clause sets it.
        /// </summary>
        public class LogFilterServer
        {
            public string[] CategoryNames { get; internal set; }

            public string[] ClientMachines { get; internal set; }

            public string[] EventNames { get; internal set; }

            public string[] FileNames { get; internal set; }

            public DateTime MaxTime { get; internal set; }

            public DateTime MinTime { get; internal set; }

            public string[] Users { get; internal set; }
        }

        protected override void OnHandleCompositionClauses(RemClause[] remClause, LogFilterServer filter)
        {
            // Handling OR filters with multiple permutations creates a pretty nasty where clause when done naive.
            // Instead we parse all factors and feed them to filter creation again to sort them out.
            var catEvtCreator = new CatEvtFilterCreator();
            // Each item is one category together with the event names it was combined with.
            var catEvtFilter = catEvtCreator.CreateObject(remClause);
            var catList = new List<string>();
            var eventList = new List<string>();
            // Categories without event names are kept as a single pair with a null event name.
            foreach (var sub in catEvtFilter)
            {
                // For example, {A, [x, y]} and {B, no events} give categories [A, A, B] and events
                // [x, y, null], so index i in both arrays forms one pair.
                foreach (var ev in sub.EventNames ?? new string[] { null })
                {
                    catList.Add(sub.CategoryName);
                    eventList.Add(ev);
                }
            }
            // Replaces any category or event lists already set from plain clauses.
            filter.CategoryNames = catList.ToArray();
            filter.EventNames = eventList.ToArray();
        }

        protected override void OnSetFilterPropertyValue(HistoricalLogEntryColumns column, RemWhereClause whereClause, LogFilterServer filter)
        {
            switch (column)
            {
                case HistoricalLogEntryColumns.CategoryFullName:
                    filter.CategoryNames = whereClause.ToArrayParameter<string>();
                    break;

                case HistoricalLogEntryColumns.EventName:
                    filter.EventNames = whereClause.ToArrayParameter<string>();
                    break;

                case HistoricalLogEntryColumns.Timestamp:
                    // Only the bounds present in the clause are copied.
                    var range = whereClause.ToLimitParameters<DateTime>();
                    if (range.Min.HasValue)
                    {
                        filter.MinTime = range.Min.Value;
                    }
                    if (range.Max.HasValue)
                    {
                        filter.MaxTime = range.Max.Value;
                    }
                    break;

                case HistoricalLogEntryColumns.User:
                    filter.Users = whereClause.ToArrayParameter<string>();
                    break;

                case HistoricalLogEntryColumns.Machine:
                    filter.ClientMachines = whereClause.ToArrayParameter<string>();
                    break;

                case HistoricalLogEntryColumns.FileName:
                    filter.FileNames = whereClause.ToArrayParameter<string>();
                    break;

                    // Columns without a case throw ArgumentOutOfRangeException.
                    default: throw new ArgumentOutOfRangeException(nameof(column));
            }
        }
    }
}
