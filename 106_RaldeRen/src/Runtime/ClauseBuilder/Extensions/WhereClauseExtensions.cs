/*
 * Converts clause trees into remote-service clause objects. Each where clause becomes a
 * RemWhereClause with its fields copied, and each composition becomes a RemCompositionClause whose
 * children are converted recursively into an array.
 */
using System;
using System.Linq;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.ClauseBuilder.Extensions
{

  public static class WhereClauseExtensions
  {

    public static RemClause ToRemClause(this Clause clause)
    {
      // Precondition: a clause whose Type is not WhereClause must be a CompositionClause, or the
      // cast below throws InvalidCastException.
      if (clause.Type == ClauseType.WhereClause)
      {
        var whereClause = (WhereClause)clause;
        return new RemWhereClause
        {
          FieldName = whereClause.FieldName,
          ComparisonOperator = whereClause.ComparisonOperator,
          LogicOperator = whereClause.LogicOperator,
          Not = whereClause.Not,
          Value = whereClause.Value
        };
      }
      else
      {
        var compositionClause = (CompositionClause)clause;
        return new RemCompositionClause
        {
          LogicOperator = compositionClause.LogicOperator,
          Not = compositionClause.Not,
          Clauses = compositionClause.Clauses.Select(c => c.ToRemClause()).ToArray()
        };
      }
    }
    public static RemClause ToRemClause(this IClause clause)
    {
      // Checked first, so a clause already in remote form is passed through unchanged instead of
      // being rebuilt.
      if (clause is RemClause remClause)
        return remClause;
      else if (clause is IWhereClause whereClause)
      {
        return new RemWhereClause
        {
          FieldName = whereClause.FieldName,
          ComparisonOperator = whereClause.ComparisonOperator,
          LogicOperator = whereClause.LogicOperator,
          Not = whereClause.Not,
          Value = whereClause.Value
        };
      }
      else if (clause is ICompositionClause compositionClause)
      {
        // Clauses is IEnumerable<IClause>, so each child goes back through this overload; a child
        // of no known kind becomes a null element in the array.
        return new RemCompositionClause
        {
          LogicOperator = compositionClause.LogicOperator,
          Not = compositionClause.Not,
          Clauses = compositionClause.Clauses.Select(c => c.ToRemClause()).ToArray()
        };
      }

      // Reached for null input or any other IClause kind; the caller gets null, not an exception.
      return null;
    }
  }
}
