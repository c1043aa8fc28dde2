/*
 * An extra comparison joined to its where clause by And or Or.
 */
using System;

namespace RaldeRen.Runtime.QueryBuilder
{
    public interface ISubClause
    {
        Comparison ComparisonOperator { get; }
        LogicOperator LogicOperator { get; }
        object Value { get; set; }
    }
}
