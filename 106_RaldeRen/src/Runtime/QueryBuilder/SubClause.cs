namespace RaldeRen.Runtime.QueryBuilder
{
    /// <summary>
    /// SubClause used for enhancing a <see cref="WhereClause"/>.
    /// </summary>
    public class SubClause : ISubClause
    {
        /// <summary>
        /// Gets or sets the logic operator how the current clause should be added to the previous clauses.
        /// </summary>
        /// <value>
        /// The logic operator.
        /// </value>
        public LogicOperator LogicOperator { get; set; }
        /// <summary>
        /// Gets or sets the comparison operator on how the current clause should be added to the <see cref="WhereClause"/>.
        /// </summary>
        /// <value>
        /// The comparison operator.
        /// </value>
        public Comparison ComparisonOperator { get; set; }
        /// <summary>
        /// Gets or sets the value to compare with.
        /// </summary>
        /// <value>
        /// The value to use with this clause.
        /// </value>
        public object Value { get; set; }
    }
}
