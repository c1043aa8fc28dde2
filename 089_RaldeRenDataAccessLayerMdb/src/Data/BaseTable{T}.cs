/*
 * Maps an enum-described table onto rows loaded from an OLE DB reader or from serialized data, and
 * tracks their states and relationships. The constructor picks the enum columns that exist at the
 * container's version, records which column is the primary key and which is auto-increment, and
 * indexes rows by primary value. InitializeRows fills Rows, then InitializeParentRelationShips
 * links rows through ForeignCollection. The shared TableContainer.ConnectionStartTable lets only
 * the table that opened the connection close it. New rows get temporary negative keys, and
 * FastCollection indexes stay stale until RebuildIndexes runs.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using RaldeRen.DataAccessLayerMdb.Extentions;
using RaldeRen.DataAccessLayerMdb.ProjectFileMdb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
    public abstract class BaseTable<T> : BaseTable where T : struct, IConvertible
    {
        /// <summary>
        /// Last temporary key given to an added row; it counts down from zero as -1, -2 and so on.
        /// </summary>
        internal int MinValue;
        /// <summary>
        /// The enum member marked with PrimaryKeyAttribute, or null when no column has one, in
        /// which case FindRowByPrimaryValue returns null.
        /// </summary>
        object primaryColumn;
        /// <summary>
        /// Handed to every row in AddRow before the row's state is set.
        /// </summary>
        protected Action<Row<T>> OnRealValuesAccepted;
        public readonly FastCollection<Row<T>> Rows;
        /// <summary>
        /// Columns kept for T after the version filter; the constructor fills it and Columns reads
        /// it.
        /// </summary>
        readonly Dictionary<Type, T[]> ColumnCache = new Dictionary<Type, T[]>();
        /// <summary>
        /// Backing set shared with Rows, so a row object is held at most once.
        /// </summary>
        readonly HashSet<Row<T>> internalList = new HashSet<Row<T>>();

        protected BaseTable(TableContainer tableContainer)
        {
            // Columns come from the enum's values and attributes, so T must be an enum; any other
            // type throws.
            if (!typeof(T).IsEnum)
            {
                throw new Exception("InvalidTypeException");
            }
            Rows = new FastCollection<Row<T>>(internalList);
            TableContainer = tableContainer;
            if (ColumnCache.ContainsKey(typeof(T)))
            {
                primaryColumn = GetAttributeCacheEntry().Item1;
                if (primaryColumn != null && primaryColumn.ToInt16() != -1) AddIndex(BaseTableFindPrimaryValue);
                return;
            }

            // Keeps each enum member unless its ReleasedInVersionAttribute names a newer version:
            // with container "2.1" and attribute "2.3", 2.1 < 2.3, so the column is left out. Both
            // strings must parse as System.Version or this throws.
            var columns = Enum.GetValues(typeof(T)).Cast<T>().ToArray();
            var cacheColumns = new HashSet<T>();
            foreach (var column in columns)
            {
                var releseAttr = ReleasedInVersionAttribute.GetAttribute(column);
                if (releseAttr != null)
                {
                    var tableContainerVersion = new Version(TableContainer.CurrentVersion);
                    var attrVersion = new Version(releseAttr.Version);
                    if (tableContainerVersion < attrVersion) continue;
                }
                cacheColumns.Add(column);
            }
            ColumnCache.Add(typeof(T), cacheColumns.ToArray());
            // Both stay -1 when no column carries the marker; if several do, the last in Columns
            // order wins. The stored values are enum members converted by ToInt16, not positions
            // in Columns.
            int primaryKeyIndex = -1;
            int autoIncrementIndex = -1;
            foreach (var column in Columns)
            {
                if (PrimaryKeyAttribute.GetAttribute(column) != null)
                {
                    primaryKeyIndex = ((object)column).ToInt16();
                    primaryColumn = column;
                }

                if (AutoIncrementAttribute.GetAttribute(column) != null) autoIncrementIndex = ((object)column).ToInt16();
            }
            // The update delegate returns the existing tuple, so the first entry stored for T is
            // kept and later tables of the same T do not replace it.
            AttributeCache.AddOrUpdate(
                typeof(T),
                type => new Tuple<int, int>(primaryKeyIndex, autoIncrementIndex),
                (type, convertibles) => convertibles);

            // FastCollection keys this index by the delegate's target text and method name, so
            // FindRowByPrimaryValue can use it instead of scanning.
            if (primaryColumn != null && primaryColumn.ToInt16() != -1)
                AddIndex(BaseTableFindPrimaryValue);
        }

        /// <summary>
        /// Null only while nothing is cached for T.
        /// </summary>
        public T[] Columns => ColumnCache.TryGetValue(typeof(T), out T[] columns) ? columns : null;


        /// <summary>
        /// Index key function: reads the primary-key column, so primaryColumn must be non-null.
        /// </summary>
        internal object BaseTableFindPrimaryValue(Row<T> x)
        {
            return x[(T)primaryColumn];
        }

        /// <summary>
        /// Removes the row from Rows only; indexes keep it until they are rebuilt.
        /// </summary>
        internal override void RemoveRow(Row row)
        {
            Rows?.Remove((Row<T>)row);
        }


        /// <summary>
        /// Item1 is the primary-key value and Item2 the auto-increment value, each -1 when absent;
        /// throws if no entry was stored for T.
        /// </summary>
        internal sealed override Tuple<int, int> GetAttributeCacheEntry()
        {
            return AttributeCache[typeof(T)];
        }

        internal sealed override void InitializeParentRelationShips()
        {
            // List all parentRows in ChildRows.
            if (ForeignCollection.Count == 0)
            {
                return;
            }

            // Only a table that finds ConnectionStartTable empty opens the connection and later
            // closes it; a load nested inside another table's load leaves the connection alone.
            if (Connection != null && TableContainer.ConnectionStartTable == null)
            {
                TableContainer.ConnectionStartTable = this;
                Connection.Open();
            }
            // Build indices for relationship-lookup.
            foreach (var rs in ForeignCollection)
            {
                // Relationship indexes are built before the parallel pass that queries them.
                rs.BuildIndex();
            }
            // Add ParentRows
            Parallel.ForEach(Rows, (row) =>
            {
                // For each relationship, every found row gets this row as a parent, and this row
                // lists it in ChildRows under that relationship; the set for rs must already
                // exist, which NewRow provides for relationships present when the row was made.
                foreach (var rs in ForeignCollection)
                {
                    foreach (var foreignRow in rs.FindRows(row, null).ToArray())
                    {
                        foreignRow.ParentRows.Add(row);
                        row.ChildRows[rs].Add(foreignRow);
                    }
                }
            });

            // Leaves the connection open when there is none or another table opened it.
            if (Connection == null || TableContainer.ConnectionStartTable != this)
            {
                return;
            }

            TableContainer.ConnectionStartTable = null;
            Connection.Close();
        }

        internal sealed override void InitializeRows(SerializeTable serializedTable = null)
        {
            // Without serialized data, rows come from the database through the select built by
            // BuildSelectCommand; with it, from the serialized rows. Here Connection must be
            // non-null.
            if (serializedTable == null) // normal openProject
            {
                if (TableContainer.ConnectionStartTable == null)
                {
                    TableContainer.ConnectionStartTable = this;
                    Connection.Open();
                }

                using (var dbCommand = Connection.CreateCommand())
                {
                    dbCommand.Connection = Connection;
                    dbCommand.CommandText = ProjectFileMdb.ProjectFileMdb.BuildSelectCommand(this);
                    using (var reader = dbCommand.ExecuteReader())
                    {
                        // Each record becomes one row, added as unchanged.
                        while (reader.Read())
                        {
                            BuildAndAddNewRow(reader);
                        }
                    }
                }
                if (TableContainer.ConnectionStartTable != this)
                {
                    return;
                }
                TableContainer.ConnectionStartTable = null;
                Connection.Close();
            }
            else //Serialize Open
            {
                foreach (var serializeRow in serializedTable.Rows)
                {
                    BuildAndAddNewRow(serializeRow);
                }
            }
        }


        /// <summary>
        /// Adds the index only once, matched by the delegate's target text and method name.
        /// </summary>
        internal void AddIndex(Func<Row<T>, object> property)
        {
            if (!ContainsIndex(property))
            {
                Rows.AddIndex(property);
            }
        }

        internal bool ContainsIndex(Func<Row<T>, object> property)
        {
            return Rows.ContainsIndex(property);
        }

        /// <summary>
        /// Reads fields by position: the first Columns.Length fields fill the enum columns in
        /// Columns order, and the fields after them fill the dynamic language columns in
        /// DatabaseDynamicColumns order, so the select must list columns in that order.
        /// </summary>
        void BuildAndAddNewRow(DbDataReader reader)
        {
            var row = this.NewRow();
            var columns = Columns;
            var attributeCache = GetAttributeCacheEntry();
            for (var i = 0; i < columns.Length; i++)
            {
                var column = columns.GetValue(i);
                var value = reader.GetValue(i);
                // PrimaryValue is set when position i equals the stored primary-key value.
                if (attributeCache.Item1 == i)
                {
                    row.PrimaryValue = value;
                }

                ((Row)row)[column.ToInt16()] = value;
            }

            // Dynamic columns are read only for tables listed in DynamicColumnTableCollection.
            if (TableContainer.TcfgLanguages != null && TableContainer.TcfgLanguages.DynamicColumnTableCollection.Contains(GetType()))
            {
                var index = columns.Length;
                foreach (var dynamicColumn in TableContainer.TcfgLanguages.DatabaseDynamicColumns)
                {
                    var value = reader.GetValue(index);
                    ((Row)row)[dynamicColumn.Key] = value;
                    index++;
                }
            }
            // True marks the row Unchanged and accepts its values instead of treating it as new.
            AddRow(row, true);
        }

        /// <summary>
        /// Looks up each value by the column's enum name, and a missing name becomes DBNull. Every
        /// column with a value needs an OleDbColumnTypeAttribute, whose .NET type drives the
        /// conversion.
        /// </summary>
        void BuildAndAddNewRow(SerializeRow serializeRow)
        {
            var row = NewRow();
            var attributeCache = GetAttributeCacheEntry();
            var index = 0;
            foreach (var column in Columns)
            {
                if (!serializeRow.Values.TryGetValue(column.ToString(), out var value))
                {
                    value = DBNull.Value;
                }

                if (value != DBNull.Value)
                {
                    var typeFromAttrib = OleDbColumnTypeAttribute.GetAttribute(column).GetDotNetType();
                    if (typeFromAttrib == typeof(byte[]))
                    {
                        var strvalue = value.ToString();
                        // Binary text ending in ".VW7bin" is a file path whose bytes are read; any
                        // other text is decoded as Base64.
                        value = strvalue.EndsWith(".VW7bin") ? File.ReadAllBytes(strvalue) : Convert.FromBase64String(strvalue);
                    }
                    else
                    {
                        // Uses the invariant culture, so "3.5" becomes 3.5 for a Double column
                        // whatever the machine's locale.
                        value = Convert.ChangeType(value, typeFromAttrib, CultureInfo.InvariantCulture);
                    }
                }

                // Counts positions in Columns and compares them with the stored primary-key value.
                if (attributeCache.Item1 == index)
                {
                    row.PrimaryValue = value;
                }

                ((Row)row)[((object)column).ToInt16()] = value;
                index++;
            }

            if (TableContainer.TcfgLanguages != null && TableContainer.TcfgLanguages.DynamicColumnTableCollection.Contains(GetType()))
            {
                foreach (var dynamicColumn in TableContainer.TcfgLanguages.DatabaseDynamicColumns)
                {
                    if (!serializeRow.Values.TryGetValue(dynamicColumn.Key, out var value))
                    {
                        value = DBNull.Value;
                    }
                    if (value != DBNull.Value)
                    {
                        // Only non-DBNull dynamic values pass through the hook.
                        value = ChangeSerializeRowDataForDynamicColumns(value);
                    }
                    ((Row)row)[dynamicColumn.Key] = value;
                }
            }
            AddRow(row, true);
        }

        /// <summary>
        /// Returns the value unchanged; subclasses may convert dynamic values here.
        /// </summary>
        protected virtual object ChangeSerializeRowDataForDynamicColumns(object obj)
        {
            return obj;
        }

        protected override IEnumerable<Row> GetRows()
        {
            return Rows;
        }

        protected override Row NewRowInternal()
        {
            return NewRow();
        }

        /// <summary>
        /// Does nothing when Rows is null. Adding does not refresh FastCollection indexes, so use
        /// AddRowWithRebuildIndex or RebuildIndexes before lookups must see the row.
        /// </summary>
        public virtual void AddRow(Row<T> row, bool addedByReader = false)
        {
            if (Rows == null)
            {
                return;
            }
            // Has to be set before calling row.SetRowState... SetRowState will call SetState in Row and PropertyChanged Event will not have registeredHandlers. 
            row.OnRealValuesAccepted = OnRealValuesAccepted;
            Rows.Add(row);
            row.SetTable(this);
            if (addedByReader)
            {
                // Rows from the reader or from serialized data count as stored: Unchanged, with
                // current values accepted.
                row.SetRowState(RowState.Unchanged);
                row.AcceptRealValues();
                return;
            }

            row.SetRowState(RowState.Added);
            // Added rows get a temporary negative key: MinValue 0 gives -1, then -2 and -3; a
            // positive MinValue restarts at -1.
            if (row.AutoIncrementIndex != -1)
            {
                if (MinValue <= 0)
                {
                    row[row.AutoIncrementIndex] = MinValue -= 1;
                }
                else
                {
                    row[row.AutoIncrementIndex] = MinValue = -1;
                }
            }
            // Copied after the key is set, so an auto-increment primary key picks up the temporary
            // value.
            if (row.PrimaryKeyIndex != -1)
            {
                row.PrimaryValue = row[row.PrimaryKeyIndex];
            }
        }

        /// <summary>
        /// Rebuilding every index lets FindValue see the new row at once.
        /// </summary>
        public virtual void AddRowWithRebuildIndex(Row<T> row)
        {
            AddRow(row);
            RebuildIndexes();
        }

        public virtual async Task DeleteRowAsync(Row<T> row)
        {
            if (Rows == null)
            {
                return;
            }

            // Stored rows are marked Deleted but stay in Rows, and every relationship handles its
            // related rows at once. Added rows are removed outright and their links cleared. Rows
            // already Deleted are left alone.
            if (row.State != RowState.Added && row.State != RowState.Deleted)
            {
                row.SetRowState(RowState.Deleted);
                await Task.WhenAll(ForeignCollection.Select(rs => rs.DeleteRelationShipAsync(row, this))).ConfigureAwait(false);
            }
            else if (row.State == RowState.Added)
            {
                Rows.Remove(row);
                await Task.WhenAll(ForeignCollection.Select(rs => rs.ClearRelationShipAsync(row, this))).ConfigureAwait(false);
            }
        }

        public Row<T> NewRow()
        {
            // Each relationship gets an empty child set now, since InitializeParentRelationShips
            // indexes ChildRows by relationship without creating entries.
            var row = new Row<T>(this);
            foreach (var childTable in ForeignCollection)
            {
                row.ChildRows.Add(childTable, new HashSet<Row>());
            }

            if (TableContainer.TcfgLanguages != null && TableContainer.TcfgLanguages.DynamicColumnTableCollection.Contains(GetType()))
            {
                foreach (var tcfgLanguagesRow in TableContainer.TcfgLanguages.Rows)
                {
                    // One dynamic value per language row, named "L" plus its LCID (1033 gives
                    // "L1033") and starting null; LazyTableDictionary names dynamic relationship
                    // columns the same way.
                    row.AddDynamicValue("L" + tcfgLanguagesRow[TcfgLanguagesColumns.LCID]?.ToString(), null);
                }
            }
            return row;
        }

        public override void RebuildIndexes()
        {
            Rows?.RebuildIndexes();
        }

        /// <summary>
        /// Deleted rows count too, since they stay in Rows.
        /// </summary>
        public override bool AreAnyChangesIncluded()
        {
            return Rows.Any(r => r.State != RowState.Unchanged);
        }

        public override Array GetColumns()
        {
            return Columns;
        }


        //RelationShip Stuff
        public Dictionary<TChild, T> GetRelationShipColumns<TChild>() where TChild : struct, IConvertible
        {
            // Maps each foreign column of a relationship to TChild onto its primary column in T;
            // ToDictionary throws if two relationships share a foreign column.
            return ForeignCollection.Where(f => f is IRowRelationship<T, TChild>).Cast<IRowRelationship<T, TChild>>().ToDictionary(relationship => relationship.ForeignColumn, relationship => (T)relationship.PrimaryColumn);
        }

        public Dictionary<string, T> GetDynamicRelationShipColumns<TChild>() where TChild : struct, IConvertible
        {
            // The same for dynamic relationships, keyed by foreign column name.
            return ForeignCollection.Where(f => f is IRowDynamicRelationship<T, TChild>).Cast<IRowDynamicRelationship<T, TChild>>().ToDictionary(relationship => (string)relationship.ForeignColumn, relationship => (T)relationship.PrimaryColumn);
        }

        public IEnumerable<Row<TChild>> GetRelatedRowsToFirstRelationship<TChild>(Row<T> primaryRow) where TChild : struct, IConvertible
        {
            // Takes the first relationship to TChild, plain or dynamic, and returns null when
            // there is none. The child rows' indexes are rebuilt first so recently added rows are
            // found.
            var relationship = ForeignCollection.FirstOrDefault(f => f is IRowRelationship<T, TChild> || f is IRowDynamicRelationship<T, TChild>);
            ((FastCollection<Row<TChild>>)(object)relationship?.Table.Rows)?.RebuildIndexes();
            return relationship?.FindRows(primaryRow).Cast<Row<TChild>>();
        }

        public void SetRelationShipToFirstMatch<TChild>(Row<T> primaryRow, Row<TChild> foreignRow) where TChild : struct, IConvertible
        {
            var relationship = ForeignCollection.FirstOrDefault(f => f is IRowRelationship<T, TChild> || f is IRowDynamicRelationship<T, TChild>);
            // Copies the parent's key into the foreign column, by name for dynamic relationships
            // and by enum member otherwise, then links both rows.
            if (relationship == null) throw new Exception("Relation not found");

            if (relationship is IRowDynamicRelationship)
                foreignRow[relationship.ForeignColumn.ToString()] = primaryRow[(T)relationship.PrimaryColumn];
            else
                foreignRow[(TChild)relationship.ForeignColumn] = primaryRow[(T)relationship.PrimaryColumn];

            foreignRow.ParentRows.Add(primaryRow);
            // Creates the child set when the row has none for this relationship.
            if (!primaryRow.ChildRows.ContainsKey(relationship)) primaryRow.ChildRows.Add(relationship, new HashSet<Row>());
            primaryRow.ChildRows[relationship].Add(foreignRow);
        }

        public Dictionary<TChild, IEnumerable<Row<TChild>>> GetRelatedRows<TChild>(Row<T> primaryRow) where TChild : struct, IConvertible
        {
            // Covers only plain relationships; results are keyed by foreign column, and
            // Dictionary.Add throws on a repeat. The Cast is deferred, so rows are enumerated only
            // when the caller reads them.
            var relationShips = ForeignCollection.Where(f => f is IRowRelationship<T, TChild>);
            var dic = new Dictionary<TChild, IEnumerable<Row<TChild>>>();
            foreach (var relationship in relationShips)
            {
                ((FastCollection<Row<TChild>>)(object)relationship.Table.Rows).RebuildIndexes();
                dic.Add((TChild)relationship.ForeignColumn, relationship.FindRows(primaryRow).Cast<Row<TChild>>());
            }
            return dic;
        }

        public void SetRelationShip<TChild>(Row<T> primaryRow, Row<TChild> foreignRow, TChild foreignColumn) where TChild : struct, IConvertible
        {
            // Picks the relationship by comparing foreign column names as text.
            var relationship = ForeignCollection.FirstOrDefault(f => f is IRowRelationship<T, TChild> && f.ForeignColumn.ToString() == foreignColumn.ToString());
            if (relationship == null) throw new Exception("Relation not found");

            foreignRow[(TChild)relationship.ForeignColumn] = primaryRow[(T)relationship.PrimaryColumn];
            foreignRow.ParentRows.Add(primaryRow);
            if (!primaryRow.ChildRows.ContainsKey(relationship)) primaryRow.ChildRows.Add(relationship, new HashSet<Row>());
            primaryRow.ChildRows[relationship].Add(foreignRow);
        }

        public void SetDynamicRelationShip<TChild>(Row<T> primaryRow, Row<TChild> foreignRow, string foreignColumn) where TChild : struct, IConvertible
        {
            // Dynamic columns are matched by name, such as "L1033".
            var relationship = ForeignCollection.FirstOrDefault(f => f is IRowDynamicRelationship<T, TChild> && f.ForeignColumn.ToString() == foreignColumn);
            if (relationship == null) throw new Exception("DynamicRelation not found");

            foreignRow[relationship.ForeignColumn.ToString()] = primaryRow[(T)relationship.PrimaryColumn];
            foreignRow.ParentRows.Add(primaryRow);
            if (!primaryRow.ChildRows.ContainsKey(relationship)) primaryRow.ChildRows.Add(relationship, new HashSet<Row>());
            primaryRow.ChildRows[relationship].Add(foreignRow);
        }

        /// <summary>
        /// Uses the primary-value index when present, which reflects rows only up to the last
        /// rebuild; otherwise scans Rows with Equals. Returns null when there is no primary key or
        /// no match.
        /// </summary>
        public Row<T> FindRowByPrimaryValue(object value)
        {
            if (primaryColumn == null || primaryColumn.ToInt16() == -1) return null;
            return Rows.FindValue(BaseTableFindPrimaryValue, value).FirstOrDefault();
        }
    }
}
