/*
 * Turns an ISelectQuery description into SQL SELECT text, and can also write that text into a
 * DbCommand's CommandText. Build appends clauses in a fixed order: SELECT, then DISTINCT and TOP,
 * the columns, FROM, joins, WHERE, GROUP BY, HAVING and ORDER BY. WHERE and HAVING go through
 * BuildWhereStatement. When a command is passed, it registers non-null comparison values on that
 * command through AddParameter; otherwise the values are written inline. Every comparison is
 * rendered by CreateComparisonClause, which formats its values with the FormatSQLValue overloads.
 */
namespace RaldeRen.Runtime.Database.QueryBuilder
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using SqlString = SqlStringBuilder;

    using RaldeRen.Runtime.QueryBuilder;

    public static class SqlSelectQueryBuilder
    {
        /// <summary>
        /// Extension form that builds the SQL and stores it in command.CommandText. WHERE and
        /// HAVING values are added to this command rather than written inline, and the returned
        /// string is discarded.
        /// </summary>
        public static void BuildQuery(this DbCommand command, ISelectQuery selectQuery)
        {
            SqlSelectQueryBuilder.Build(selectQuery, command);
        }

        /// <summary>
        /// Builds text only. With no command, every WHERE and HAVING value is written inline
        /// through FormatSQLValue.
        /// </summary>
        public static string BuildQuery(ISelectQuery selectQuery)
        {
            return SqlSelectQueryBuilder.Build(selectQuery, null);
        }

        private static string Build(ISelectQuery selectQuery, DbCommand command)
        {
            SqlString sqlString = new SqlString("SELECT ");
            if (selectQuery.Distinct)
            {
                sqlString += "DISTINCT ";
            }
            // TOP is left out only for 100 percent, which means all rows. Quantity 10 with a
            // non-percent unit gives "TOP 10 ", and 25 percent gives "TOP 25 PERCENT ".
            if (!((selectQuery.TopClause.Quantity == 100) && (selectQuery.TopClause.Unit == TopUnit.Percent)))
            {
                sqlString += ("TOP " + selectQuery.TopClause.Quantity.ToString());
                if (selectQuery.TopClause.Unit == TopUnit.Percent)
                {
                    sqlString += " PERCENT";
                }
                sqlString += " ";
            }
            // With no columns the select list is *, qualified only when exactly one table is
            // selected: tables {Orders} give "Orders.*", while two tables give a bare "*".
            if (selectQuery.SelectedColumns.Count() == 0)
            {
                if (selectQuery.SelectedTables.Count() == 1)
                {
                    sqlString += (selectQuery.SelectedTables.First<string>() + ".");
                }
                sqlString += "*";
            }
            else
            {
                foreach (string column in selectQuery.SelectedColumns)
                {
                    sqlString += (column + ",");
                }
                // Each column was appended with a trailing comma, so columns a and b give "a,b,"
                // and the trim leaves "a,b". Tables, GROUP BY and ORDER BY use the same
                // append-then-trim pattern.
                sqlString = sqlString.TrimEnd(new char[] { ',' });
                sqlString += " ";
            }
            // FROM is omitted when no table is selected, so the query then has only a select list.
            if (selectQuery.SelectedTables.Count() > 0)
            {
                sqlString += " FROM ";
                foreach (string table in selectQuery.SelectedTables)
                {
                    sqlString += (table + ",");
                }
                sqlString = sqlString.TrimEnd(new char[] { ',' });
                sqlString += " ";
            }
            if (selectQuery.Joins.Count() > 0)
            {
                foreach (IJoinClause clause in selectQuery.Joins)
                {
                    string joinText = "";
                    // A join type outside these four cases leaves joinText empty, so only the
                    // table and its ON condition are written.
                    switch (clause.JoinType)
                    {
                        case JoinType.InnerJoin:
                            joinText = "INNER JOIN";
                            break;

                        case JoinType.OuterJoin:
                            joinText = "OUTER JOIN";
                            break;

                        case JoinType.LeftJoin:
                            joinText = "LEFT JOIN";
                            break;

                        case JoinType.RightJoin:
                            joinText = "RIGHT JOIN";
                            break;
                    }
                    // A subquery is built with no command, so any WHERE values inside it are
                    // inlined rather than registered as parameters. Its text is wrapped in
                    // parentheses and aliased as ToTable, e.g. "INNER JOIN(SELECT ...) AS
                    // Customers ON ...".
                    if (clause.Select != null)
                    {
                        string subQuery = SqlSelectQueryBuilder.Build(clause.Select, null);
                        if (!string.IsNullOrEmpty(subQuery))
                        {
                            joinText = joinText + "(" + subQuery + ") AS";
                        }
                    }
                    joinText = joinText + " " + clause.ToTable + " ON ";
                    // The target side is wrapped in SqlLiteral so FormatSQLValue writes it
                    // verbatim instead of quoting it as a string. FromTable Orders, FromColumn
                    // CustId, Equals, ToTable Customers and ToColumn Id give "INNER JOIN Customers
                    // ON Orders.CustId = Customers.Id".
                    joinText += SqlSelectQueryBuilder.CreateComparisonClause(clause.FromTable + "." + clause.FromColumn, clause.ComparisonOperator, new SqlLiteral(clause.ToTable + "." + clause.ToColumn));
                    sqlString += (joinText + " ");
                }
            }
            // ClauseLevels, not an item count, decides whether WHERE is written. Its parameters go
            // to the same command as the outer query.
            if (selectQuery.WhereStatements.ClauseLevels > 0)
            {
                sqlString += " WHERE " + SqlSelectQueryBuilder.BuildWhereStatement(selectQuery.WhereStatements, command);
            }
            if (selectQuery.GroupByColumns.Count() > 0)
            {
                sqlString += " GROUP BY ";
                foreach (string column in selectQuery.GroupByColumns)
                {
                    sqlString += (column + ",");
                }
                sqlString = sqlString.TrimEnd(new char[] { ',' });
                sqlString += " ";
            }
            if (selectQuery.HavingStatements.ClauseLevels > 0)
            {
                // HAVING is accepted only together with GROUP BY; otherwise an Exception is
                // thrown.
                if (selectQuery.GroupByColumns.Count() == 0)
                {
                    throw new Exception("Having statement was set without Group By");
                }
                sqlString += " HAVING " + SqlSelectQueryBuilder.BuildWhereStatement(selectQuery.HavingStatements, command);
            }
            if (selectQuery.OrderByStatements.Count() > 0)
            {
                sqlString += " ORDER BY ";
                foreach (IOrderByClause orderByClause in selectQuery.OrderByStatements)
                {
                    string orderByText = "";
                    // Each field gets an explicit direction: Name sorted descending gives "Name
                    // DESC".
                    switch (orderByClause.SortOrder)
                    {
                        case Sorting.Ascending:
                            orderByText = orderByClause.FieldName + " ASC";
                            break;

                        case Sorting.Descending:
                            orderByText = orderByClause.FieldName + " DESC";
                            break;
                    }
                    sqlString += (orderByText + ",");
                }
                sqlString = sqlString.TrimEnd(new char[] { ',' });
                sqlString += " ";
            }
            // CommandText is assigned only at the end, so an exception above leaves the command's
            // text unchanged. Parameters from WHERE may already have been added by then.
            if (command != null)
            {
                command.CommandText = sqlString;
            }
            return sqlString;
        }

        /// <summary>
        /// Uses caller-supplied SELECT text instead of an ISelectQuery. The text is joined directly
        /// to "WHERE", so it must end in a space. With null or zero-level conditions it is used
        /// unchanged. The same command is returned for chaining.
        /// </summary>
        public static DbCommand SetSelectStatement(this DbCommand command, string commandSelectText, IWhereStatementCollection whereStatements)
        {
            if ((whereStatements != null) && (whereStatements.ClauseLevels != 0))
            {
                command.CommandText = commandSelectText + "WHERE " + SqlSelectQueryBuilder.BuildWhereStatement(whereStatements, command);
                return command;
            }
            command.CommandText = commandSelectText;
            return command;
        }

        /// <summary>
        /// Each element of whereStatements is one group: clauses inside a group are joined with
        /// AND, and groups are joined with OR. Groups [A = 1] and [B = 2, C = 3] give roughly " (A
        /// = 1)  OR ( (B = 2) AND (C = 3) ) ". When a command is given, AddParameter results appear
        /// in place of the values.
        /// </summary>
        public static string BuildWhereStatement(IWhereStatementCollection whereStatements, DbCommand command)
        {
            SqlString whereText = new SqlString();
            foreach (IEnumerable<IWhereClause> statement in whereStatements)
            {
                string statementText = "";
                foreach (IWhereClause clause in statement)
                {
                    string clauseText = "";
                    // Clauses without a field name are skipped, adding neither text nor
                    // parameters.
                    if (!string.IsNullOrEmpty(clause.FieldName))
                    {
                        object value;
                        // When a command exists, every value not caught by IsNullComparison goes
                        // to AddParameter. What it returns is formatted in place of the raw value.
                        if (command != null && !IsNullComparison(clause.ComparisonOperator, clause.Value))
                        {
                            value = command.AddParameter(clause.FieldName, clause.Value);
                        }
                        else
                        {
                            value = clause.Value;
                        }
                        clauseText = clauseText + SqlSelectQueryBuilder.CreateComparisonClause(clause.FieldName, clause.ComparisonOperator, value);
                        // Sub-clauses extend the same field with AND or OR inside one pair of
                        // parentheses. Age > 18 plus an Or sub-clause LessThan 5 gives "Age > 18
                        // OR Age < 5". Their parameters are registered under the parent's field
                        // name.
                        foreach (ISubClause subClause in clause.SubClauses)
                        {
                            switch (subClause.LogicOperator)
                            {
                                case LogicOperator.And:
                                    clauseText = clauseText + " AND ";
                                    break;

                                case LogicOperator.Or:
                                    clauseText = clauseText + " OR ";
                                    break;
                            }
                            if (command != null && !IsNullComparison(subClause.ComparisonOperator, subClause.Value))
                            {
                                value = command.AddParameter(clause.FieldName, subClause.Value);
                            }
                            else
                            {
                                value = subClause.Value;
                            }
                            clauseText += SqlSelectQueryBuilder.CreateComparisonClause(clause.FieldName, subClause.ComparisonOperator, value);
                        }
                        // NOT applies to the whole parenthesized clause, including its
                        // sub-clauses.
                        if (clause.Not)
                        {
                            statementText = statementText + "NOT ";
                        }
                        statementText += "(";
                        statementText += clauseText;
                        statementText += ")";
                        // Every clause ends in " AND ", five characters, which the Substring below
                        // strips after the last clause.
                        statementText = statementText + " " + "AND" + " ";
                    }
                }
                statementText = statementText.Substring(0, statementText.Length - 5);
                // Parentheses around a group are added only when it holds more than one clause, so
                // a single-clause group is ORed bare.
                if (statement.Count() > 1)
                {
                    whereText += " ( " + statementText + " ) ";
                }
                else
                {
                    whereText += " " + statementText + " ";
                }
                whereText += " OR";
            }
            // Each group ended with " OR". Removing the last two characters drops the final "OR"
            // and leaves a trailing space.
            whereText.Builder.Remove(whereText.Builder.Length - 2, 2);
            return whereText;
        }

        /// <summary>
        /// A null compared by Equals or NotEquals is not made a parameter, so CreateComparisonClause
        /// writes it as IS NULL or NOT ... IS NULL.
        /// </summary>
        private static bool IsNullComparison(Comparison comparisonOperator, object value)
        {
            return (value == null || value == DBNull.Value) && (comparisonOperator == Comparison.Equals || comparisonOperator == Comparison.NotEquals);
        }

        /// <summary>
        /// Renders one comparison. For non-null values the switch picks the SQL operator and
        /// FormatSQLValue formats the operand. An operator with no case leaves the builder empty,
        /// so an empty string is returned.
        /// </summary>
        public static string CreateComparisonClause(string fieldName, Comparison comparisonOperator, object value)
        {
            StringBuilder builder = new StringBuilder("");
            if ((value != null) && (value != DBNull.Value))
            {
                switch (comparisonOperator)
                {
                    case Comparison.Equals:
                        builder = new StringBuilder(fieldName + " = " + SqlSelectQueryBuilder.FormatSQLValue(value));
                        break;

                    case Comparison.NotEquals:
                        builder = new StringBuilder(fieldName + " <> " + SqlSelectQueryBuilder.FormatSQLValue(value));
                        break;

                    case Comparison.GreaterThan:
                        builder = new StringBuilder(fieldName + " > " + SqlSelectQueryBuilder.FormatSQLValue(value));
                        break;

                    case Comparison.GreaterOrEquals:
                        builder = new StringBuilder(fieldName + " >= " + SqlSelectQueryBuilder.FormatSQLValue(value));
                        break;

                    case Comparison.LessThan:
                        builder = new StringBuilder(fieldName + " < " + SqlSelectQueryBuilder.FormatSQLValue(value));
                        break;

                    case Comparison.LessOrEquals:
                        builder = new StringBuilder(fieldName + " <= " + SqlSelectQueryBuilder.FormatSQLValue(value));
                        break;

                    case Comparison.Like:
                        builder = new StringBuilder(fieldName + " LIKE " + SqlSelectQueryBuilder.FormatSQLValue(value));
                        break;

                    case Comparison.NotLike:
                        builder = new StringBuilder("NOT " + fieldName + " LIKE " + SqlSelectQueryBuilder.FormatSQLValue(value));
                        break;

                    case Comparison.NotBetween:
                        // Between and NotBetween expect an array whose elements 0 and 1 are the
                        // bounds: new[] { 1, 5 } on Age gives "Age NOT BETWEEN 1 AND 5". A
                        // non-array value formats both bounds as NULL.
                        builder = new StringBuilder(fieldName + " NOT BETWEEN " + SqlSelectQueryBuilder.FormatSQLValue(value, 0) + " AND " + SqlSelectQueryBuilder.FormatSQLValue(value, 1));
                        break;

                    case Comparison.Between:
                        builder = new StringBuilder(fieldName + " BETWEEN " + SqlSelectQueryBuilder.FormatSQLValue(value, 0) + " AND " + SqlSelectQueryBuilder.FormatSQLValue(value, 1));
                        break;

                    case Comparison.NotIn:
                        // In and NotIn accept an array, or a single value that is wrapped in a
                        // one-element array. The value 3 gives "Id NOT IN (3)", and new[] { 1, 2 }
                        // gives "Id NOT IN (1,2)".
                        builder = new StringBuilder(fieldName + " NOT IN (" + SqlSelectQueryBuilder.FormatSQLValue(value as Array ?? new[] { value }) + ")");
                        break;

                    case Comparison.In:
                        builder = new StringBuilder(fieldName + " IN (" + SqlSelectQueryBuilder.FormatSQLValue(value as Array ?? new[] { value }) + ")");
                        break;
                }
            }
            else
            {
                // Null and DBNull can only be tested for equality; any other operator throws.
                if ((comparisonOperator != Comparison.Equals) && (comparisonOperator != Comparison.NotEquals))
                {
                    throw new Exception("Cannot use comparison operator " + comparisonOperator.ToString() + " for NULL values.");
                }
                switch (comparisonOperator)
                {
                    case Comparison.Equals:
                        builder = new StringBuilder(fieldName + " IS NULL");
                        break;

                    case Comparison.NotEquals:
                        // NotEquals with null is written as "NOT field IS NULL", negating the
                        // whole test.
                        builder = new StringBuilder("NOT " + fieldName + " IS NULL");
                        break;
                }
            }
            return builder.ToString();
        }

        internal static string FormatSQLValue(object someValue, int idx)
        {
            // A value that is not an array formats as NULL. An index past the array's end makes
            // GetValue throw IndexOutOfRangeException.
            Array array = someValue as Array;
            return SqlSelectQueryBuilder.FormatSQLValue(array == null ? null : array.GetValue(idx));
        }

        internal static string FormatSQLValue(Array arrayValue)
        {
            if (arrayValue == null)
            {
                return "NULL";
            }
            // Each element is formatted and followed by a comma, and the last comma is trimmed. An
            // empty array yields an empty string, which gives "IN ()" upstream.
            string valueList = string.Empty;
            foreach (object element in arrayValue)
            {
                valueList = valueList + SqlSelectQueryBuilder.FormatSQLValue(element);
                valueList += ",";
            }
            return valueList.TrimEnd(new char[] { ',' });
        }

        internal static string FormatSQLValue(object someValue)
        {
            if (someValue == null)
            {
                return "NULL";
            }
            // Dispatch is on the runtime type's short name, so only these exact names get special
            // handling. Every other type falls through to Convert.ToString.
            switch (someValue.GetType().Name)
            {
                case "String":
                    // Single quotes inside the text are doubled, so it's becomes 'it''s'.
                    return "'" + ((string)someValue).Replace("'", "''") + "'";

                case "DateTime":
                    // Dates use a fixed invariant-culture pattern with slashes and 24-hour time,
                    // independent of the thread's culture.
                    return "'" + ((DateTime)someValue).ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";

                case "DBNull":
                    return "NULL";

                // Booleans become the numbers 1 or 0, not TRUE or FALSE.
                case "Boolean":
                    if (!((bool)someValue))
                    {
                        return "0";
                    }
                    return "1";

                // SqlLiteral text is written verbatim with no quoting; the join's column
                // references rely on this.
                case "SqlLiteral":
                    return ((SqlLiteral)someValue).Value;
            }
            // Invariant culture keeps number formatting stable, so 1.5 stays "1.5" even where the
            // current culture uses a decimal comma.
            return Convert.ToString(someValue, CultureInfo.InvariantCulture);
        }
    }
}
