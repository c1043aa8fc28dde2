using System;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.ClauseBuilder;
using System.Collections.Generic;
using System.Diagnostics;

namespace RaldeRen.Runtime.ClauseBuilder
{
    /// <summary>
    /// <para><i>Visualized and .NET2.0</i></para>
    /// <para><i>Version 5.0.4 and higher</i></para>
    /// <para>A <see cref="WhereClauseBuilder{TEnum}"/> provides basic functions to build a <see cref="RemWhereClause[]" /> for <see cref="RemFilter" />.</para>
    /// </summary>
    /// <example>
    /// <code>
    /// string sql = ClauseBuilder.Create()
    ///              .And(Column.VP).GreaterOrEquals(12)
    ///              .And(Column.TimeStamp).GreaterThan(DateTime.Now)
    ///              .Or().GreaterOrEquals()
    ///              .Or(s => s.LessThan())
    ///              .And(s => s.LessThan())
    ///              .ToString());
    /// </code>
    /// <para>Producess the Sql string: </para>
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
    /// <seealso cref="WhereClauseBuilder{TEnum}"/>
    /// <seealso cref="CompositionClauseBuilder{TEnum}"/>
    /// <seealso cref="FilterObjectFactory{TEnum,TFilter}"/>
    [DebuggerDisplay("{SqlString}", Name = "{Type}")]
    public class WhereClauseBuilder<TEnum> : WhereClause
        where TEnum : IConvertible
    {
        /// <summary>
        /// A standalone clause in a fresh list of its own. It is the first entry, but its
        /// LogicOperator keeps the default value rather than First.
        /// </summary>
        internal WhereClauseBuilder(TEnum fieldName)
            : this(fieldName, new List<Clause>())
        {
        }

        /// <summary>
        /// <para>Gets the list that is containing the <see cref="WhereClause">where clauses</see>.</para>
        /// </summary>
        public IList<Clause> ContainingList { get; private set; }

        internal WhereClauseBuilder(TEnum fieldName, IList<Clause> containingList)
        {
            // For an enum column, ToString gives the member name. FilterObjectFactory.GetColumn
            // parses that name back, so the two must stay consistent.
            this.FieldName = fieldName.ToString();
            this.ContainingList = containingList;
            // The clause adds itself before any comparison is set, so the list order is the order
            // in which the clauses were created.
            this.ContainingList.Add(this);
        }

		#region protected members

        /// <summary>
        /// <para>Handles the setting of a comparison operator and a value.</para>
        /// </summary>
        /// <param name="comparison">The comparison.</param>
        /// <param name="value">The value.</param>
        protected virtual ClauseBuilder<TEnum> OnSetComparisonAndValue(RemComparison comparison, object value)
        {
            // Changes this clause where it sits in the list. A second comparison call overwrites
            // the first instead of adding a clause.
            this.ComparisonOperator = comparison;
            this.Value = value;
            // A new builder over the same list, so a following And/Or appends after this clause.
            return new ClauseBuilder<TEnum>(this.ContainingList);
        }

		#endregion


		#region overrides

        /// <summary>
        /// Performs a comparison of VP(0,5,6,9,10) => 
        /// </summary>
        /// <example>C# <code>TimeStamp > '2010/02/30 17:00:00'</code>
        /// Visual Basic <code>TimeStamp > '2010/02/30 17:00:00'</code>
        /// </example>
        /// <param name="value"></param>
        /// <seealso cref="RemComparison.Equals"/>
        public ClauseBuilder<TEnum> Equals(Object value)
        {
            // This hides object.Equals(object). Through a WhereClauseBuilder reference it sets the
            // comparison and returns a builder; through an object or WhereClause reference, the
            // inherited equality test runs instead.
            return this.OnSetComparisonAndValue(RemComparison.Equals, value);
        }

        /// <summary>
        /// Performs a comparison of VP(0,5,6,9,10) => 
        /// </summary>
        /// <example>C# <code>TimeStamp > '2010/02/30 17:00:00'</code>
        /// Visual Basic <code>TimeStamp > '2010/02/30 17:00:00'</code>
        /// </example>
        /// <param name="value"></param>
        /// <seealso cref="RemComparison.NotEquals"/>
        public ClauseBuilder<TEnum> NotEquals(Object value)
        {
            return this.OnSetComparisonAndValue(RemComparison.NotEquals, value);
        }

        /// <summary>
        /// Performs a comparison of VP(0,5,6,9,10) => 
        /// </summary>
        /// <example>C# <code>TimeStamp > '2010/02/30 17:00:00'</code>
        /// Visual Basic <code>TimeStamp > '2010/02/30 17:00:00'</code>
        /// </example>
        /// <param name="value"></param>
        /// <seealso cref="RemComparison.GreaterThan"/>
        public ClauseBuilder<TEnum> GreaterThan(Object value)
        {
            return this.OnSetComparisonAndValue(RemComparison.GreaterThan, value);
        }

        /// <summary>
        /// Performs a comparison of VP(0,5,6,9,10) => 
        /// </summary>
        /// <example>C# <code>TimeStamp > '2010/02/30 17:00:00'</code>
        /// Visual Basic <code>TimeStamp > '2010/02/30 17:00:00'</code>
        /// </example>
        /// <param name="value"></param>
        /// <seealso cref="RemComparison.LessThan"/>
        public ClauseBuilder<TEnum> LessThan(Object value)
        {
            return this.OnSetComparisonAndValue(RemComparison.LessThan, value);
        }

        /// <summary>
        /// Performs a comparison of VP(0,5,6,9,10) => 
        /// </summary>
        /// <example>C# <code>TimeStamp > '2010/02/30 17:00:00'</code>
        /// Visual Basic <code>TimeStamp > '2010/02/30 17:00:00'</code>
        /// </example>
        /// <param name="value"></param>
        /// <seealso cref="RemComparison.GreaterOrEquals"/>
        public ClauseBuilder<TEnum> GreaterOrEquals(Object value)
        {
            return this.OnSetComparisonAndValue(RemComparison.GreaterOrEquals, value);
        }

        /// <summary>
        /// Performs a comparison of VP(0,5,6,9,10) => 
        /// </summary>
        /// <example>C# <code>TimeStamp > '2010/02/30 17:00:00'</code>
        /// Visual Basic <code>TimeStamp > '2010/02/30 17:00:00'</code>
        /// </example>
        /// <param name="value"></param>
        /// <seealso cref="RemComparison.LessOrEquals"/>
        public ClauseBuilder<TEnum> LessOrEquals(Object value)
        {
            return this.OnSetComparisonAndValue(RemComparison.LessOrEquals, value);
        }

        /// <summary>
        /// Performs a comparison of VP(0,5,6,9,10) => 
        /// </summary>
        /// <example>C# <code>TimeStamp > '2010/02/30 17:00:00'</code>
        /// Visual Basic <code>TimeStamp > '2010/02/30 17:00:00'</code>
        /// </example>
        /// <param name="values"></param>
        /// <seealso cref="RemComparison.In"/>
        public ClauseBuilder<TEnum> In<TVal>(TVal[] values)
        {
            // A one-element list collapses to Equals with the element itself, so In(new[]{5})
            // gives "Col = 5" and a scalar Value. A null array throws NullReferenceException here.
            if (values.Length == 1)
            {
                return this.OnSetComparisonAndValue(RemComparison.Equals, values[0]);
            }
            return this.OnSetComparisonAndValue(RemComparison.In, values);
        }

        /// <summary>
        /// Performs a comparison of VP(0,5,6,9,10) => 
        /// </summary>
        /// <example>C# <code>TimeStamp > '2010/02/30 17:00:00'</code>
        /// Visual Basic <code>TimeStamp > '2010/02/30 17:00:00'</code>
        /// </example>
        /// <param name="values"></param>
        /// <seealso cref="RemComparison.NotIn"/>
        public ClauseBuilder<TEnum> NotIn<TVal>(TVal[] values)
        {
            // Likewise, one element becomes NotEquals, so NotIn(new[]{5}) gives "Col <> 5".
            if (values.Length == 1)
            {
                return this.OnSetComparisonAndValue(RemComparison.NotEquals, values[0]);
            }
            return this.OnSetComparisonAndValue(RemComparison.NotIn, values);
        }

        /// <summary>
        /// Performs a comparison of VP(0,5,6,9,10) => 
        /// </summary>
        /// <example>C# <code>TimeStamp > '2010/02/30 17:00:00'</code>
        /// Visual Basic <code>TimeStamp > '2010/02/30 17:00:00'</code>
        /// </example>
        /// <param name="values"></param>
        /// <seealso cref="RemComparison.Between"/>
        public ClauseBuilder<TEnum> Between<TVal>(TVal value1, TVal value2)
        {
            // The bounds are stored as a TVal[] in the order given and are not sorted, so
            // Between(10, 5) renders "BETWEEN 10 AND 5".
            return this.OnSetComparisonAndValue(RemComparison.Between, new[] { value1, value2 });
        }

        /// <summary>
        /// Performs a comparison of VP(0,5,6,9,10) => 
        /// </summary>
        /// <example>C# <code>TimeStamp > '2010/02/30 17:00:00'</code>
        /// Visual Basic <code>TimeStamp > '2010/02/30 17:00:00'</code>
        /// </example>
        /// <param name="values"></param>
        /// <seealso cref="RemComparison.NotBetween"/>
        public ClauseBuilder<TEnum> NotBetween<TVal>(TVal value1, TVal value2)
        {
            // The same layout as Between: element 0 is the first bound and element 1 the second.
            return this.OnSetComparisonAndValue(RemComparison.NotBetween, new[] { value1, value2 });
        }

        /// <summary>
        /// <para>Gets the built sql clause.</para>
        /// </summary>
        public string SqlString
        {
            [DebuggerStepThrough]
            get
            {
                // Renders the whole containing list, not only this clause.
                return SqlFormatter.ToSqlString(this.ContainingList);
            }
        }

        #endregion

	}
}
