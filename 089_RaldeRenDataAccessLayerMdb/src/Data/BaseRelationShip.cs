/*
 * Links parent rows, whose columns are the enum T, to child rows in a table whose columns are the
 * enum T2. FindRows returns the child rows whose foreign value equals the parent's primary column
 * value. It looks them up through an index function that BuildIndex registers on the child table.
 * DeleteRelationShipAsync marks matching children Deleted and ClearRelationShipAsync removes them,
 * and both recurse through each child table's ForeignCollection. The child table is resolved on
 * each access through GetTableFunc, which must be set before Table, FindRows or BuildIndex is
 * used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace RaldeRen.DataAccessLayerMdb.Data
{
  public abstract class InternalBaseRowRelationShip<T, T2> : IRowRelationship
    where T : struct, IConvertible
    where T2 : struct, IConvertible
  {
    /// <summary>
    /// GetTableFunc is invoked on every Table access and BuildIndex call; if it is null, those
    /// calls throw.
    /// </summary>
    public Func<BaseTable> GetTableFunc;

    /// <summary>
    /// Set once BuildIndex has added its index, so later calls return without adding it again.
    /// </summary>
    protected bool IsIndexRegistered;

    public abstract BaseTable<T2> Table { get; }

    //Symetrical Method with IRowRelationship
    public abstract IEnumerable<Row> FindRows(Row primaryRow, object primaryValue = null);

    public abstract void BuildIndex();

    /// <summary>
    /// These null placeholders apply only where a derived class does not implement these members
    /// explicitly, as both classes below do.
    /// </summary>
    object IRowRelationship.ForeignColumn => null;

    object IRowRelationship.PrimaryColumn => null;

    BaseTable IRowRelationship.Table => Table;

    async Task IRowRelationship.DeleteRelationShipAsync(Row primaryRow, BaseTable startingTable)
    {
      // The cast throws InvalidCastException if the row is not a Row<T>.
      await DeleteRelationShipAsync((Row<T>)primaryRow, startingTable).ConfigureAwait(false);
    }

    public async Task DeleteRelationShipAsync(Row<T> primaryRow, BaseTable startingTable)
    {
      if (Table?.Rows == null)
        return;
      // A row that is already Deleted is skipped, so a child reached through more than one path is
      // cascaded only once.
      foreach (var customer in FindRows(primaryRow))
      {

        //Deleting the children also
        if (customer.State == RowState.Deleted) continue;

        customer.SetRowState(RowState.Deleted);
        // Every relationship of the child's table runs at the same time, and the loop waits for
        // all of them before moving to the next child.
        await Task.WhenAll(customer.Table.ForeignCollection.Select(rs => rs.DeleteRelationShipAsync(customer, startingTable))).ConfigureAwait(false);
      }
      
    }

    async Task IRowRelationship.ClearRelationShipAsync(Row primaryRow, BaseTable startingTable)
    {
      await ClearRelationShipAsync((Row<T>)primaryRow, startingTable).ConfigureAwait(false);
    }

    public async Task ClearRelationShipAsync(Row<T> primaryRow, BaseTable startingTable)
    {
      if (Table?.Rows == null)
        return;
      // Each found row is cast to Row<T2> and removed from the table's row collection before its
      // own children are cleared.
      foreach (Row<T2> customer in FindRows(primaryRow))
      {

        //deleting the children also
        if (customer.State == RowState.Deleted) continue;

        Table.Rows.Remove(customer);
        await Task.WhenAll(customer.Table.ForeignCollection.Select(rs => rs.ClearRelationShipAsync(customer, startingTable))).ConfigureAwait(false);
      }
    }
  }

  public abstract class BaseRowRelationShip<T, T2> : InternalBaseRowRelationShip<T, T2>, IRowRelationship<T, T2>
    where T : struct, IConvertible
    where T2 : struct, IConvertible
  {
    //ForeignColumn ,Id aus der TabelleA 
    public abstract T2 ForeignColumn { get; }

    //Column "RowId" in der Tabelle wo die TabelleA auf die Spalte ID als GroupId zeigt
    public abstract T PrimaryColumn { get; }

    public virtual T2? SecondForeignColumn { get; }
    public virtual object SecondForeignValue { get; }

    /// <summary>
    /// Index key for a single-column link: the child row's foreign column value.
    /// </summary>
    internal object BaseRowRelationShipFindForeignValue(Row<T2> x) => x[ForeignColumn];

    /// <summary>
    /// Composite index key: the two column values joined as strings, e.g. 42 and "DE" give "42DE".
    /// It is null when no second column is set.
    /// </summary>
    internal object BaseRowRelationShipFindForeignSecondForeignValue(Row<T2> x) => SecondForeignColumn!=null? x[ForeignColumn]?.ToString() + x[SecondForeignColumn.Value]?.ToString():null;

    public override BaseTable<T2> Table
    {
      get
      {
        return (BaseTable<T2>)GetTableFunc.Invoke();
      }
    }

    public override void BuildIndex()
    {
      // The table is fetched before the flag check. A null table is treated as already indexed
      // through ?? true.
      var table = (BaseTable<T2>)GetTableFunc.Invoke();
      if (IsIndexRegistered)
        return;
      if (SecondForeignColumn==null)
      {
        if (table?.ContainsIndex(BaseRowRelationShipFindForeignValue) ?? true)
          return;

        table.AddIndex(BaseRowRelationShipFindForeignValue);
        // The rebuild makes rows already in the table searchable by the new index.
        table.RebuildIndexes();
        IsIndexRegistered = true;
      }
      else
      {
        if (table?.ContainsIndex(BaseRowRelationShipFindForeignSecondForeignValue) ?? true)
          return;

        table.AddIndex(BaseRowRelationShipFindForeignSecondForeignValue);
        table.RebuildIndexes();
        IsIndexRegistered = true;
      }
    }

    object IRowRelationship.ForeignColumn => ForeignColumn;

    object IRowRelationship.PrimaryColumn => PrimaryColumn;

    BaseTable IRowRelationship.Table => Table;

    public override IEnumerable<Row> FindRows(Row primaryRow, object primaryValue = null)
    {
      if (SecondForeignColumn == null)
      {
        // A primaryValue that is passed in takes the place of the parent row's primary column
        // value.
        return Table.Rows.FindValue(BaseRowRelationShipFindForeignValue, primaryValue ?? ((Row<T>)primaryRow)[PrimaryColumn]);
      }
      else
      {
        // Builds the key in the same form as the composite index: primary value text followed by
        // SecondForeignValue, e.g. 42 and "DE" give "42DE".
        return Table.Rows.FindValue(BaseRowRelationShipFindForeignSecondForeignValue, ((primaryValue ?? ((Row<T>)primaryRow)[PrimaryColumn]).ToString()+SecondForeignValue?.ToString()));
      }
    }
  }

  public abstract class DynamicLanguagesBaseRowRelationShip<T, T2> : InternalBaseRowRelationShip<T, T2>, IRowDynamicRelationship<T, T2>
    where T : struct, IConvertible
    where T2 : struct, IConvertible
  {
    //Column "RowId" in der Tabelle wo die TabelleA auf die Spalte ID als GroupId zeigt
    public abstract T PrimaryColumn { get; }

    public abstract IRowDynamicRelationship Create();
    /// <summary>
    /// Column name given as a string at run time, not as an enum member.
    /// </summary>
    public String ForeignColumn { get; set; }

    /// <summary>
    /// The cast to the non-generic Row allows lookup by the string column name.
    /// </summary>
    internal object DynamicLanguagesBaseRowRelationShipFindForeignValue(Row<T2> x) => ((Row)x)[ForeignColumn];

    public override BaseTable<T2> Table
    {
      get
      {
        return (BaseTable<T2>)GetTableFunc.Invoke();
      }
    }

    object IRowRelationship.ForeignColumn => ForeignColumn;

    object IRowRelationship.PrimaryColumn => PrimaryColumn;

    BaseTable IRowRelationship.Table => Table;

    public override IEnumerable<Row> FindRows(Row primaryRow, object primaryValue = null)
    {
      return Table.Rows.FindValue(DynamicLanguagesBaseRowRelationShipFindForeignValue, primaryValue ?? ((Row<T>)primaryRow)[PrimaryColumn]);
    }

    public override void BuildIndex()
    {
      var table = (BaseTable<T2>)GetTableFunc.Invoke();
      if (IsIndexRegistered)
        return;
      // Same guard as the single-column BuildIndex: no table or an existing index means no work.
      if (table?.ContainsIndex(DynamicLanguagesBaseRowRelationShipFindForeignValue) ?? true)
        return;

      table.AddIndex(DynamicLanguagesBaseRowRelationShipFindForeignValue);
      table.RebuildIndexes();
      IsIndexRegistered = true;
    }
  }
}
