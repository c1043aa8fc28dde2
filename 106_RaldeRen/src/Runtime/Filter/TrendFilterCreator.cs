/*
 * Maps where clauses on trend sample columns into a TrendFilter of file names, trend names and a
 * time range; State clauses are accepted but ignored.
 */
namespace RaldeRen.Runtime.Filter
{
    using System;
    using RaldeRen.Runtime.ClauseBuilder;
    using RaldeRen.Runtime.Filter.Extensions;
    using RaldeRen.RemoteService;

    /// <summary>
    /// Create a <see cref="RaldeRen.RemoteService.RemSQLTrendSampleFilter"/>
    /// </summary>
    public class TrendFilterCreator : FilterObjectFactory<TrendSampleColumns, TrendFilterCreator.TrendFilter>
    {
        public class TrendFilter
        {
            public string[] FileNames { get; set; }

            public string[] TrendNames { get; set; }

            public DateTime MinTime { get; set; }

            public DateTime MaxTime { get; set; }
        }

        /// <summary>
        /// The arrays stay null unless a clause sets them, and the times default to
        /// DateTime.MinValue. Each call assigns, so a repeated column replaces the earlier value.
        /// </summary>
        protected override void OnSetFilterPropertyValue(TrendSampleColumns column, RemWhereClause whereClause, TrendFilter filter)
        {
            switch (column)
            {
                case TrendSampleColumns.FileName:
                    filter.FileNames = whereClause.ToArrayParameter<string>();
                    break;

                case TrendSampleColumns.Trend:
                    filter.TrendNames = whereClause.ToArrayParameter<string>();
                    break;

                case TrendSampleColumns.Timestamp:
                    // Only the bounds present in the clause are copied.
                    var timeRange = whereClause.ToLimitParameters<DateTime>();
                    if (timeRange.Min.HasValue)
                    {
                        filter.MinTime = timeRange.Min.Value;
                    }

                    if (timeRange.Max.HasValue)
                    {
                        filter.MaxTime = timeRange.Max.Value;
                    }

                    break;
                // State clauses are accepted, so they do not throw, but they change nothing in the
                // filter.
                case TrendSampleColumns.State:
                    break;
                // Any other column throws NotSupportedException, and the message includes the
                // clause.
                default: throw new NotSupportedException($"Statement ist not supported! Column of clause:{whereClause}");
            }
        }
    }
}
