// Stand-in for the DAO (Jet/Access) COM engine, which cannot be had on Linux: a recordset reads the
// rows of a query on a SQLite database file and writes AddNew/Edit/Delete back to its table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace DAO
{
    /// <summary>The rows of a table or query, with a current record.</summary>
    public class Recordset
    {
        private const string RowIdColumn = "__dao_rowid";

        private readonly Database _database;
        private readonly string _table;
        private readonly List<string> _columns = new List<string>();
        private readonly List<string> _types = new List<string>();
        private readonly List<Row> _rows = new List<Row>();
        private readonly Fields _fields;
        private int _position;
        private EditMode _editMode = EditMode.None;
        private object[] _buffer;
        private bool[] _changed;

        private enum EditMode { None, Edit, AddNew }

        private class Row
        {
            public long RowId;
            public object[] Values;
            public bool Deleted;
        }

        internal Recordset(Database database, string source)
        {
            _database = database;
            string sql = JetSql.Translate(source.Trim());
            // A single-table query stays updatable: its rows are read with their rowid, through
            // which Edit, Delete and FindFirst address them.
            Match single = Regex.Match(sql, @"^\s*SELECT\s+(?!DISTINCT\b).*?\bFROM\s+(\[[^\]]+\]|""[^""]+""|\w+)(?:\s+(?:AS\s+)?\w+)?\s*(?:WHERE\b|ORDER\b|$)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            // A query with JOIN, GROUP BY, UNION or DISTINCT gets no table here, so AddNew, Edit,
            // Delete and FindFirst throw 3027 on it. DAO can update some join queries opened as
            // dynasets.
            if (single.Success && !Regex.IsMatch(sql, @"\b(JOIN|GROUP\s+BY|UNION)\b", RegexOptions.IgnoreCase))
            {
                _table = single.Groups[1].Value.Trim('[', ']', '"');
                sql = Regex.Replace(sql, @"^\s*SELECT\s+", "SELECT _rowid_ AS " + RowIdColumn + ", ", RegexOptions.IgnoreCase);
            }
            using (SqliteCommand command = _database.CreateCommand(sql))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                int first = (_table != null) ? 1 : 0;
                for (int i = first; i < reader.FieldCount; i++)
                {
                    _columns.Add(reader.GetName(i));
                    _types.Add(reader.GetDataTypeName(i));
                }
                while (reader.Read())
                {
                    var row = new Row { RowId = (_table != null) ? reader.GetInt64(0) : -1, Values = new object[_columns.Count] };
                    for (int i = 0; i < _columns.Count; i++)
                    {
                        row.Values[i] = JetSql.FromStorage(reader.GetValue(i + first), _types[i]);
                    }
                    _rows.Add(row);
                }
            }
            var fields = new List<Field>();
            for (int i = 0; i < _columns.Count; i++)
            {
                fields.Add(new Field(this, i, _columns[i]));
            }
            _fields = new Fields(fields);
            _position = NextLive(0);
        }

        public Fields Fields
        {
            get { return _fields; }
        }

        /// <summary>True when the current position is after the last record.</summary>
        public bool EOF
        {
            get { return _position >= _rows.Count; }
        }

        /// <summary>True when the last Find found no record.</summary>
        public bool NoMatch { get; private set; }

        public void MoveFirst()
        {
            CancelEdit();
            int first = NextLive(0);
            if (first >= _rows.Count)
            {
                throw new DAOException(3021, "No current record.");
            }
            _position = first;
        }

        public void MoveNext()
        {
            CancelEdit();
            if (EOF)
            {
                throw new DAOException(3021, "No current record.");
            }
            _position = NextLive(_position + 1);
        }

        /// <summary>Makes the first record that meets the criteria (a WHERE clause without WHERE)
        /// the current one; NoMatch tells whether there was one.</summary>
        public void FindFirst(string Criteria)
        {
            // This stub allows FindFirst only on a single-table query and throws 3027 otherwise,
            // while DAO also finds in read-only snapshot recordsets. Here the criteria run as
            // SQLite SQL against the whole table, and only the rowids found are matched to this
            // recordset's rows.
            RequireTable();
            var matches = new HashSet<long>();
            using (SqliteCommand command = _database.CreateCommand("SELECT _rowid_ FROM " + JetSql.Quote(_table) + " WHERE " + JetSql.Translate(Criteria)))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    matches.Add(reader.GetInt64(0));
                }
            }
            for (int i = 0; i < _rows.Count; i++)
            {
                if (!_rows[i].Deleted && matches.Contains(_rows[i].RowId))
                {
                    CancelEdit();
                    _position = i;
                    NoMatch = false;
                    return;
                }
            }
            NoMatch = true;
        }

        /// <summary>Starts a new record; Update inserts it.</summary>
        public void AddNew()
        {
            RequireTable();
            _editMode = EditMode.AddNew;
            _buffer = new object[_columns.Count];
            _changed = new bool[_columns.Count];
            for (int i = 0; i < _buffer.Length; i++)
            {
                _buffer[i] = DBNull.Value;
            }
        }

        /// <summary>Copies the current record into the edit buffer; Update writes it back.</summary>
        public void Edit()
        {
            RequireTable();
            Row row = CurrentRow();
            _editMode = EditMode.Edit;
            _buffer = (object[])row.Values.Clone();
            _changed = new bool[_columns.Count];
        }

        /// <summary>Writes the record started by AddNew or Edit to the table.</summary>
        public void Update(int UpdateType = (int)UpdateTypeEnum.dbUpdateRegular, bool Force = false)
        {
            if (_editMode == EditMode.None)
            {
                throw new DAOException(3020, "Update or CancelUpdate without AddNew or Edit.");
            }
            var names = new List<string>();
            var placeholders = new List<string>();
            using (SqliteCommand command = _database.CreateCommand(string.Empty))
            {
                for (int i = 0; i < _columns.Count; i++)
                {
                    if (_changed[i])
                    {
                        names.Add(JetSql.Quote(_columns[i]));
                        placeholders.Add("@p" + i);
                        command.Parameters.AddWithValue("@p" + i, JetSql.ToStorage(_buffer[i]));
                    }
                }
                if (_editMode == EditMode.AddNew)
                {
                    command.CommandText = (names.Count == 0)
                        ? "INSERT INTO " + JetSql.Quote(_table) + " DEFAULT VALUES"
                        : "INSERT INTO " + JetSql.Quote(_table) + " (" + string.Join(", ", names) + ") VALUES (" + string.Join(", ", placeholders) + ")";
                    command.ExecuteNonQuery();
                    command.CommandText = "SELECT last_insert_rowid()";
                    command.Parameters.Clear();
                    long rowId = (long)command.ExecuteScalar();
                    // The new record joins the end of the recordset; the current record stays the
                    // one that was current before AddNew.
                    _rows.Add(ReadRow(rowId));
                }
                else
                {
                    Row row = CurrentRow();
                    if (names.Count > 0)
                    {
                        var sets = new List<string>();
                        for (int i = 0; i < names.Count; i++)
                        {
                            sets.Add(names[i] + " = " + placeholders[i]);
                        }
                        command.CommandText = "UPDATE " + JetSql.Quote(_table) + " SET " + string.Join(", ", sets) + " WHERE _rowid_ = @rowid";
                        command.Parameters.AddWithValue("@rowid", row.RowId);
                        command.ExecuteNonQuery();
                    }
                    row.Values = ReadRow(row.RowId).Values;
                }
            }
            CancelEdit();
        }

        /// <summary>Deletes the current record from the table; it stays current until the next move.</summary>
        public void Delete()
        {
            RequireTable();
            Row row = CurrentRow();
            using (SqliteCommand command = _database.CreateCommand("DELETE FROM " + JetSql.Quote(_table) + " WHERE _rowid_ = @rowid"))
            {
                command.Parameters.AddWithValue("@rowid", row.RowId);
                command.ExecuteNonQuery();
            }
            row.Deleted = true;
            CancelEdit();
        }

        internal object GetValue(int index)
        {
            if (_editMode != EditMode.None)
            {
                return _buffer[index];
            }
            return CurrentRow().Values[index];
        }

        internal void SetValue(int index, object value)
        {
            if (_editMode == EditMode.None)
            {
                throw new DAOException(3020, "Update or CancelUpdate without AddNew or Edit.");
            }
            _buffer[index] = JetSql.Coerce(value, _types[index]);
            _changed[index] = true;
        }

        private Row ReadRow(long rowId)
        {
            var row = new Row { RowId = rowId, Values = new object[_columns.Count] };
            var names = _columns.ConvertAll(JetSql.Quote);
            using (SqliteCommand command = _database.CreateCommand("SELECT " + string.Join(", ", names) + " FROM " + JetSql.Quote(_table) + " WHERE _rowid_ = @rowid"))
            {
                command.Parameters.AddWithValue("@rowid", rowId);
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    reader.Read();
                    for (int i = 0; i < _columns.Count; i++)
                    {
                        row.Values[i] = JetSql.FromStorage(reader.GetValue(i), _types[i]);
                    }
                }
            }
            return row;
        }

        private Row CurrentRow()
        {
            if (EOF || _rows[_position].Deleted)
            {
                throw new DAOException(3021, "No current record.");
            }
            return _rows[_position];
        }

        private int NextLive(int start)
        {
            int i = start;
            while (i < _rows.Count && _rows[i].Deleted)
            {
                i++;
            }
            return i;
        }

        private void CancelEdit()
        {
            _editMode = EditMode.None;
            _buffer = null;
            _changed = null;
        }

        private void RequireTable()
        {
            if (_table == null)
            {
                throw new DAOException(3027, "Cannot update. Database or object is read-only.");
            }
        }
    }

    /// <summary>The field interface through which the product reads and writes values.</summary>
    public interface _Field
    {
        object Value { get; set; }
    }

    /// <summary>A field of a recordset (its value in the current record) or of a table definition
    /// (its column, which can be renamed).</summary>
    public class Field : _Field
    {
        private readonly Recordset _recordset;
        private readonly TableDef _tableDef;
        private readonly int _index;
        private string _name;

        internal Field(Recordset recordset, int index, string name)
        {
            _recordset = recordset;
            _index = index;
            _name = name;
        }

        internal Field(TableDef tableDef, string name)
        {
            _tableDef = tableDef;
            _name = name;
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_tableDef == null)
                {
                    throw new DAOException(3219, "Invalid operation.");
                }
                _tableDef.RenameColumn(_name, value);
                _name = value;
            }
        }

        public object Value
        {
            get
            {
                if (_recordset == null)
                {
                    throw new DAOException(3219, "Invalid operation.");
                }
                return _recordset.GetValue(_index);
            }
            set
            {
                if (_recordset == null)
                {
                    throw new DAOException(3219, "Invalid operation.");
                }
                _recordset.SetValue(_index, value);
            }
        }
    }

    /// <summary>The fields of a recordset or table definition, by name (any case) or position.</summary>
    public class Fields : IEnumerable
    {
        private readonly List<Field> _fields;

        internal Fields(List<Field> fields)
        {
            _fields = fields;
        }

        public Field this[object Item]
        {
            get
            {
                if (Item is int)
                {
                    return _fields[(int)Item];
                }
                string name = Convert.ToString(Item);
                Field field = _fields.Find(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
                if (field == null)
                {
                    throw new DAOException(3265, "Item not found in this collection.");
                }
                return field;
            }
        }

        public void Refresh()
        {
        }

        public IEnumerator GetEnumerator()
        {
            return _fields.GetEnumerator();
        }
    }
}
