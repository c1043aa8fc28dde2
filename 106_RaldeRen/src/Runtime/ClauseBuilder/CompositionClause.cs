using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace RaldeRen.Runtime.ClauseBuilder
{
	/// <summary>
	/// A group of clauses that is rendered in parentheses. Its own Clauses list is separate from
	/// the list the group sits in.
	/// </summary>
	public class CompositionClause : Clause, ICompositionClause
	{
		/// <summary>
		/// Creates a new CompostionClause from an existing one (e.g. from conversion from RemCompositionClause
		/// </summary>
		/// <param name="compositionClause"></param>
		/// <returns></returns>
		public static CompositionClause CopyFrom(ICompositionClause compositionClause)
		{
			// Copies recursively: every sub-clause goes through ToClause, so nested groups become
			// new CompositionClause instances. A null source list gives a group with null Clauses.
			return new CompositionClause(Filter.ToClauseList(compositionClause.Clauses))
			       	{
			       		LogicOperator = compositionClause.LogicOperator,
			       		Not = compositionClause.Not
			       	};
		}

		internal CompositionClause()
			: this(new List<Clause>())
		{
		}

		/// <summary>
		/// Creates a new CompositionClause from the list of given clauses
		/// </summary>
		/// <param name="clauses"></param>
		internal CompositionClause(IList<Clause> clauses)
		{
			Clauses = clauses;
		}

		#region ICompositionClause Members

		/// <summary>
		/// Gets the logical expressions which form this composite clause
		/// </summary>
		public IList<Clause> Clauses { get; private set; }

        ///<summary>
        ///<para>= <see cref="ClauseType.CompositionClause"/></para>
        ///</summary>
        public override ClauseType Type { get { return ClauseType.CompositionClause; } }

		#endregion

		#region IClause Members

		/// <summary>
		/// The explicit interface member exposes the same list as the public Clauses property.
		/// </summary>
		IEnumerable<IClause> ICompositionClause.Clauses
		{
			get { return Clauses; }
		}

		#endregion
	}
}
