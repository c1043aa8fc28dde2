using System;
using System.Collections.Generic;
using System.Collections;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Runtime.ClauseBuilder
{
    /// <summary>
    /// <para><i>Visualized and .NET</i></para>
    /// <para><i>Version 5.0.4 and higher</i></para>
    /// <para>Provides functions to convert a <see cref="WhereClauseBuilder{TEnum}">WhereClauseBuilders</see> into a sql statement. The sql is compatible to a filters <see cref="IXmlEx.QueryAsWhereClause"/> property.
    /// <para><i>Available SQL:</i></para>
    /// <list type="bullet">
    /// <item><description>
    /// =
    /// </description></item>
    /// <item><description>
    /// &gt;
    /// </description></item>
    /// <item><description>
    /// &lt;
    /// </description></item>
    /// <item><description>
    /// &gt;=
    /// </description></item>
    /// <item><description>
    /// &lt;=
    /// </description></item>
    /// <item><description>
    /// [Not] In(x,x,x)
    /// </description></item>
    /// <item><description>
    /// [Not] Between x AND x
    /// </description></item>
    /// </list>
    /// No special formatting for <see cref="Boolean"/> is provided.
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
    /// VP >= 12 AND TimeStamp > '2010/30/01 17:10:11' OR Time < '2010/30/01 17:10:11' OR (Time < '2010/30/01 17:10:11') AND (Time < '2010/30/01 17:10:11') OR (Time < '2010/30/01 17:10:11')  
    /// </code>
    /// <seealso cref="Array">Clause sql string calculation.</seealso>
    /// </example>
    /// </para>
    /// </summary>
    public static class SqlFormatter
    {
		#region Clauses

        /// <summary>
        /// <para>Converts the specified clauses to sql string.</para>
        /// </summary>
        /// <param name="clauses">The clauses.</param>
        public static string ToSqlString(this IEnumerable<IClause> clauses)
        {
        	// A null or empty sequence gives an empty string.
        	var clauseBuilder = string.Empty;

			if (clauses != null)
			{
			    foreach (var clause in clauses)
			    {
			    	// The operator prefix comes before each clause, the first one included. First
			    	// renders as nothing, so [First A=1, And B=2] gives "A = 1 AND B = 2".
			    	clauseBuilder += ToSqlLogicOperatorString(clause);
			        var whereClauseBuilder = clause as IWhereClause;
			        if (whereClauseBuilder != null)
			        {
			            // Field names are rendered here without square brackets.
			            clauseBuilder += ToSqlString(whereClauseBuilder);
			        }
			        else
			        {
			            var compositionClauseBuilder = clause as ICompositionClause;
			            if (compositionClauseBuilder != null)
			            {
			                // Groups render recursively in parentheses. A group with null or empty
			                // Clauses renders as "()".
			                clauseBuilder += "(" + ToSqlString(compositionClauseBuilder.Clauses) + ")";
			            }
			        }
			    }
			}
			return clauseBuilder;
        }
		
		/// <summary>
		/// <para>Converts this <see cref="IWhereClause"/> object to a <see cref="String"/> for use in an sql statement.</para>
		/// <example>
		/// <code>
		/// CreateComparisonClause("Colum1", RemComparison.Equals, 100)
		/// </code>will return <c>Colum"1 = 100</c>
		/// <code>
		/// CreateComparisonClause("Colum1", RemComparison.Equals, (DateTime)value)
		/// </code>will return <c>Colum1 = '1900-01-01'</c>
		/// </example>
		/// </summary>
		/// <param name="whereClause">The whereclause information.</param>
		/// <returns>A <see cref="String"/> with all necessery clause information.</returns>
		/// <exception cref="FormatException">The given comparison operator is not implemented.</exception>
        public static string ToSqlString(this IWhereClause whereClause)
        {
			// Always without brackets around the field name.
			return CreateComparisonClause(whereClause.FieldName, whereClause.ComparisonOperator, whereClause.Value, false);
        }

        /// <summary>
		/// <para>Converts a <see cref="IClause"/> object to a <see cref="String"/> for use in a sql statement.</para>
		/// <example>
		/// <code>
		/// CreateComparisonClause("Colum1", RemComparison.Equals, 100)
		/// </code>will return <c>Colum"1 = 100</c>
		/// <code>
		/// CreateComparisonClause("Colum1", RemComparison.Equals, (DateTime)value)
		/// </code>will return <c>Colum1 = '1900-01-01'</c>
		/// </example>
		/// </summary>
		/// <param name="clause">The whereclause information.</param>
		/// <returns>A <see cref="String"/> with all necessery clause information.</returns>
		/// <exception cref="FormatException">The given comparison operator is not implemented.</exception>
        public static string ToSqlLogicOperatorString(this IClause clause)
        {
        	var string1 = string.Empty;
            // Operators other than And, Or and First add no prefix.
            switch (clause.LogicOperator)
            {
                case RemLogicOperator.And:
                    string1 += " AND ";
                    break;
                case RemLogicOperator.Or:
                    string1 += " OR ";
                    break;
                case RemLogicOperator.First:
                    break;
            }
            // NOT follows the operator, giving for example " AND NOT (A = 1)".
            if (clause.Not)
            {
                string1 += "NOT ";
            }
			return string1;
        }

		#endregion

		/// <summary>
		/// <para>Converts a <see cref="String"/> fieldname, <see cref="RemComparison"/> and a <see cref="Object"/> into a <see cref="String"/>.</para>
		/// <example>
		/// <code>
		/// CreateComparisonClause("Colum1", RemComparison.Equals, 100)
		/// </code>will return <c>Colum"1 = 100</c>
		/// <code>
		/// CreateComparisonClause("Colum1", RemComparison.Equals, (DateTime)value)
		/// </code>will return <c>Colum1 = '1900-01-01'</c>
		/// </example>
		/// </summary>
		/// <param name="fieldName">Name of the column.</param>
		/// <param name="comparisonOperator">Operator used for value comparison.</param>
		/// <param name="value">Value which is compared against value of column with the specified name.</param>
		/// <param name="fieldNameInBrackets">Specifies if field name should be wrapped in square brackets.</param>
		/// <returns>A <see cref="String"/> with all necessery clause information.</returns>
		/// <exception cref="FormatException">The given comparison operator is not implemented.</exception>
		public static string CreateComparisonClause(string fieldName, RemComparison comparisonOperator, object value, bool fieldNameInBrackets)
		{
			// In SQL, "= NULL" never matches, so null and DBNull become IS NULL tests. Only Equals
			// and NotEquals are allowed with them; any other operator throws a plain Exception.
			if (value == null || value == System.DBNull.Value)
			{
				if (comparisonOperator != RemComparison.Equals && 
                    comparisonOperator != RemComparison.NotEquals)
			    {
			        throw new Exception("Cannot use comparison operator " + comparisonOperator + " for NULL values.");
			    }
                var result = string.Empty;
				switch (comparisonOperator)
				{
					case RemComparison.Equals:
						result = fieldName + " IS NULL";
						break;
					case RemComparison.NotEquals:
						// This produces "NOT Col IS NULL", which SQL treats the same as "Col IS
						// NOT NULL".
						result = "NOT " + fieldName + " IS NULL";
						break;
				}

			    // This returns before the bracket step, so null comparisons never get a bracketed
			    // field name.
			    return result;
			}

		    if (fieldNameInBrackets)
			{
				// A name that already starts with '[' is left as it is, so it is never wrapped
				// twice.
				if (!fieldName.StartsWith("["))
				{
                    // brackets in sql statements (e.g. for column names), should reduce the risk of errors, for example, if 
                    // hypens are used b/w the words of a column name
                    fieldName = string.Format("[{0}]", fieldName);
				}
			}

			// An operator that the switch below does not handle returns an empty string.
			string Result = "";

			switch (comparisonOperator)
			{
				case RemComparison.Equals:
                    // Scalar comparisons are guarded against array values. The range and list
                    // cases further down use the inverted check.
                    Guard.ThrowIfArgumentInvalid("value", () => value.GetType().IsArray, string.Format("Value for {0} has wrong datatype {1}", fieldName, value.GetType()));
					Result = fieldName + " = " + FormatSqlValue(value);
					break;
				case RemComparison.NotEquals:
                    Guard.ThrowIfArgumentInvalid("value", () => value.GetType().IsArray, string.Format("Value for {0} has wrong datatype {1}", fieldName, value.GetType()));
					Result = fieldName + " <> " + FormatSqlValue(value);
					break;
				case RemComparison.GreaterThan:
                    Guard.ThrowIfArgumentInvalid("value", () => value.GetType().IsArray, string.Format("Value for {0} has wrong datatype {1}", fieldName, value.GetType()));
					Result = fieldName + " > " + FormatSqlValue(value);
					break;
                case RemComparison.GreaterOrEquals:
                    Guard.ThrowIfArgumentInvalid("value", () => value.GetType().IsArray, string.Format("Value for {0} has wrong datatype {1}", fieldName, value.GetType()));
					Result = fieldName + " >= " + FormatSqlValue(value);
					break;
                case RemComparison.LessThan:
                    Guard.ThrowIfArgumentInvalid("value", () => value.GetType().IsArray, string.Format("Value for {0} has wrong datatype {1}", fieldName, value.GetType()));
					Result = fieldName + " < " + FormatSqlValue(value);
					break;
                case RemComparison.LessOrEquals:
                    Guard.ThrowIfArgumentInvalid("value", () => value.GetType().IsArray, string.Format("Value for {0} has wrong datatype {1}", fieldName, value.GetType()));
					Result = fieldName + " <= " + FormatSqlValue(value);
					break;
                case RemComparison.Like:
                    Guard.ThrowIfArgumentInvalid("value", () => value.GetType().IsArray, string.Format("Value for {0} has wrong datatype {1}", fieldName, value.GetType()));
					Result = fieldName + " LIKE " + FormatSqlValue(value);
					break;
                case RemComparison.NotLike:
                    Guard.ThrowIfArgumentInvalid("value", () => value.GetType().IsArray, string.Format("Value for {0} has wrong datatype {1}", fieldName, value.GetType()));
					// Negation comes before the field name: "NOT Col LIKE 'a%'".
					Result = "NOT " + fieldName + " LIKE " + FormatSqlValue(value);
					break;
                case RemComparison.NotBetween:
                    Guard.ThrowIfArgumentInvalid("value", () => !value.GetType().IsArray, string.Format("Value for {0} has wrong datatype {1}", fieldName, value.GetType()));
					// Only elements 0 and 1 are read: [5,10] gives "Col NOT BETWEEN 5 AND 10".
					// Extra elements are ignored, and a shorter array throws from Array.GetValue.
					Result = fieldName + " NOT BETWEEN " + FormatSqlValue(value, 0) + " AND " + FormatSqlValue(value, 1);
					break;
                case RemComparison.Between:
                    Guard.ThrowIfArgumentInvalid("value", () => !value.GetType().IsArray, string.Format("Value for {0} has wrong datatype {1}", fieldName, value.GetType()));
					Result = fieldName + " BETWEEN " + FormatSqlValue(value, 0) + " AND " + FormatSqlValue(value, 1);
					break;
                case RemComparison.NotIn:
                    Guard.ThrowIfArgumentInvalid("value", () => !value.GetType().IsArray, string.Format("Value for {0} has wrong datatype {1}", fieldName, value.GetType()));
					// The elements are joined with commas: [0,5,6] gives "Col NOT IN (0,5,6)". An
					// empty array gives "Col NOT IN ()".
					Result = fieldName + " NOT IN (" + FormatSqlValue(value as Array) + ")";
					break;
                case RemComparison.In:
                    Guard.ThrowIfArgumentInvalid("value", () => !value.GetType().IsArray, string.Format("Value for {0} has wrong datatype {1}", fieldName, value.GetType()));
					Result = fieldName + " IN (" + FormatSqlValue(value as Array) + ")";
					break;
			}
			return Result;
		}



		#region private methods
        /// <summary>
        /// <para>Formats the sql value.</para>
        /// </summary>
        /// <param name="someValue">Some sql value.</param>
        /// <param name="idx">Index of the sql value.</param>
        internal static string FormatSqlValue(object someValue, int idx)
        {
            var arrayValue = someValue as Array;
            // Only reachable with an array in the normal path, because the Between cases check for
            // one first.
            return arrayValue == null ? "NULL" : FormatSqlValue(arrayValue.GetValue(idx));
        }

        /// <summary>
        /// <para>Formats the sql value.</para>
        /// </summary>
        /// <param name="arrayValue">The ArrayValue to add to the query.</param>
        internal static string FormatSqlValue(Array arrayValue)
        {
            if (arrayValue == null)
            {
                return "NULL";
            }
            var stringResult = string.Empty;
			// Each element is formatted by its own runtime type, so an object[] may mix strings,
			// dates and numbers.
			foreach (var value in arrayValue)
			{
				stringResult += FormatSqlValue(value);
                stringResult += ",";
			}

			// Drops the separator after the last element. An empty array yields an empty string.
			return stringResult.TrimEnd(new[] { ',' });
        }

        /// <summary>
        /// <para>Formats the value with dependence on the sql.</para>
        /// </summary>
        /// <param name="someValue">Some sql value.</param>
        internal static string FormatSqlValue(object someValue)
        {
            if (someValue == null)
            {
                return "NULL";
            }
            // The dispatch uses the runtime type, so a boxed value is formatted by what it is, not
            // by the declared type.
            switch (someValue.GetType().Name)
            {
                case "String":
                    // Single quotes are doubled, so O'Neil becomes 'O''Neil'.
                    return "'" + ((string)someValue).Replace("'", "''") + "'";
                case "DateTime":
                    // A fixed format with invariant culture, at whole-second precision. The 3rd of
                    // February 2010 at 17:00:05.250 renders as '2010/02/03 17:00:05', and the
                    // milliseconds are dropped.
                    return "'" + ((DateTime)someValue).ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "'";
                case "DBNull":
                    return "NULL";
                case "Boolean":
                    // Booleans render as 1 or 0 rather than as TRUE/FALSE.
                    return (bool)someValue ? "1" : "0";
                default:
                    // Invariant culture keeps '.' as the decimal separator, so 1.5 renders as
                    // "1.5" whatever the thread culture is.
                    return Convert.ToString(someValue, System.Globalization.CultureInfo.InvariantCulture);
            }
        }
		#endregion

    }
}
