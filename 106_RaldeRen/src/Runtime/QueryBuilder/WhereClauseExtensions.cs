namespace RaldeRen.Runtime.QueryBuilder
{
    /// <summary>
    /// Some comfortable extension methods to allow easy <see cref="SelectQuery"/> creation.
    /// </summary>
    public static class WhereClauseExtensions
    {
        /// <summary>
        /// Adds a subclause to the <paramref name="clause"/> to enhance the original clause.
        /// </summary>
        /// <param name="clause">The clause to add the subclause to.</param>
        /// <param name="logic">The logic how the current clause should be added to the previous clauses.</param>
        /// <param name="compareOperator">The comparison operator to use for the value.</param>
        /// <param name="compareValue">The value that should be compared with.</param>
        /// <example>
        /// var clause = selectQuery.Where("col1", Comparison.Greater, 12);
        /// clause.AddClause(LogicOperator.And, Comparison.Lees, 88);
        /// </example>
        public static void AddClause(this WhereClause clause, LogicOperator logic, Comparison compareOperator, object compareValue)
        {
            // A sub clause has no field of its own. It only stores operator, logic and value
            // beside its parent clause. Sub clauses are appended in call order.
            clause.SubClauses.Add(new SubClause { ComparisonOperator = compareOperator, LogicOperator = logic, Value = compareValue });
        }
    }
}
