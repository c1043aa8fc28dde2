/*
 * Maps where clauses on log-note columns into a LogNotesFilterServer holding one historical id,
 * one user name and a time range. Clauses that carry lists are reduced to their first element.
 */
using System;
using System.Linq;
using RaldeRen.Runtime.ClauseBuilder;
using RaldeRen.Runtime.Filter.Extensions;
using RaldeRen.RemoteService;
using static RaldeRen.Runtime.ClauseBuilder.ClauseBuilder<RaldeRen.Runtime.Filter.HistoricalLogNotesColumns>;

namespace RaldeRen.Runtime.Filter
{

    /// <summary>
    /// Create a <see cref="RemSQLLogNotesFilter"/>
    /// </summary>
    public class LogNotesFilterCreator : FilterObjectFactory<HistoricalLogNotesColumns, LogNotesFilterCreator.LogNotesFilterServer>
    {
        public class LogNotesFilterServer
        {
            public string FileName { get; set; }
            public int? HistoricalId { get; set; }
            public string UserName { get; set; }
            public DateTime MinTime { get; set; }
            public DateTime MaxTime { get; set; }
        }

        protected override void OnSetFilterPropertyValue(HistoricalLogNotesColumns column, RemWhereClause whereClause, LogNotesFilterServer filter)
        {
            // There is no default case: other columns, FileName included, are ignored without
            // error.
            switch (column)
            {
                case HistoricalLogNotesColumns.Id:
                    // FirstOrDefault keeps only the first id. An empty list gives 0, so
                    // HistoricalId becomes 0 rather than staying null.
                    filter.HistoricalId = whereClause.ToArrayParameter<int>().FirstOrDefault();
                    break;

                case HistoricalLogNotesColumns.User :
                    // Only the first user name is kept; an empty list gives null.
                    filter.UserName = whereClause.ToArrayParameter<string>().FirstOrDefault();
                    break;

                case HistoricalLogNotesColumns.Timestamp:
                    // Only the bounds present are copied; the other time keeps its value.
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
            }
        }
     }
}
