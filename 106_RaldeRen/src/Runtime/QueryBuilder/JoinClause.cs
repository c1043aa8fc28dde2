namespace RaldeRen.Runtime.QueryBuilder
{
    /// <summary>
    /// Join clause for the query builder.
    /// </summary>
    public class JoinClause : IJoinClause
    {
        /// <summary>
        /// Gets or sets the type of join to be used.
        /// </summary>
        /// <value>
        /// The join type.
        /// </value>
        public JoinType JoinType { get; set; }

        /// <summary>
        /// Gets or sets the sub-select-query on the right side of the join clause.
        /// </summary>
        /// <value>
        /// The join table selected by executing the sub-query.
        /// </value>
        public SelectQuery Select { get; set; }

        /// <summary>
        /// Gets or sets the name of the <see cref="JoinClause.ToTable"/> on which to join on by using the <see cref="JoinClause.ToColumn"/>.
        /// </summary>
        /// <value>
        /// From table name.
        /// </value>
        public string FromTable { get; set; }

        /// <summary>
        /// Gets or sets the name of the column in <see cref="JoinClause.ToTable"/> to join with.
        /// </summary>
        /// <value>
        /// From column name.
        /// </value>
        public string FromColumn { get; set; }

        /// <summary>
        /// Gets or sets the comparison operator to use to compare the <see cref="JoinClause.FromTable"/> and <see cref="JoinClause.FromColumn"/>
        /// with the <see cref="JoinClause.ToTable"/> and <see cref="JoinClause.ToColumn"/>.
        /// </summary>
        /// <value>
        /// The comparison operator used for joining.
        /// </value>
        public Comparison ComparisonOperator { get; set; }

        /// <summary>
        /// Gets or sets the name of the table on which <see cref="JoinClause.FromTable"/> should be joined on the using <see cref="JoinClause.FromColumn"/>.
        /// </summary>
        /// <value>
        /// To table name.
        /// </value>
        public string ToTable { get; set; }

        /// <summary>
        /// Gets or sets the name of the column in <see cref="JoinClause.FromTable"/> to join with.
        /// </summary>
        /// <value>
        /// To column name.
        /// </value>
        public string ToColumn { get; set; }
        
        /// <summary>
        /// This exposes the same SelectQuery instance, not a copy, so later changes to the sub
        /// query show through. It is null for a plain table join, since only the sub-select Join
        /// overloads set Select.
        /// </summary>
        ISelectQuery IJoinClause.Select
        {
            get { return this.Select; }
        }
    }
}
