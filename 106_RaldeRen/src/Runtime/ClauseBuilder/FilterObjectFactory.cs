using System;
using System.Collections.Generic;

using RaldeRen.RemoteService;
using RaldeRen.Runtime.ClauseBuilder;

namespace RaldeRen.Runtime.ClauseBuilder
{

    /// <summary>
    /// <para><i>Visualized and .NET2.0</i></para>
    /// <para><i>Version 5.0.4 and higher</i></para>
    /// <para>A <see cref="FilterObjectFactory{TEnum,TFilter}"/> convert a <see cref="ClauseBuilder{TEnum}"/> to a <see cref="Array">TFilter[]</see>.</para>
    /// </summary>
    public abstract class FilterObjectFactory<TEnum, TFilter> where TFilter : new()
    {
        /// <summary>
        /// <para>Converts the specified clauses to the namespace TFilter.</para>
        /// </summary>
        /// <param name="clauses">The clauses.</param>
        public TFilter[] CreateObject(IEnumerable<RemClause> clauses)
        {
            // With no clauses the result still holds one default filter, so callers always get at
            // least one element.
            if (clauses == null)
            {
                return new[] {new TFilter()};
            }
            var list = new List<TFilter>();
            var filter = new TFilter();
            // Each TFilter collects an AND run, and an Or clause starts the next filter, so the
            // result reads as alternatives. For example, A AND B OR C gives [filter{A,B},
            // filter{C}].
            foreach (var remClause in clauses)
            {
                // The split happens before the clause is handled, so the Or clause itself lands in
                // the new filter.
                if (remClause.LogicOperator == RemLogicOperator.Or)
                {
                    list.Add(filter);
                    filter = new TFilter();
                }
                var whereClause = remClause as RemWhereClause;
                if (whereClause != null)
                {
                    var type = GetColumn(whereClause);
                    // A false result from the subclass also closes the current filter, so a split
                    // can happen on an And clause too.
                    if (!this.OnValidateColumnOnFilter(type, filter))
                    {
                        list.Add(filter);
                        filter = new TFilter();
                    }
                    // The value is written to the current filter, which is the new one if a split
                    // just happened.
                    this.OnSetFilterPropertyValue(type, whereClause, filter);
                }
                else
                {
                    var clause = remClause as RemCompositionClause;
                    if (clause != null)
                    {
                        // The base implementation throws NotSupportedException. Subclasses must
                        // override it to accept groups.
                        this.OnHandleCompositionClauses(clause.Clauses, filter);
                    }
                }
            }
            // The last filter is always added, even if no clause was written to it.
            list.Add(filter);
            return list.ToArray();
        }

        
        /// <summary>
        /// <para>Gets the column.</para>
        /// </summary>
        /// <param name="whereClause">The where clause.</param>
        protected TEnum GetColumn(RemWhereClause whereClause)
        {
            // FieldName must exactly match, case included, a member name of TEnum. Otherwise
            // Enum.Parse throws ArgumentException.
            return (TEnum)Enum.Parse(typeof(TEnum), whereClause.FieldName, false);
        }

        /// <summary>
        /// <para>Sets the specific filter <see cref="Array">TFilter</see> property with the value from a <see cref="RemWhereClause"/>.</para>
        /// </summary>
        /// <param name="column">The column.</param>
        /// <param name="whereClause">The where clause.</param>
        /// <param name="filter">The filter.</param>
        protected abstract void OnSetFilterPropertyValue(TEnum column, RemWhereClause whereClause, TFilter filter);

        /// <summary>
        /// <para>Validates the column on <see cref="Array">TFilter</see>.</para>
        /// </summary>
        /// <param name="column">The column.</param>
        /// <param name="filter">The filter.</param>
        protected virtual bool OnValidateColumnOnFilter(TEnum column, TFilter filter)
        {
            // Accepts every column, so by default only Or clauses split filters.
            return true;
        }

        /// <summary>
        /// <para>Handles the composition clauses.</para>
        /// </summary>
        /// <param name="remClause">The REM clause.</param>
        /// <param name="filter">The filter.</param>
        protected virtual void OnHandleCompositionClauses(RemClause[] remClause, TFilter filter)
        {
            throw new NotSupportedException(string.Format("Composite clauses are not supported by the filter ({0}) !", typeof(TFilter)));
        }
	}
}
