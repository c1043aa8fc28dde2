/*
 * One condition on FieldName with an operator and a value, optionally negated and extended by
 * And/Or sub-clauses.
 */
using System;
using System.Collections.Generic;

namespace RaldeRen.Runtime.QueryBuilder
{
    public interface IWhereClause
    {
        Comparison ComparisonOperator { get; }
        string FieldName { get; set; }
        IEnumerable<ISubClause> SubClauses { get; }
        object Value { get; set; }
        bool Not { get; }
    }
}
