/*
 * Read-only description of a SELECT: columns, tables, joins, where and having conditions,
 * grouping, ordering and distinctness, with a top limit given as ITopClause and as a count.
 */
using System.Collections.Generic;

namespace RaldeRen.Runtime.QueryBuilder
{
    public interface ISelectQuery
    {
        bool Distinct { get; }
        IEnumerable<string> GroupByColumns { get; }
        IWhereStatementCollection HavingStatements { get; }
        IEnumerable<IJoinClause> Joins { get; }
        IEnumerable<IOrderByClause> OrderByStatements { get; }
        IEnumerable<string> SelectedColumns { get; }
        IEnumerable<string> SelectedTables { get; }
        ITopClause TopClause { get; }
        int TopRecordsCount { get; }
        IWhereStatementCollection WhereStatements { get; }
    }
}
