/*
 * Turns a tree of clauses into a SQL WHERE text and binds each compared value as a named command
 * parameter. AddWhereClauses appends the built text to a select text, and BuildWhereStatement
 * walks nested groups recursively into one shared builder. Parameter names carry a running number
 * taken from the command's parameter count, so names stay distinct within one command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using RaldeRen.Runtime.ClauseBuilder;

namespace RaldeRen.Runtime.SqlFileStorage {

	public static class SqlWhereClauseBuilder {

		/// <summary>
		/// The + operators append to and return the left operand, so result += x in
		/// BuildWhereStatement extends the same builder that the caller holds.
		/// </summary>
		internal class SqlStringBuilder {
			public System.Text.StringBuilder Builder { get; private set; }

			public SqlStringBuilder() {
				Builder = new System.Text.StringBuilder();
			}
			public SqlStringBuilder(string initialText) {
				Builder = new System.Text.StringBuilder(initialText);
			}
			public SqlStringBuilder TrimEnd(char c) {
				// Removes only the trailing run of c, e.g. "a,," becomes "a".
				for (int i = Builder.Length - 1; i >= 0 && Builder[i] == c; i--) {
					Builder.Remove(i, 1);
				}
				return this;
			}
			public static SqlStringBuilder operator + (SqlStringBuilder a, string b) {
				a.Builder.Append(b);
				return a;
			}
			public static SqlStringBuilder operator + (SqlStringBuilder a,  SqlStringBuilder b) {
				a.Builder.Append(b.Builder.ToString());
				return a;
			}
			public static implicit operator string(SqlStringBuilder f) {
				return f.Builder.ToString();
			}
			public static implicit operator SqlStringBuilder(string f) {
				return new SqlStringBuilder(f);
			}
		}

		/// <summary>
		/// The select text is joined directly to "WHERE ", so it must end in whitespace. A null or
		/// empty clause list leaves the select text unchanged.
		/// </summary>
		public static DbCommand AddWhereClauses(this string commandSelectText, IEnumerable<IClause> whereStatements, DbCommand command) {
			var clauseArray = whereStatements as IClause[] ?? whereStatements?.ToArray();
			if (clauseArray != null && clauseArray.Any()) {
				var whereStatement = new SqlStringBuilder();
				BuildWhereStatement(whereStatement, clauseArray, command, 0);
				command.CommandText = commandSelectText + "WHERE " + whereStatement;
			} else {
				command.CommandText = commandSelectText;
			}
			return command;
		}

		private static void BuildWhereStatement(SqlStringBuilder result, IEnumerable<IClause> clauses, DbCommand command, int deeps) {
			// Groups nested more than 30 levels deep contribute nothing inside their parentheses.
			if (deeps > 30) {
				return; // stop rekursion if deeper than 30
			}
			foreach (var clause in clauses) {
				result += SqlFormatter.ToSqlLogicOperatorString(clause);

				if (clause is IWhereClause whereClause) {
					// Without a command, the raw value is passed to the comparison instead of a
					// parameter placeholder.
					object value = command != null ? command.AddParameter(whereClause.FieldName, whereClause.Value) : whereClause.Value;
					result += SqlFormatter.CreateComparisonClause(whereClause.FieldName, whereClause.ComparisonOperator, value, false);
				} else if (clause is ICompositionClause compositonClause) {
					result += "(";
					BuildWhereStatement(result, compositonClause.Clauses, command, deeps + 1);
					result += ")";
				}
			}
		}

		internal class SqlNamedParameter {
			public string Name { get; private set; }
			public SqlNamedParameter(string name) {
				Name = name;
			}
			/// <summary>
			/// Returning the name means formatting the object yields the parameter placeholder.
			/// </summary>
			public override string ToString() {
				return Name;
			}
		}

		internal static object AddParameter(this DbCommand command, string fieldName, object value) {
			// A one-element array binds as a single parameter; any other array binds one parameter
			// per element and returns their placeholders as an array.
			if (value is Array arr) {
				if (arr.Length == 1) {
					return CreateParameter(command, fieldName, arr.GetValue(0));
				} else {
					var parameters = new System.Collections.ObjectModel.Collection<SqlNamedParameter>();
					foreach (var val in arr) {
						parameters.Add(CreateParameter(command, fieldName, val));
					}
					return parameters.ToArray();
				}
			}
			return CreateParameter(command, fieldName, value);
		}

		internal static SqlNamedParameter CreateParameter(this DbCommand command, string fieldName, object value) {
			// With two existing parameters and field "r.Name", the key is "@p3_r_Name".
			var paramKey = $"@p{command.Parameters.Count + 1}_{fieldName.Replace('.', '_')}";

			var parameter = command.CreateParameter();
			parameter.ParameterName = paramKey;
			parameter.Value = value;
			command.Parameters.Add(parameter);

			return new SqlNamedParameter(paramKey);
		}
	}
}
