/*
 * Collects trend names, a file name and a time range in settable properties. When BuildClauses is
 * called, it turns them into remote clauses for trend sample queries.
 */
using System;
using System.Linq;
using RaldeRen.Runtime.ClauseBuilder;
using RaldeRen.Runtime.ClauseBuilder.Extensions;
using RaldeRen.Runtime.Filter.Extensions;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.Filter
{
    public class TrendFilterClauseBuilder
    {       
        public string[] TrendNames { get; set; }

        public DateTime MinTime { get; set; }

        public DateTime MaxTime { get; set; }

        public string FileName { get; set; }

        // Build filter clauses for the ArchiveValuesSqlDatasetProvider
        public RemClause[] BuildClauses()
        {
            var clauseBuilder = ClauseBuilder<TrendSampleColumns>.Create();

            // A null or empty file name adds no condition.
            if (!string.IsNullOrEmpty(FileName))
            {
                clauseBuilder.And(TrendSampleColumns.FileName).Equals(FileName);
            }
            
            if (TrendNames != null)
            {
                // One name uses Equals and several use In; a non-null empty array also goes to the
                // In branch.
                if (TrendNames.Length == 1)
                {
                    clauseBuilder.And(TrendSampleColumns.Trend).Equals(TrendNames[0]);
                }
                else
                {
                    clauseBuilder.And(TrendSampleColumns.Trend).In(TrendNames);
                }
            }

            // DateTime.MinValue, the default, counts as unset and is passed as null. For example,
            // leaving MinTime unset and setting MaxTime gives only an upper limit.
            clauseBuilder.AddTimeLimits(TrendSampleColumns.Timestamp, 
                                        (MinTime != DateTime.MinValue) ? new DateTime?(MinTime) : null, 
                                        (MaxTime != DateTime.MinValue) ? new DateTime?(MaxTime) : null);

            return clauseBuilder.ContainingList.Select(clause => clause.ToRemClause()).ToArray();
        }
    }
}
