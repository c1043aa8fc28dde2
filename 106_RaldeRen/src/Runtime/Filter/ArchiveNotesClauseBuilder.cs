/*
 * Builds remote clauses for archive-note queries: an optional file-name match plus time limits on
 * the TimeRange column.
 */
using System;
using RaldeRen.Runtime.ClauseBuilder;
using RaldeRen.Runtime.Filter.Extensions;
using RaldeRen.RemoteService;
using static RaldeRen.Runtime.ClauseBuilder.ClauseBuilder<RaldeRen.Runtime.Filter.ArchiveNotesColumns>;
using static RaldeRen.Runtime.ClauseBuilder.Filter;

namespace RaldeRen.Runtime.Filter
{
    public static class ArchiveNotesClauseBuilder
    {
        public static RemClause[] BuildClauses(string fileName, DateTime minTime, DateTime maxTime)
        {
            var builder = Create();

            // A null or empty file name adds no condition; the time limits are added regardless.
            if (!string.IsNullOrEmpty(fileName))
            {
                builder = builder.And(ArchiveNotesColumns.FileName).Equals(fileName);
            }

            builder.AddTimeLimits(ArchiveNotesColumns.TimeRange, minTime, maxTime);

            return builder.ToRemClauses();
        }
    }
}
