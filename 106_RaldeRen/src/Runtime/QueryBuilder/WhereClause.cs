using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.Runtime.QueryBuilder
{
    /// <summary>
    /// Represents a where clause of a sql query.
    /// </summary>
    public class WhereClause : IWhereClause
    {
        public WhereClause()
        {
            // SubClauses is created here and has a private setter, so it is never null. Callers
            // add to this list rather than replacing it.
            this.SubClauses = new List<SubClause>();
        }

        /// <summary>
        /// Gets the sub clauses for enhancing the original clause.
        /// </summary>
        /// <value>
        /// The sub clauses to compare with.
        /// </value>
        /// <remarks>
        /// The sub clauses are compared with this clause by evaluating the sub calues first and then the original clues.
        /// This means that you can not exactly control how the logic operators are used between this clause and a sub clause.
        /// This is so, since by using this structure you don't need to add another where clause as a sub clause is enough and so you keep the inner logic always in the same clause.
        /// </remarks>
        public List<SubClause> SubClauses { get; private set; }
        /// <summary>
        /// Gets or sets the name of the field to create the comparison on.
        /// </summary>
        /// <value>
        /// The name of the field.
        /// </value>
        public string FieldName { get; set; }
        /// <summary>
        /// Gets or sets the comparison operator to use for the comparison between this clause and <see cref="WhereClause.Value"/> or a <see cref="SubClause"/>.
        /// </summary>
        /// <value>
        /// The comparison operator.
        /// </value>
        public Comparison ComparisonOperator { get; set; }

        /// <summary>
        /// Gets or sets whether the comparison of this clause shoudl be negated by using a NOT clause.
        /// </summary>
        /// <value>
        ///   <c>true</c> if negated; otherwise, <c>false</c>.
        /// </value>
        public bool Not { get; set; }

        /// <summary>
        /// Gets or sets the the value to use for the comparison with <see cref="WhereClause.FieldName"/>.
        /// </summary>
        /// <value>
        /// The value to compare with.
        /// </value>
        public object Value { get; set; }

        IEnumerable<ISubClause> IWhereClause.SubClauses
        {
            // Cast is lazy and wraps the live list, so sub clauses added later are visible through
            // the interface.
            get { return SubClauses.Cast<ISubClause>();  }
        }
    }
}
