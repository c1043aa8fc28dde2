using System;
using System.Diagnostics.CodeAnalysis;
using RaldeRen.RemoteService;
namespace RaldeRen.Runtime.ClauseBuilder
{
	/// <summary>
	/// Denotes a Where-Part in a query
	/// </summary>
	public class WhereClause : Clause, IWhereClause
	{
		/// <summary>
		/// Creates a new whereclause from an RemWhereClause
		/// </summary>
		/// <param name="whereClause"></param>
		/// <returns></returns>
		public static WhereClause CopyFrom(IWhereClause whereClause)
		{
			// A member-wise copy. Value is assigned, not cloned, so an array value is the same
			// instance as in the source.
			return new WhereClause
			       	{
						ComparisonOperator = whereClause.ComparisonOperator,
				       	Value = whereClause.Value,
				       	FieldName = whereClause.FieldName,
				       	LogicOperator = whereClause.LogicOperator,
				       	Not = whereClause.Not
			       	};
		}

        /// <summary>
        /// Internal, so other assemblies get instances only through CopyFrom or the builders.
        /// </summary>
        internal WhereClause() { }

        #region IWhereClause Members

		/// <summary>
		/// Gets or sets the name of the column the where clause applies to
		/// </summary>
		public string FieldName { get; set; }

        /// <summary>
        /// Gets or sets the comparison operator of the where clause
        /// </summary>
        public RemComparison ComparisonOperator { get; set; }

		/// <summary>
		/// Gets or sets the argument of the where clause
		/// </summary>
		public Object Value { get; set; }

        ///<summary>
        ///<para>= <see cref="ClauseType.WhereClause"/></para>
        ///</summary>
        public override ClauseType Type { get { return ClauseType.WhereClause; } }

		#endregion

	}
}
