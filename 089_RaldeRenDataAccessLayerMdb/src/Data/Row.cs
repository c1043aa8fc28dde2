/*
 * Holds one table row: values keyed by column number, values keyed by dynamic column name, and an
 * edit state. Each indexer write passes through SetRowState, whose rules decide the new state;
 * AcceptRealValues copies the current values into the Real snapshots and then runs
 * OnRealValuesAccepted. Row<T> ties a row to a BaseTable<T>, seeds one null value per enum column
 * and takes the primary key and auto-increment indexes from the table's attribute cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldeRen.DataAccessLayerMdb.Extentions;

namespace RaldeRen.DataAccessLayerMdb.Data
{
    public abstract class Row
    {
        public readonly ConcurrentHashSet<Row> ParentRows = new ConcurrentHashSet<Row>();
        public readonly Dictionary<IRowRelationship, HashSet<Row>> ChildRows = new Dictionary<IRowRelationship, HashSet<Row>>();

        internal readonly Dictionary<string, object> DynamicValues = new Dictionary<string, object>(StringComparer.Ordinal);
        /// <summary>
        /// -1 means no such column; the Row&lt;T&gt; constructor replaces both from the table's
        /// attribute cache.
        /// </summary>
        internal int PrimaryKeyIndex = -1;
        internal int AutoIncrementIndex = -1;

        internal object PrimaryValue;
        public readonly Dictionary<int, object> Values = new Dictionary<int, object>();
        /// <summary>
        /// Snapshot written by AcceptRealValues; Values and DynamicValues hold the edited copy.
        /// </summary>
        internal readonly Dictionary<int, object> RealValues = new Dictionary<int, object>();
        internal readonly Dictionary<string, object> RealDynamicValues = new Dictionary<string, object>(StringComparer.Ordinal);

        internal abstract void AcceptRealValues();
        public abstract void CopyFromOtherRow(Row rowToCopy, bool fullCopy = false);

        public RowState State { get; private set; }
        public BaseTable Table { get; private set; }

        public object this[string columnName]
        {
            get => this.DynamicValues[columnName];
            set
            {
                // Only names already added with AddDynamicValue can be set. State is changed
                // first, so on a deleted row SetRowState throws and the value is not stored.
                if (!this.DynamicValues.ContainsKey(columnName))
                    throw new Exception("Column not found");
                this.SetRowState(RowState.Modified);
                this.DynamicValues[columnName] = value;
            }
        }

        public object this[int column]
        {
            get => this.Values[column];
            set
            {
                if (this.State != RowState.Added)
                {
                    // Every column except one that is both primary key and auto-increment marks
                    // the row Modified. Example: with both indexes 0, writing column 0 keeps the
                    // state; with primary key 0 and auto-increment -1, it becomes Modified. Added
                    // rows skip the check.
                    if (this.PrimaryKeyIndex != column || this.PrimaryKeyIndex == column && this.AutoIncrementIndex != column)
                    {
                        this.SetRowState(RowState.Modified);
                    }
                }

                this.Values[column] = value;
            }
        }

        internal void AddDynamicValue(string column, object value)
        {
            // A duplicate name is ignored and keeps its first value; State is not touched.
            if (!this.DynamicValues.ContainsKey(column))
            {
                this.DynamicValues.Add(column, value);
            }
        }

        internal void ChangeDynamicKey(string oldColumn, string newColumn)
        {
            // Throws KeyNotFoundException if oldColumn is missing; if newColumn already exists,
            // the moved value is dropped and the existing one kept.
            var oldValue = this.DynamicValues[oldColumn];
            this.RemoveDynamicValue(oldColumn);
            this.AddDynamicValue(newColumn, oldValue);
            this.SetRowState(RowState.Modified);
        }

        internal void RemoveDynamicValue(string column)
        {
            this.DynamicValues.Remove(column);
        }

        internal void SetRowState(RowState newState)
        {
            if (this.Table == null)
            {
                return;
            }

            if (this.State == RowState.Deleted)
            {
                throw new Exception("This row is marked as deleted, changes aren't allowed");
            }

            // An Added row only leaves Added for Unchanged, so editing a new row keeps it Added;
            // other states take newState directly. Deleted is final, since every later call throws
            // above, even for Unchanged.
            if(this.State != RowState.Added)
            {
                this.State = newState;
            }
            else
            {
                if(this.State == RowState.Added && newState == RowState.Unchanged)
                {
                    this.State = newState;
                }
            }
        }

        internal void SetTable(BaseTable table)
        {
            this.Table = table;
        }
    }

    public class Row<T> : Row where T : struct, IConvertible
    {
        public BaseTable<T> Table => (BaseTable<T>)base.Table;

        internal Action<Row<T>> OnRealValuesAccepted;

        internal Row(BaseTable<T> table)
        {
            this.SetTable(table);
            var cachedEntry = this.Table.GetAttributeCacheEntry();
            this.PrimaryKeyIndex = cachedEntry.Item1;
            this.AutoIncrementIndex = cachedEntry.Item2;

            // Each enum column gets a null slot keyed by its Int16 value; State stays at its
            // default, Unchanged, until SetRowState changes it.
            foreach (var column in this.Table.Columns)
            {
                this.Values.Add(column.ToInt16(), null);
            }
        }

        public object this[T column]
        {
            get => this.Values[column.ToInt16()];
            set
            {
                if (this.State != RowState.Added)
                {
                    if (this.PrimaryKeyIndex != column.ToInt16() || this.PrimaryKeyIndex == column.ToInt16() && this.AutoIncrementIndex != column.ToInt16())
                    {
                        this.SetRowState(RowState.Modified);
                    }
                }

                // Runs before the store, so the handler still finds the old value in Values and
                // gets the new one as its argument.
                this.CheckLCIDChanged?.Invoke(this, column, value);
                this.Values[column.ToInt16()] = value;
            }
        }

        public override void CopyFromOtherRow(Row rowToCopy, bool fullCopy = false)
        {
            this.CopyFromOtherRow((Row<T>) rowToCopy, fullCopy);
        }

        public void CopyFromOtherRow(Row<T> rowToCopy, bool fullCopy)
        {
            foreach (var column in this.Table.Columns)
            {
                // Without fullCopy the auto-increment column is skipped, so the target keeps its
                // own value there.
                if (!fullCopy)
                {
                    var result = this.Table.GetAttributeCacheEntry();
                    if (column.ToInt16() == result.Item2)
                    {
                        continue;
                    }
                }

                // Copying through the indexer changes the target's State and fires
                // CheckLCIDChanged as any edit does.
                this[column] = rowToCopy[column];
            }

            foreach (var dynamicValue in rowToCopy.DynamicValues)
            {
                // Every dynamic name must already exist on the target, or the string indexer
                // throws.
                this[dynamicValue.Key] = dynamicValue.Value;
            }
        }

        public override string ToString()
        {
            var text = "PrimaryKey: " + this.PrimaryValue + " Values [ ";
            // The cast goes through object so an array of an int-based enum passes as int[];
            // anything else fails and throws below. Example result: PrimaryKey: 5 Values [ ID: 5|
            // Name: Main| ].
            var columns = (object)this.Table.Columns as int[];
            var enumType = typeof(T);
            if (columns == null)
            {
                throw new Exception("Columns of table can not be cast as int-array");
            }
            text = columns.Aggregate(text, (current, column) => current + (Enum.GetName(enumType, column) + ": " + this[column] + "| "));
            text += "]";
            return text;
        }
        
        internal sealed override void AcceptRealValues()
        {
            // Clearing first makes a repeated call replace the snapshot instead of throwing on
            // duplicate keys.
            this.RealValues.Clear();
            foreach (var column in this.Table.GetColumns())
            {
                var value = this[column.ToInt16()];
                this.RealValues.Add(column.ToInt16(), value);
            }
            this.RealDynamicValues.Clear();
            foreach (var pair in this.DynamicValues)
            {
                this.RealDynamicValues.Add(pair.Key, pair.Value);
            }
            this.OnRealValuesAccepted?.Invoke(this);
        }
        internal delegate void CheckLCIDChangedDelegate(Row<T> row, T column, object value);
        internal CheckLCIDChangedDelegate CheckLCIDChanged;
    }
}
