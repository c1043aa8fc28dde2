using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.Runtime.QueryBuilder
{
    /// <summary>
    /// Some comfortable extension methods to allow easy <see cref="SelectQuery"/> creation.
    /// </summary>
    public static class SelectQueryExtensions
    {
        /// <summary>
        /// Select all columns of tables involved in this query
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        public static void SelectAllColumns(this SelectQuery selectQuery)
        {
            // An empty SelectedColumns list means all columns, so clearing it is how every column
            // gets selected.
            selectQuery.SelectedColumns.Clear();
        }

        /// <summary>
        /// Get number of selected rows
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        public static void SelectCount(this SelectQuery selectQuery)
        {
            // This appends to the columns already selected. Call SelectAllColumns or Clear first
            // if count(1) should be the only column.
            selectQuery.SelectColumn("count(1)");
        }

        /// <summary>
        /// Clears all selected columns and tables.
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        public static void Clear(this SelectQuery selectQuery)
        {
            // Only columns and tables are reset. Joins, where, order by, group by, having,
            // distinct and the top clause stay as they are.
            selectQuery.SelectedColumns.Clear();
            selectQuery.SelectedTables.Clear();
        }

        /// <summary>
        /// Select an additional column
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="column">Name of column to include in query</param>
        public static void SelectColumn(this SelectQuery selectQuery, string column)
        {
            // There is no check for duplicates or null; the name is taken verbatim.
            selectQuery.SelectedColumns.Add(column);
        }

        /// <summary>
        /// Select an additional set of column
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="columns">Names of column to include in query</param>
        public static void SelectColumns(this SelectQuery selectQuery, params string[] columns)
        {
            selectQuery.SelectedColumns.AddRange(columns);
        }

        /// <summary>
        /// Select an additional column
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="column">Name of column to include in query</param>
        public static void SelectColumn(this SelectQuery selectQuery, System.Enum column)
        {
            // The enum member's name is used as the column name. Values not defined in the enum
            // turn into their number, and flag combinations into a comma-separated list.
            selectQuery.SelectedColumns.Add(column.ToString());
        }

        /// <summary>
        /// Select an additional set of column
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="columns">Names of column to include in query</param>
        public static void SelectColumns(this SelectQuery selectQuery, params System.Enum[] columns)
        {
            // The same naming rule as the single enum overload is applied to each element.
            selectQuery.SelectedColumns.AddRange(columns.Select(itm => itm.ToString()));
        }

        /// <summary>
        /// Select an additional table
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="table">Name of table to include in query</param>
        public static void SelectFromTable(this SelectQuery selectQuery, string table)
        {
            // The position in SelectedTables matters, because SelectColumnsFromTables derives its
            // alias from it.
            selectQuery.SelectedTables.Add(table);
        }

        /// <summary>
        /// Select an additional set of tables
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="tables">Names of tables to include in query</param>
        public static void SelectFromTables(this SelectQuery selectQuery, params string[] tables)
        {
            selectQuery.SelectedTables.AddRange(tables);
        }

        /// <summary>
        /// Select an additional table
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="table">Name of table to include in query</param>
        public static void SelectFromTable(this SelectQuery selectQuery, System.Enum table)
        {
            selectQuery.SelectedTables.Add(table.ToString());
        }

        /// <summary>
        /// Select an additional set of tables
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="tables">Names of tables to include in query</param>
        public static void SelectFromTables(this SelectQuery selectQuery, params System.Enum[] tables)
        {
            selectQuery.SelectedTables.AddRange(tables.Select(itm => itm.ToString()));
        }

        /// <summary>
        /// Select an additional set of column from a table
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="table">Name of table to include in query</param>
        /// <param name="columns">Names of columns to include in query</param>
        public static void SelectColumnsFromTables(this SelectQuery selectQuery, string table, params string[] columns)
        {
            // The table is added only once, so repeated calls for the same table reuse its alias.
            if (!selectQuery.SelectedTables.Contains(table))
            {
                selectQuery.SelectedTables.Add(table);
            }

            // The alias is "t" plus the 1-based position of the table. Example: with tables A and
            // B, column col of B becomes "t2.col". Reordering or removing tables afterwards shifts
            // these aliases.
            string tableAlias = string.Format("t{0}", selectQuery.SelectedTables.IndexOf(table) + 1);
            selectQuery.SelectedColumns.AddRange(columns.Select(itm => tableAlias + "." + itm));
        }

        /// <summary>
        /// Adds a join to the query.
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="join">Defines the type of <see cref="JoinType"/> to use.</param>
        /// <param name="toTableName">The <paramref name="toTableName"/> defines the name of the "right" side.</param>
        /// <param name="toColumnName">The <paramref name="toColumnName"/> defines the column to join from the right side.</param>
        /// <param name="operator">The <paramref name="operator"/> defines the comparison operator to use for joining the two sides.</param>
        /// <param name="fromTableName">The <paramref name="fromTableName"/> defines the actual table to join with.</param>
        /// <param name="fromColumnName">The <paramref name="fromColumnName"/> defines the column to join from the actual table.</param>
        public static void Join(this SelectQuery selectQuery, JoinType join, string toTableName, string toColumnName, Comparison @operator, string fromTableName, string fromColumnName)
        {
            // Joins are kept in call order. There is no check that the tables also appear in
            // SelectedTables.
            selectQuery.Joins.Add(
                new JoinClause
                {
                    JoinType = join,
                    ToTable = toTableName,
                    ToColumn = toColumnName,
                    ComparisonOperator = @operator,
                    FromTable = fromTableName,
                    FromColumn = fromColumnName
                }
            );
        }

        /// <summary>
        /// Adds a join to the query.
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="join">Defines the type of <see cref="JoinType"/> to use.</param>
        /// <param name="toTableName">The <paramref name="toTableName"/> defines the name of the "right" side.</param>
        /// <param name="toColumnName">The <paramref name="toColumnName"/> defines the column to join from the right side.</param>
        /// <param name="operator">The <paramref name="operator"/> defines the comparison operator to use for joining the two sides.</param>
        /// <param name="fromTableName">The <paramref name="fromTableName"/> defines the actual table to join with.</param>
        /// <param name="fromColumnName">The <paramref name="fromColumnName"/> defines the column to join from the actual table.</param>
        public static void Join(this SelectQuery selectQuery, JoinType join, System.Enum toTableName, System.Enum toColumnName, Comparison @operator, System.Enum fromTableName, System.Enum fromColumnName)
        {
            // Each enum becomes its member name before the string overload is used.
            selectQuery.Join(join, toTableName.ToString(), toColumnName.ToString(), @operator, fromTableName.ToString(), fromColumnName.ToString());
        }

        /// <summary>
        /// Adds a join to the query.
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="join">Defines the type of <see cref="JoinType"/> to use.</param>
        /// <param name="subSelectQuery">Defines an sub-select query to use in join clause.</param>
        /// <param name="toTableName">The <paramref name="toTableName"/> defines the name of the "right" side.</param>
        /// <param name="toColumnName">The <paramref name="toColumnName"/> defines the column to join from the right side.</param>
        /// <param name="operator">The <paramref name="operator"/> defines the comparison operator to use for joining the two sides.</param>
        /// <param name="fromTableName">The <paramref name="fromTableName"/> defines the actual table to join with.</param>
        /// <param name="fromColumnName">The <paramref name="fromColumnName"/> defines the column to join from the actual table.</param>
        public static void Join(this SelectQuery selectQuery, JoinType join, SelectQuery subSelectQuery, string toTableName, string toColumnName, Comparison @operator, string fromTableName, string fromColumnName)
        {
            // This works like the plain join, but Select carries the sub query for the right side.
            // ToTable is still stored.
            selectQuery.Joins.Add(
                new JoinClause
                {
                    JoinType = join,
                    Select = subSelectQuery,
                    ToTable = toTableName,
                    ToColumn = toColumnName,
                    ComparisonOperator = @operator,
                    FromTable = fromTableName,
                    FromColumn = fromColumnName
                }
            );
        }

        /// <summary>
        /// Adds a join to the query.
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="join">Defines the type of <see cref="JoinType"/> to use.</param>
        /// <param name="subSelectQuery">Defines an sub-select query to use in join clause.</param>
        /// <param name="toTableName">The <paramref name="toTableName"/> defines the name of the "right" side.</param>
        /// <param name="toColumnName">The <paramref name="toColumnName"/> defines the column to join from the right side.</param>
        /// <param name="operator">The <paramref name="operator"/> defines the comparison operator to use for joining the two sides.</param>
        /// <param name="fromTableName">The <paramref name="fromTableName"/> defines the actual table to join with.</param>
        /// <param name="fromColumnName">The <paramref name="fromColumnName"/> defines the column to join from the actual table.</param>
        public static void Join(this SelectQuery selectQuery, JoinType join, SelectQuery subSelectQuery, System.Enum toTableName, System.Enum toColumnName, Comparison @operator, System.Enum fromTableName, System.Enum fromColumnName)
        {
            selectQuery.Join(join, subSelectQuery, toTableName.ToString(), toColumnName.ToString(), @operator, fromTableName.ToString(), fromColumnName.ToString());
        }

        /// <summary>
        /// Adds a where clause to the given <paramref name="selectQuery"/>.
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="clause">The clause to add.</param>
        public static void Where(this SelectQuery selectQuery, WhereClause clause)
        {
            // Level 1 is the level used by every overload that takes no explicit level.
            selectQuery.Where(clause, 1);
        }

        /// <summary>
        ///  Adds a where clause to the given <paramref name="selectQuery"/> at the given level.
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="clause">The clause to add.</param>
        /// <param name="level">The level where to add the given clause at.</param>
        public static void Where(this SelectQuery selectQuery, WhereClause clause, int level)
        {
            // The level is passed on as is; no range check happens here.
            selectQuery.WhereStatements.Add(clause, level);
        }

        /// <summary>
        /// Adds a where clause to the given <paramref name="selectQuery"/>.
        /// The clause is added to level 1 and returned so that sub clauses can be added to it.
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="field">The field to create compares with.</param>
        /// <param name="operator">The operator to use with the field.</param>
        /// <param name="compareValue">The value that will be related with the given <paramref name="field"/>.</param>
        /// <returns>The just added clause. This can be the parent clause for other sub clauses (for nested where statements).</returns>
        public static WhereClause Where(this SelectQuery selectQuery, string field, Comparison @operator, object compareValue)
        {
            // The returned clause is the instance stored in the query. Sub clauses added to it
            // later become part of the query.
            return selectQuery.Where(field, @operator, compareValue, 1);
        }

        /// <summary>
        /// Adds a where clause to the given <paramref name="selectQuery"/>.
        /// The clause is added to level 1 and returned so that sub clauses can be added to it.
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="field">The field to create compares with.</param>
        /// <param name="operator">The operator to use with the field.</param>
        /// <param name="compareValue">The value that will be related with the given <paramref name="field"/>.</param>
        /// <returns>The just added clause. This can be the parent clause for other sub clauses (for nested where statements).</returns>
        public static WhereClause Where(this SelectQuery selectQuery, System.Enum field, Comparison @operator, object compareValue)
        {
            return selectQuery.Where(field.ToString(), @operator, compareValue, 1);
        }

        /// <summary>
        /// Adds a where clause to the given <paramref name="selectQuery"/>.
        /// The clause is added to level 1 and returned so that sub clauses can be added to it.
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="field">The field to create compares with.</param>
        /// <param name="operator">The operator to use with the field.</param>
        /// <param name="compareValue">The value that will be related with the given <paramref name="field"/>.</param>
        /// <param name="level">The level where to add the given clause at.</param>
        /// <returns>The just added clause. This can be the parent clause for other sub clauses (for nested where statements).</returns>
        public static WhereClause Where(this SelectQuery selectQuery, string field, Comparison @operator, object compareValue, int level)
        {
            // A new clause is built per call, so calling twice with the same arguments adds two
            // clauses.
            var clause = new WhereClause { FieldName = field, ComparisonOperator = @operator, Value = compareValue };
            selectQuery.WhereStatements.Add(clause, level);

            return clause;
        }

        /// <summary>
        /// Adds an order by clause to the given <paramref name="selectQuery"/>.
        /// </summary>
        /// <param name="clause">The clause to add.</param>
        public static void OrderBy(this SelectQuery selectQuery, OrderByClause clause)
        {
            // Clauses are appended in call order.
            selectQuery.OrderByStatements.Add(clause);
        }

        /// <summary>
        /// Adds an order by clause to the given <paramref name="selectQuery"/>.
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="field">The field to order by.</param>
        /// <param name="order">The sort ordering to use (Ascending/Descending).</param>
        public static void OrderBy(this SelectQuery selectQuery, System.Enum field, Sorting order)
        {
            selectQuery.OrderBy(field.ToString(), order);
        }

        /// <summary>
        /// Adds an order by clause to the given <paramref name="selectQuery"/>.
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="field">The field to order by.</param>
        /// <param name="order">The sort ordering to use (Ascending/Descending).</param>
        public static void OrderBy(this SelectQuery selectQuery, string field, Sorting order)
        {
            // SortOrder is set explicitly here, overriding the Ascending default of OrderByClause.
            var clause = new OrderByClause { FieldName = field, SortOrder = order };
            selectQuery.OrderByStatements.Add(clause);
        }

        /// <summary>
        /// Selects the fields/columns group by.
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="columns">The columns the results should be group by.</param>
        public static void GroupBy(this SelectQuery selectQuery, params string[] columns)
        {
            // Columns are taken verbatim and appended. GroupBy does not touch SelectedColumns.
            selectQuery.GroupByColumns.AddRange(columns);
        }

        /// <summary>
        /// Selects the fields/columns group by.
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="columns">The columns the results should be group by.</param>
        public static void GroupBy(this SelectQuery selectQuery, params System.Enum[] columns)
        {
            // This is equivalent to the string overload after converting each enum to its member
            // name.
            foreach (var c in columns)
            {
                selectQuery.GroupByColumns.Add(c.ToString());
            }
        }

        /// <summary>
        /// Adds a Having clause to the given <paramref name="selectQuery"/>.
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="clause">The clause to add.</param>
        public static void Having(this SelectQuery selectQuery, WhereClause clause)
        {
            // Having mirrors Where but writes into HavingStatements. The clause type is the same
            // WhereClause.
            selectQuery.Having(clause, 1);
        }

        /// <summary>
        ///  Adds a Having clause to the given <paramref name="selectQuery"/> at the given level.
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="clause">The clause to add.</param>
        /// <param name="level">The level where to add the given clause at.</param>
        public static void Having(this SelectQuery selectQuery, WhereClause clause, int level)
        {
            selectQuery.HavingStatements.Add(clause, level);
        }

        /// <summary>
        /// Adds a Having clause to the given <paramref name="selectQuery"/>.
        /// The clause is added to level 1 and returned so that sub clauses can be added to it.
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="field">The field to create compares with.</param>
        /// <param name="operator">The operator to use with the field.</param>
        /// <param name="compareValue">The value that will be related with the given <paramref name="field"/>.</param>
        /// <returns>The just added clause. This can be the parent clause for other sub clauses (for nested where statements).</returns>
        public static WhereClause Having(this SelectQuery selectQuery, string field, Comparison @operator, object compareValue)
        {
            return selectQuery.Having(field, @operator, compareValue, 1);
        }

        /// <summary>
        /// Adds a Having clause to the given <paramref name="selectQuery"/>.
        /// The clause is added to level 1 and returned so that sub clauses can be added to it.
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="field">The field to create compares with.</param>
        /// <param name="operator">The operator to use with the field.</param>
        /// <param name="compareValue">The value that will be related with the given <paramref name="field"/>.</param>
        /// <returns>The just added clause. This can be the parent clause for other sub clauses (for nested where statements).</returns>
        public static WhereClause Having(this SelectQuery selectQuery, System.Enum field, Comparison @operator, object compareValue)
        {
            return selectQuery.Having(field.ToString(), @operator, compareValue, 1);
        }

        /// <summary>
        /// Adds a Having clause to the given <paramref name="selectQuery"/>.
        /// The clause is added to level 1 and returned so that sub clauses can be added to it.
        /// </summary>
        /// <param name="selectQuery">Query to modify.</param>
        /// <param name="field">The field to create compares with.</param>
        /// <param name="operator">The operator to use with the field.</param>
        /// <param name="compareValue">The value that will be related with the given <paramref name="field"/>.</param>
        /// <param name="level">The level where to add the given clause at.</param>
        /// <returns>The just added clause. This can be the parent clause for other sub clauses (for nested where statements).</returns>
        public static WhereClause Having(this SelectQuery selectQuery, string field, Comparison @operator, object compareValue, int level)
        {
            // As with Where, the returned instance is the one stored, so AddClause on it changes
            // the having part of the query.
            var clause = new WhereClause { FieldName = field, ComparisonOperator = @operator, Value = compareValue };
            selectQuery.HavingStatements.Add(clause, level);

            return clause;
        }
    }
}
