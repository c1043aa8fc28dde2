using System.Diagnostics;

using RaldeRen.RemoteService;
using RaldeRen.Runtime.ClauseBuilder;
using System.Collections.Generic;
using System;

namespace RaldeRen.Runtime.ClauseBuilder
{
    /// <summary>
    /// <para><i>Visualized and .NET2.0</i></para>
    /// <para><i>Version 5.0.4 and higher</i></para>
    /// <para>A <see cref="CompositionClauseBuilder{TEnum}"/> provides complex functions to build a <see cref="RemWhereClause[]" /> for <see cref="RemFilter" />.</para>
    /// </summary>
    /// <example>
    /// <code>
    /// var clauseBuilder = ClauseBuilder.Create();
    /// clauseBuilder.And(s=>s.Where(column).Equals).And(s => s.Where(column).Equals);
    /// clauseBuilder.And(subclause1 => subclause1.Where(column).Equals).Or(subclause1 => subclause1.Equals)
    ///                 .ToSqlString();
    /// clauseBuilder.Or(subclause2 => subclause2.Where(column).Equals)
    ///                 .ToSqlString();
    /// clauseBuilder.And(subclause1 => subclause1.Where(column).Equals)
    ///                 .And(subclause1 => subclause1.Equals)
    ///                 .ToSqlString();
    /// clauseBuilder.ToSqlString();
    /// </code>
    /// <para>Produces the Sql string: </para>
    /// <code> 
    /// VP > 12 AND TimeStamp > '2010/30/01' OR Time < '2010/30/01' OR (Time < '2010/30/01') AND (Time < '2010/30/01') OR (Time < '2010/30/01')  
    /// </code>
    /// <para>To perform an array comparison e.g. IN x IN (0,5,6,8,9)</para>
    /// <code>
    /// string sql =  ClauseBuilder.Create().And(Column.Column1).In(new []{0,5,6,8,9}).ToString());
    /// </code>
    /// </example>
    /// <example>
    /// <code>
    /// RemWhereClause[] whereClauses =  ClauseBuilder.Create().And(Column.Column1).In(new []{0,5,6,8,9}).ToRemClauses();
    /// </code>
    /// </example>
    [DebuggerDisplay("{SqlSubString}")]
    public class CompositionClauseBuilder<TEnum> : CompositionClause
        where TEnum : IConvertible
    {
        /// <summary>
        /// Create a new <see cref="CompositionClauseBuilder{TEnum}"/> and adds itself to the <paramref name="list"/>.
        /// </summary>
        /// <param name="list">A list containing clauses</param>
        public CompositionClauseBuilder(IList<Clause> list)
        {
            // The builder adds itself to the outer list here, so the group takes its place in the
            // outer order before any sub-clause exists. Sub-clauses go into the empty list the
            // base constructor creates.
            list.Add(this); // is a placeholder wich will recive the sub clauses
        }

		#region starter methods

        /// <summary>
        /// <para>Starts a new <see cref="WhereClauseBuilder{TEnum}"/>.</para>
        /// </summary>
        /// <param name="column"></param>
        public WhereClauseBuilder<TEnum> Where(TEnum column)
        {
            // The new where clause joins this group's Clauses, not the outer list. Repeated calls
            // append in call order. Unlike ClauseBuilder, no First operator is forced for the
            // group's first member.
            return new WhereClauseBuilder<TEnum>(column, this.Clauses);
        }

		#endregion

		#region overrides

        /// <summary>
        /// Gets the sql sub-<see cref="string"/> of this clause.
        /// </summary>
        public string SqlSubString
        {
            [DebuggerStepThrough]
            get
            {
                // Renders only the group's contents, without parentheses. The outer ToSqlString
                // adds those when it renders the group.
                return SqlFormatter.ToSqlString(this.Clauses);
            }
        }

        #endregion

        /// <summary>
        /// Runs the specified compositon clause action.
        /// </summary>
        /// <param name="compositonClauseAction">The compositon clause action.</param>
        internal void RunAction(Action<CompositionClauseBuilder<TEnum>> compositonClauseAction)
        {
            // Runs synchronously with this builder as its argument. A null action throws
            // NullReferenceException, and the group is already in the outer list by then.
            compositonClauseAction.Invoke(this);
        }
	}
}
