using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.Runtime.QueryBuilder
{
    /// <summary>
    /// Statement array for where and having clause.
    /// </summary>
    public class WhereStatementArray : IWhereStatementCollection
    {
        /// <summary>
        /// The outer array holds the levels, and each inner array holds the clauses of one level.
        /// </summary>
        IWhereClause[][] statements;
        /// <summary>
        /// Initializes a new instance of the <see cref="WhereStatementArray"/> class.
        /// </summary>
        /// <param name="statements">The statements.</param>
        public WhereStatementArray(IWhereClause[][] statements)
        {
            // The array is stored by reference, so later changes to it by the caller show through.
            this.statements = statements;
        }

        /// <summary>
        /// Gets the number of collections.
        /// </summary>
        public int ClauseLevels
        {
            get { return this.statements.Length; }
        }

        IEnumerator<IEnumerable<IWhereClause>> IEnumerable<IEnumerable<IWhereClause>>.GetEnumerator()
        {
            // Each inner IWhereClause[] already is an IEnumerable<IWhereClause>, so Cast only
            // changes the static type.
            return this.statements.Cast<IEnumerable<IWhereClause>>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.statements.GetEnumerator();
        }
    }

    /// <summary>
    /// Statement collection for where and having clause.
    /// </summary>
    public class WhereStatementCollection : List<List<WhereClause>>, IWhereStatementCollection
    {
        /// <summary>
        /// Gets the number of collections.
        /// </summary>
        public int ClauseLevels
        {
            // This counts levels (inner lists), not clauses.
            get { return this.Count; }
        }

        IEnumerator<IEnumerable<IWhereClause>> IEnumerable<IEnumerable<IWhereClause>>.GetEnumerator()
        {
            return this.Select((List<WhereClause> itm) => itm.Cast<IWhereClause>()).GetEnumerator();
        }

        /// <summary>
        /// Adds the clause to the given level (1 is the first); clauses of one level are joined by
        /// AND, the levels by OR. A level one above the last opens a new level.
        /// </summary>
        public void Add(WhereClause clause, int level)
        {
            if (level < 1 || level > this.Count + 1)
            {
                throw new System.ArgumentOutOfRangeException(nameof(level), "Level " + level + " not allowed because level " + (level - 1) + " does not exist.");
            }
            if (level > this.Count)
            {
                this.Add(new List<WhereClause>());
            }
            this[level - 1].Add(clause);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // This binds to the public List<T>.GetEnumerator, not to this method. Non-generic
            // enumeration therefore yields the inner List<WhereClause> objects.
            return this.GetEnumerator();
        }
    }
}
