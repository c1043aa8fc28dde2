/*
 * One join of a select query: it links FromTable.FromColumn to ToTable.ToColumn by a comparison
 * and a JoinType.
 */
using System;

namespace RaldeRen.Runtime.QueryBuilder
{
    public interface IJoinClause
    {
        Comparison ComparisonOperator { get; }
        ISelectQuery Select { get; }
        string FromColumn { get; }
        string FromTable { get; }
        JoinType JoinType { get; }
        string ToColumn { get; }
        string ToTable { get; }
    }
}
