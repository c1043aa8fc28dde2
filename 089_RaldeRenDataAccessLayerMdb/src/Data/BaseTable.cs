/*
 * Untyped base for a table. It holds its container, its database connection and relationship
 * collections, and it declares abstract hooks for columns, rows, row creation, index rebuilding
 * and change detection. The internal Rows property and the public NewRow method forward to the
 * protected GetRows and NewRowInternal.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;

namespace RaldeRen.DataAccessLayerMdb.Data
{
  public abstract class BaseTable
  {
    public TableContainer TableContainer;
    internal DbConnection Connection;

    //Cache Attributes for fetching
    protected static readonly ConcurrentDictionary<Type, Tuple<int, int>> AttributeCache = new ConcurrentDictionary<Type, Tuple<int, int>>();

    public abstract Array GetColumns();

    internal abstract void InitializeParentRelationShips();
    internal abstract void InitializeRows(SerializeTable serializedTable = null);
    internal abstract void RemoveRow(Row row);
    internal abstract Tuple<int, int> GetAttributeCacheEntry();

    protected abstract IEnumerable<Row> GetRows();
    protected abstract Row NewRowInternal();

    internal IEnumerable<Row> Rows => GetRows();

    public Row NewRow()
    {
      return NewRowInternal();
    }

    public abstract void RebuildIndexes();

    internal virtual void InitializeChildRelationShips()
    {
    }

    /// <summary>
    /// By default a table has no find columns and search returns no row.
    /// </summary>
    public virtual Array GetFindColumns()
    {
      return null;
    }

    public virtual Row FindRowBySearchValue(string value)
    {
      return null;
    }

    public abstract bool AreAnyChangesIncluded();

    /// <summary>
    /// The relationship cascades walk this collection to reach child tables when rows are deleted
    /// or cleared.
    /// </summary>
    internal readonly Collection<IRowRelationship> ForeignCollection = new Collection<IRowRelationship>();
    internal readonly Collection<IRowDynamicRelationship> DynamicForeignCollection = new Collection<IRowDynamicRelationship>();
  }
}
