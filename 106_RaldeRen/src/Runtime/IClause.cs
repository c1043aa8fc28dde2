/*
 * A clause carries a logic operator and a negation flag; composition clauses nest further clauses
 * to any depth.
 */
using System.Collections.Generic;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime
{
  public interface IClause
  {
    RemLogicOperator LogicOperator { get; }

    bool Not { get; }
  }

  public interface ICompositionClause : IClause
  {
    IEnumerable<IClause> Clauses { get; }
  }
}
