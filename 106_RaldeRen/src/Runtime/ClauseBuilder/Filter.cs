using System;
using System.Collections.Generic;
using System.Linq;

// namespace is not named according to the existing naming convention, because the classses are deployed and because the npatibility
// with existing code

namespace RaldeRen.Runtime.ClauseBuilder
{
	/// <summary>
	/// Provides some extension methods to ease filter handling on data logger
	/// </summary>
	public static class Filter
	{
		/// <summary>
		/// Create a whereclause builder for a table
		/// </summary>
		/// <typeparam name="TEnum"></typeparam>
		/// <param name="column"></param>
		/// <returns></returns>
		public static WhereClauseBuilder<TEnum> Where<TEnum>(TEnum column) where TEnum : IConvertible
		{
			// The builder gets a fresh list of its own. Its LogicOperator keeps the default value
			// and is not set to First.
			return new WhereClauseBuilder<TEnum>(column);
		}

		/// <summary>
		/// Takes an existing clause and converts it into a WhereClauseBuilder
		/// This is used to extend clauses defined with Visualized
		/// </summary>
		/// <typeparam name="TEnum"></typeparam>
		/// <param name="existingClause"></param>
		/// <returns></returns>
		public static ClauseBuilder<TEnum> Where<TEnum>(IClause existingClause) where TEnum : IConvertible
		{
			// The clause is copied into a new list, so clauses appended later change only the
			// builder's list. Types other than where and composition clauses throw
			// ArgumentException.
			return new ClauseBuilder<TEnum>(new List<Clause> { existingClause.ToClause() });
		}


		/// <summary>
		/// Takes a list of existing clauses and converts it into a WhereClauseBuilder
		/// This is used to extend clauses defined with Visualized
		/// </summary>
		/// <typeparam name="TEnum"></typeparam>
		/// <param name="existingClauses"></param>
		/// <returns></returns>
		public static ClauseBuilder<TEnum> Where<TEnum>(IEnumerable<IClause> existingClauses) where TEnum : IConvertible
		{
			// A null sequence gives a builder whose ContainingList is null.
			return new ClauseBuilder<TEnum>(existingClauses.ToClauseList());
		}

		#region ToClause(s)

		internal static IList<Clause> ToClauseList(this IEnumerable<IClause> clauses)
		{
            // Null passes through as null, not as an empty list.
            if (clauses == null)
            {
                return null;
            }
			return clauses.Select(item => item.ToClause()).ToList();
		}

		internal static Clause ToClause(this IClause clause)
		{
			// If a type implements both interfaces, it is treated as a where clause.
			if (clause is IWhereClause)
			{
				return WhereClause.CopyFrom((IWhereClause)clause);
			}
			if (clause is ICompositionClause)
			{
				return CompositionClause.CopyFrom((ICompositionClause) clause);
			}
			// Any other IClause implementation is rejected here.
			throw new ArgumentException(string.Format("Claus '{0}' cannot be converted to Builder Clause", clause));
		}

		#endregion
	}
}
