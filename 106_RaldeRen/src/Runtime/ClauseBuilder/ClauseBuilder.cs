using System;
using RaldeRen.Runtime.ClauseBuilder;
using System.Collections.Generic;
using System.Diagnostics;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.ClauseBuilder
{
    /// <summary>
    /// <para><i>Visualized and .NET2.0</i></para>
    /// <para><i>Version 5.0.4 and higher</i></para>
    /// <para>A <see cref="ClauseBuilder{TEnum}"/> provides basic functions to build a <see cref="RemWhereClause[]" /> for <see cref="RemFilter" />.</para>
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
    [DebuggerDisplay("{SqlString}")]
    public class ClauseBuilder<TEnum> where TEnum : IConvertible
	{
        /// <summary>
        /// <para>Creates an empty <see cref="ClauseBuilder{TEnum}"/>.</para>
        /// </summary>
        public static ClauseBuilder<TEnum> Create()
        {
            // The list starts empty, so whichever starter is called first gets
            // RemLogicOperator.First, whether And or Or was requested.
            return new ClauseBuilder<TEnum>(new List<Clause>());
        }

        /// <summary>
        /// <para>Gets the clauses of this ClauseBuilder.</para>
        /// </summary>
        public IEnumerable<IClause> Clauses
        {
            [DebuggerStepThrough]
            get
            {
                // This is the same list instance as ContainingList, not a copy, so clauses added
                // later through any builder in the chain show up here.
                return this.ContainingList;
            }
        }

        /// <summary>
        /// <para>Gets the clauses of this ClauseBuilder.</para>
        /// </summary>
        public IList<Clause> ContainingList { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RaldeRen.Runtime.ClauseBuilder.ClauseBuilder{TEnum}"/> class.
        /// </summary>
        /// <param name="containingList">Containing list.</param>
        internal ClauseBuilder(IList<Clause> containingList)
        {
            // The list is shared, not copied. Every builder returned along a chain writes into
            // this one list, so the order of the calls is the order of the clauses.
            this.ContainingList = containingList;
        }

		#region protected members

        /// <summary>
        /// <para>Handles the creation of a new clause with or without a negation.</para>
        /// </summary>
		protected WhereClauseBuilder<TEnum> OnCreateNewWhereClause(RemLogicOperator @operator, bool negation, TEnum column)
        {
            // The first clause of a list has no left operand. Its operator is forced to First,
            // which SqlFormatter renders as nothing, so Create().Or(A).Equals(1) gives "A = 1"
            // without a leading OR.
            if (this.ContainingList.Count == 0)
            {
                @operator = RemLogicOperator.First;
            }

            // The WhereClauseBuilder constructor appends the clause to the list straight away. A
            // chain that stops after And(column) leaves a clause with a null Value and the default
            // comparison operator in the list.
            return new WhereClauseBuilder<TEnum>(column, containingList: this.ContainingList)
                       {
                           LogicOperator = @operator,
                           Not = negation
                       };
        }

        /// <summary>
        /// <para>Handles the creation of a new clause with or without a negation.</para>
        /// </summary>
        protected ClauseBuilder<TEnum> OnHandleCompositionClauseAction(RemLogicOperator @operator, bool negation, Action<CompositionClauseBuilder<TEnum>> compositonClauseAction)
        {
            // The same rule as for where clauses: a group that opens an empty list gets First
            // instead of the requested operator.
            if (this.ContainingList.Count == 0)
            {
                @operator = RemLogicOperator.First;
            }

            // The CompositionClauseBuilder constructor appends the group to the outer list, so its
            // position is fixed before the action fills it.
            var whereCompositionClauseBuilder = new CompositionClauseBuilder<TEnum>(this.ContainingList)
            {
                LogicOperator = @operator,
                Not = negation
            };
            // Clauses the action creates through Where go into the group's own Clauses list, not
            // into ContainingList. If the action throws, the group stays in the outer list.
            whereCompositionClauseBuilder.RunAction(compositonClauseAction);
            // A new builder over the same outer list, so the chain carries on after the group.
            return new ClauseBuilder<TEnum>(this.ContainingList);
        }

		#endregion

		#region Starter members

        /// <summary>
        /// <para>Starts a new where clause with <see cref="RemLogicOperator.And"/> and without negation.</para>
        /// </summary>
        public WhereClauseBuilder<TEnum> And(TEnum column)
        {
            // The column starters return a WhereClauseBuilder that still needs a comparison. The
            // Action overloads below close their group at once and return a ClauseBuilder.
            return this.OnCreateNewWhereClause(RemLogicOperator.And,false, column);
        }

        /// <summary>
        /// <para>Starts a new where clause with <see cref="RemLogicOperator.Or"/> and without negation.</para>
        /// </summary>
        public WhereClauseBuilder<TEnum> Or(TEnum column)
        {
            return this.OnCreateNewWhereClause(RemLogicOperator.Or,false, column);
        }

        /// <summary>
        /// <para>Starts a new where clause with <see cref="RemLogicOperator.And"/> and with negation.</para>
        /// </summary>
        public WhereClauseBuilder<TEnum> AndNot(TEnum column)
        {
            return this.OnCreateNewWhereClause(RemLogicOperator.And,true, column);
        }

        /// <summary>
        /// <para>Starts a new where clause with <see cref="RemLogicOperator.Or"/> and with negation.</para>
        /// </summary>
        public WhereClauseBuilder<TEnum> OrNot(TEnum column)
        {
            return this.OnCreateNewWhereClause(RemLogicOperator.Or,true, column);
        }

        /// <summary>
        /// <para>Starts a new where clause with <see cref="RemLogicOperator.And"/> and without negation.</para>
        /// </summary>
        public ClauseBuilder<TEnum> And(Action<CompositionClauseBuilder<TEnum>> compositonClauseAction)
        {
            // The action runs at once, inside this call. The group is rendered in parentheses, and
            // its operator and negation apply to the group as a whole.
            return this.OnHandleCompositionClauseAction(RemLogicOperator.And,false, compositonClauseAction);
        }

        /// <summary>
        /// <para>Starts a new where clause with <see cref="RemLogicOperator.And"/> and with negation.</para>
        /// </summary>
        public ClauseBuilder<TEnum> And(bool not, Action<CompositionClauseBuilder<TEnum>> compositonClauseAction)
        {
            return this.OnHandleCompositionClauseAction(RemLogicOperator.And,not, compositonClauseAction);
        }

        /// <summary>
        /// <para>Starts a new where clause with <see cref="RemLogicOperator.Or"/> and without negation.</para>
        /// </summary>
        public ClauseBuilder<TEnum> Or(Action<CompositionClauseBuilder<TEnum>> compositonClauseAction)
        {
            return this.OnHandleCompositionClauseAction(RemLogicOperator.Or,false, compositonClauseAction);
        }

        /// <summary>
        /// <para>Starts a new where clause with <see cref="RemLogicOperator.Or"/> and with negation.</para>
        /// </summary>
        public ClauseBuilder<TEnum> Or(bool not, Action<CompositionClauseBuilder<TEnum>> compositonClauseAction)
        {
            return this.OnHandleCompositionClauseAction(RemLogicOperator.Or,not, compositonClauseAction);
        }

        /// <summary>
        /// <para>Starts a new where clause with <see cref="RemLogicOperator.And"/> and with negation.</para>
        /// </summary>
        public ClauseBuilder<TEnum> AndNot(Action<CompositionClauseBuilder<TEnum>> compositonClauseAction)
        {
            return this.OnHandleCompositionClauseAction(RemLogicOperator.And,true, compositonClauseAction);
        }

        /// <summary>
        /// <para>Starts a new where clause with <see cref="RemLogicOperator.Or"/> and with negation.</para>
        /// </summary>
        public ClauseBuilder<TEnum> OrNot(Action<CompositionClauseBuilder<TEnum>> compositonClauseAction)
        {
            return this.OnHandleCompositionClauseAction(RemLogicOperator.Or,true, compositonClauseAction);
        }
        #endregion

		#region overrides
        /// <summary>
        /// <para>Gets the built sql clause.</para>
        /// </summary>
        public string SqlString
        {
            [DebuggerStepThrough]
            get
            {
                // The SQL is rebuilt from the list on every read, so it always reflects the
                // clauses added so far.
                return SqlFormatter.ToSqlString(this.ContainingList);
            }
        }

		#endregion


	}
}
