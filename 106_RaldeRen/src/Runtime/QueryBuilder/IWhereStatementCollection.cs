/*
 * Enumerates sequences of where clauses, one inner sequence per group, and exposes a ClauseLevels
 * count.
 */
using System.Collections;
using System.Collections.Generic;

namespace RaldeRen.Runtime.QueryBuilder
{
    public interface IWhereStatementCollection : IEnumerable<IEnumerable<IWhereClause>>, IEnumerable
    {
        int ClauseLevels { get; }
    }
}
