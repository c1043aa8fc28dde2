namespace RaldeRen.Runtime.ClauseBuilder
{
    using System.Diagnostics.CodeAnalysis;
    using RaldeRen.RemoteService;
	/// <summary>
	/// Abstract super class for logical clauses
	/// </summary>
	public abstract class Clause : IClause
	{
        ///<summary>
        ///Gets the type of this clause
        ///<para>= <see cref="ClauseType.WhereClause"/></para>
        ///<para>= <see cref="ClauseType.CompositionClause"/></para>
        ///</summary>
        public abstract ClauseType Type { get; }

		#region IClause Members
		/// <summary>
		/// Gets or sets the LogicOperator between subclauses
		/// </summary>
        public RemLogicOperator LogicOperator { get; set; }

		/// <summary>
		/// Gets or sets if clause is negated
		/// </summary>
		public bool Not { get; set; }

		#endregion
	}

}
