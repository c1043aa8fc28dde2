using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.Runtime.QueryBuilder
{
    /// <summary>
    /// Represents a SELECT sql query.
    /// </summary>
    public class SelectQuery : ISelectQuery
    {
        public SelectQuery()
        {
            this.Distinct = false;
            // The default limit is 100 percent, not a record count. TopRecordsCount switches the
            // unit to Records.
            this.TopClause = new TopClause() { Quantity = 100, Unit = TopUnit.Percent };
            // Every collection starts empty and never null, so the extension methods can add to
            // them directly.
            this.SelectedColumns = new List<string>();
            this.SelectedTables = new List<string>();
            this.Joins = new List<JoinClause>();
            this.WhereStatements = new WhereStatementCollection();
            this.OrderByStatements = new List<OrderByClause>();
            this.GroupByColumns = new List<string>();
            this.HavingStatements = new WhereStatementCollection();
        }

        /// <summary>
        /// When set, this replaces WhereStatements, but only for readers of ISelectQuery.
        /// </summary>
        private IWhereStatementCollection givenWhereStatements;
        /// <summary>
        /// Attaches a where statement collection to the query.
        /// </summary>
        /// <param name="whereStatements"></param>
        public void AttachWhereStatements(IWhereStatementCollection whereStatements)
        {
            // After attaching, Where calls still fill the WhereStatements property, but
            // ISelectQuery.WhereStatements returns this collection instead. Passing null switches
            // back. HavingStatements is not affected.
            this.givenWhereStatements = whereStatements;
        }

        /// <summary>
        /// Gets or sets whether only distinct values should be returned.
        /// </summary>
        /// <value>
        ///   <c>true</c> if distinct; otherwise, <c>false</c>.
        /// </value>
        public bool Distinct { get; set; }
        /// <summary>
        /// Gets or sets the top clause of the resulting selection.
        /// </summary>
        /// <value>
        /// The top clause that limits the result.
        /// </value>
        public TopClause TopClause { get; set; }
        /// <summary>
        /// Gets or sets the list of selected columns.
        /// </summary>
        /// <value>
        /// The selected columns. If empty, all columns of the section will be selected.
        /// </value>
        public List<string> SelectedColumns { get; set; }
        /// <summary>
        /// Gets or sets the list of selected tables.
        /// </summary>
        /// <value>
        /// The selected tables. If empty, all tables will be selected.
        /// </value>
        public List<string> SelectedTables { get; set; }
        /// <summary>
        /// Gets or sets additional joins for the query.
        /// </summary>
        /// <value>
        /// The joins to use for the query.
        /// </value>
        public List<JoinClause> Joins { get; set; }
        /// <summary>
        /// Gets or sets the where statements.
        /// </summary>
        /// <value>
        /// The where statements.
        /// </value>
        public WhereStatementCollection WhereStatements { get; set; }
        /// <summary>
        /// Gets or sets the order by statements.
        /// </summary>
        /// <value>
        /// The order by statements.
        /// </value>
        public List<OrderByClause> OrderByStatements { get; set; }

        /// <summary>
        /// Gets or sets the columns for the group by clause.
        /// </summary>
        /// <value>
        /// The columns to group the results by..
        /// </value>
        public List<string> GroupByColumns { get; set; }

        /// <summary>
        /// Gets or sets the having statements.
        /// </summary>
        /// <value>
        /// The having statements.
        /// </value>
        public WhereStatementCollection HavingStatements { get; set; }

        /// <summary>
        /// Shortcut to set the top clause to a given number of records
        /// </summary>
        /// <value>Number of records</value>
        public int TopRecordsCount
        {
            // This returns Quantity whatever the unit is. On a new query that is 100, with unit
            // Percent.
            get { return this.TopClause.Quantity; }
            set
            {
                // The current TopClause instance is changed in place, so a TopClause shared
                // between queries changes for all of them.
                this.TopClause.Quantity = value;
                this.TopClause.Unit = TopUnit.Records;
            }
        }

        ITopClause ISelectQuery.TopClause
        {
            get { return this.TopClause; }
        }

        IEnumerable<string> ISelectQuery.GroupByColumns
        {
            get { return this.GroupByColumns; }
        }

        IWhereStatementCollection ISelectQuery.HavingStatements
        {
            get { return this.HavingStatements; }
        }

        IEnumerable<IJoinClause> ISelectQuery.Joins
        {
            // Cast is lazy, so each enumeration reflects the list at that moment.
            get { return this.Joins.Cast<IJoinClause>(); }
        }

        IEnumerable<IOrderByClause> ISelectQuery.OrderByStatements
        {
            get { return this.OrderByStatements.Cast<IOrderByClause>(); }
        }

        IEnumerable<string> ISelectQuery.SelectedColumns
        {
            get { return this.SelectedColumns; }
        }

        IEnumerable<string> ISelectQuery.SelectedTables
        {
            get { return this.SelectedTables; }
        }

        IWhereStatementCollection ISelectQuery.WhereStatements
        {
            // An attached collection takes precedence over the WhereStatements property.
            get { return this.givenWhereStatements ?? this.WhereStatements; }
        }
    }

    public class TopClause : ITopClause
    {
        /// <summary>
        /// A standalone TopClause starts with unit Records and quantity 0. SelectQuery replaces it
        /// with 100 percent.
        /// </summary>
        public TopClause()
        {
            this.Unit = TopUnit.Records;
        }

        /// <summary>
        /// Gets or sets the quantity that limits the result.
        /// </summary>
        /// <value>
        /// The quantity.
        /// </value>
        public int Quantity { get; set; }

        /// <summary>
        /// Gets or sets the unit of the <see cref="TopClause.Quantity"/>.
        /// </summary>
        /// <value>
        /// The unit.
        /// </value>
        public TopUnit Unit { get; set; }
    }
}
