/*
 * Maps where clauses on archive-note columns into an ArchiveNotesFilter holding a file name and a
 * From/To range. The range is typed as object because either a time-range clause or a value-range
 * clause can fill it.
 */
namespace RaldeRen.Runtime.Filter
{
    using System;
    using ClauseBuilder;
    using RaldeRen.Runtime.Filter.Extensions;
    using RaldeRen.RemoteService;

    /// <summary>
    /// Create a <see cref="RaldeRen.RemoteService.RemSQLArchiveNotesFilter"/>
    /// </summary>
    public class ArchiveNotesFilterCreator : FilterObjectFactory<ArchiveNotesColumns, ArchiveNotesFilterCreator.ArchiveNotesFilter>
    {
        public class ArchiveNotesFilter
        {
            public string FileName { get; set; }
            
            /// <summary>
            /// Holds a boxed DateTime from a TimeRange clause or a boxed double from a ValueRange
            /// clause. It is null if no lower bound was given.
            /// </summary>
            public object From { get; set; }

            public object To { get; set; }
        }

        protected override void OnSetFilterPropertyValue(ArchiveNotesColumns column, RemWhereClause whereClause, ArchiveNotesFilter filter)
        {
            // There is no default case: other columns are ignored without error.
            switch (column)
            {
                case ArchiveNotesColumns.FileName :
                    filter.FileName = whereClause.ToSingleParameter<string>();
                    break;

                case ArchiveNotesColumns.TimeRange:
                    var timeRange = whereClause.ToLimitParameters<DateTime>();
                    if (timeRange.Min.HasValue)
                    {
                        // Assigning the nullable boxes the inner DateTime, not the Nullable
                        // wrapper.
                        filter.From = timeRange.Min;
                    }
                    if (timeRange.Max.HasValue)
                    {
                        filter.To = timeRange.Max;
                    }
                    break;

                // Shares From and To with TimeRange, so for each bound it carries, whichever of
                // the two clauses is handled last wins.
                case ArchiveNotesColumns.ValueRange:
                    var valueRange = whereClause.ToLimitParameters<double>();
                    if (valueRange.Min.HasValue)
                    {
                        filter.From = valueRange.Min;
                    }
                    if (valueRange.Max.HasValue)
                    {
                        filter.To = valueRange.Max;
                    }
                    break;
             }
        }
    }
}
