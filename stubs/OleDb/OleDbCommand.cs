// Stand-in for the Jet/ACE OLE DB provider, which Mono does not have: commands carry Jet SQL over
// to SQLite and bind OleDb's positional parameters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace OleDb
{
    /// <summary>A SQL statement on an OleDbConnection; "?" (or "@name") marks a parameter, bound by position.</summary>
    public sealed class OleDbCommand : DbCommand
    {
        private readonly OleDbParameterCollection _parameters = new OleDbParameterCollection();

        public OleDbCommand()
        {
        }

        public OleDbCommand(string cmdText)
        {
            CommandText = cmdText;
        }

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            CommandText = cmdText;
            Connection = connection;
        }

        public OleDbCommand(string cmdText, OleDbConnection connection, OleDbTransaction transaction)
            : this(cmdText, connection)
        {
            Transaction = transaction;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new OleDbConnection Connection { get; set; }
        public new OleDbTransaction Transaction { get; set; }
        public new OleDbParameterCollection Parameters => _parameters;

        protected override DbConnection DbConnection
        {
            get { return Connection; }
            set { Connection = (OleDbConnection)value; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return Transaction; }
            set { Transaction = (OleDbTransaction)value; }
        }

        protected override DbParameterCollection DbParameterCollection => _parameters;

        /// <summary>
        /// Cancel and Prepare do nothing here. The real OleDbCommand asks the provider to stop a
        /// running command or to prepare the statement.
        /// </summary>
        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return new OleDbParameter();
        }

        /// <summary>The SQLite command of this statement, its parameters bound.</summary>
        private SqliteCommand Build()
        {
            if (Connection == null)
            {
                // This message always names ExecuteReader, even when ExecuteNonQuery or
                // ExecuteScalar was called. The real command names the method that was called.
                throw new InvalidOperationException("ExecuteReader: Connection property has not been initialized.");
            }
            SqliteCommand command = Connection.Sqlite.CreateCommand();
            command.Transaction = Transaction?.Root;
            int count;
            // CommandType and CommandTimeout are not applied, so the text is always run as SQL.
            // The real command runs StoredProcedure and TableDirect text as a procedure or table
            // name and honours the timeout.
            command.CommandText = JetSql.Translate(CommandText ?? string.Empty, out count);
            // Only each parameter's Value is bound, and OleDbType, DbType, Size and Direction play
            // no part. So output and return-value parameters get nothing back, unlike with the
            // real provider. Parameters beyond the placeholder count are left out.
            for (int i = 0; i < count && i < _parameters.Count; i++)
            {
                command.Parameters.AddWithValue("@p" + (i + 1).ToString(CultureInfo.InvariantCulture), JetTypes.ToStorage(_parameters[i].Value));
            }
            return command;
        }

        public override int ExecuteNonQuery()
        {
            using (SqliteCommand command = Build())
            {
                return command.ExecuteNonQuery();
            }
        }

        public override object ExecuteScalar()
        {
            using (OleDbDataReader reader = ExecuteReader())
            {
                return reader.Read() && reader.FieldCount > 0 ? reader.GetValue(0) : null;
            }
        }

        public new OleDbDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public new OleDbDataReader ExecuteReader(CommandBehavior behavior)
        {
            SqliteCommand command = Build();
            // Apart from CloseConnection, the behavior flags (SingleRow, SchemaOnly,
            // SequentialAccess and the rest) are dropped here, while the real command passes them
            // on to the provider.
            try
            {
                // Key information comes with every schema table here; SQLite takes no such flag.
                return new OleDbDataReader(command.ExecuteReader(), command, (behavior & CommandBehavior.CloseConnection) != 0 ? Connection : null);
            }
            catch
            {
                command.Dispose();
                throw;
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return ExecuteReader(behavior);
        }
    }

    /// <summary>A parameter; OleDbType gives the Jet type its value is stored as.</summary>
    public sealed class OleDbParameter : DbParameter
    {
        private string _name = string.Empty;
        private string _sourceColumn = string.Empty;

        public OleDbParameter()
        {
        }

        public OleDbParameter(string name, object value)
        {
            ParameterName = name;
            Value = value;
        }

        public OleDbParameter(string name, OleDbType dataType)
        {
            ParameterName = name;
            OleDbType = dataType;
        }

        public OleDbParameter(string name, OleDbType dataType, int size)
            : this(name, dataType)
        {
            Size = size;
        }

        public OleDbParameter(string name, OleDbType dataType, int size, string srcColumn)
            : this(name, dataType, size)
        {
            SourceColumn = srcColumn;
        }

        /// <summary>
        /// OleDbType and DbType are set separately here. In the real OleDbParameter, setting one
        /// sets the other to the matching type.
        /// </summary>
        public OleDbType OleDbType { get; set; } = OleDbType.VarWChar;
        public override DbType DbType { get; set; } = DbType.String;
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }

        public override string ParameterName
        {
            get { return _name; }
            set { _name = value ?? string.Empty; }
        }

        public override int Size { get; set; }

        public override string SourceColumn
        {
            get { return _sourceColumn; }
            set { _sourceColumn = value ?? string.Empty; }
        }

        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }

        public override void ResetDbType()
        {
            DbType = DbType.String;
        }
    }

    /// <summary>The parameters of a command, in placeholder order.</summary>
    public sealed class OleDbParameterCollection : DbParameterCollection
    {
        private readonly List<OleDbParameter> _items = new List<OleDbParameter>();

        public override int Count => _items.Count;
        public override object SyncRoot => ((ICollection)_items).SyncRoot;

        public new OleDbParameter this[int index]
        {
            get { return _items[index]; }
            set { _items[index] = value; }
        }

        public new OleDbParameter this[string parameterName]
        {
            get { return _items[IndexOfChecked(parameterName)]; }
            set { _items[IndexOfChecked(parameterName)] = value; }
        }

        public OleDbParameter Add(OleDbParameter value)
        {
            _items.Add(value);
            return value;
        }

        public OleDbParameter Add(string parameterName, OleDbType oleDbType)
        {
            return Add(new OleDbParameter(parameterName, oleDbType));
        }

        public OleDbParameter Add(string parameterName, OleDbType oleDbType, int size)
        {
            return Add(new OleDbParameter(parameterName, oleDbType, size));
        }

        public OleDbParameter AddWithValue(string parameterName, object value)
        {
            return Add(new OleDbParameter(parameterName, value));
        }

        public override int Add(object value)
        {
            // Null is stored as is here, where the real collection throws ArgumentNullException.
            // This stub also accepts a parameter already held by another collection, which the
            // real one refuses with ArgumentException.
            _items.Add((OleDbParameter)value);
            return _items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
            {
                Add(value);
            }
        }

        public override void Clear() => _items.Clear();
        public override bool Contains(object value) => _items.Contains(value as OleDbParameter);
        public override bool Contains(string value) => IndexOf(value) >= 0;
        public override void CopyTo(Array array, int index) => ((ICollection)_items).CopyTo(array, index);
        public override IEnumerator GetEnumerator() => _items.GetEnumerator();
        public override int IndexOf(object value) => _items.IndexOf(value as OleDbParameter);
        public override int IndexOf(string parameterName) => _items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
        public override void Insert(int index, object value) => _items.Insert(index, (OleDbParameter)value);
        public override void Remove(object value) => _items.Remove(value as OleDbParameter);
        public override void RemoveAt(int index) => _items.RemoveAt(index);
        public override void RemoveAt(string parameterName) => _items.RemoveAt(IndexOfChecked(parameterName));
        protected override DbParameter GetParameter(int index) => _items[index];
        protected override DbParameter GetParameter(string parameterName) => _items[IndexOfChecked(parameterName)];
        protected override void SetParameter(int index, DbParameter value) => _items[index] = (OleDbParameter)value;
        protected override void SetParameter(string parameterName, DbParameter value) => _items[IndexOfChecked(parameterName)] = (OleDbParameter)value;

        private int IndexOfChecked(string parameterName)
        {
            int index = IndexOf(parameterName);
            if (index < 0)
            {
                throw new IndexOutOfRangeException("An OleDbParameter with ParameterName '" + parameterName + "' is not contained by this OleDbParameterCollection.");
            }
            return index;
        }
    }

    /// <summary>Fills DataSets and DataTables from a select command.</summary>
    public sealed class OleDbDataAdapter : DbDataAdapter
    {
        public OleDbDataAdapter()
        {
        }

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
            : this(new OleDbCommand(selectCommandText, selectConnection))
        {
        }
    }

    /// <summary>Carries the Jet SQL forms the product uses over to SQLite.</summary>
    internal static class JetSql
    {
        /// <summary>
        /// "?" and "@name" placeholders become @p1, @p2, ... in order (count gives how many);
        /// @@IDENTITY becomes last_insert_rowid(), '&amp;' concatenation becomes '||', MOD becomes
        /// '%', "text" literals become 'text' and #date# literals become 'yyyy-MM-dd HH:mm:ss'.
        /// [names] and 'literals' stay as they are.
        /// </summary>
        internal static string Translate(string sql, out int count)
        {
            var result = new StringBuilder(sql.Length + 16);
            count = 0;
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                if (c == '[' || c == '\'')
                {
                    int end = sql.IndexOf(c == '[' ? ']' : '\'', i + 1);
                    end = end < 0 ? sql.Length - 1 : end;
                    result.Append(sql, i, end - i + 1);
                    i = end + 1;
                }
                else if (c == '"')
                {
                    int end = sql.IndexOf('"', i + 1);
                    end = end < 0 ? sql.Length : end;
                    result.Append('\'').Append(sql.Substring(i + 1, end - i - 1).Replace("'", "''")).Append('\'');
                    i = end + 1;
                }
                else if (c == '#' && i + 1 < sql.Length && char.IsDigit(sql[i + 1]) && sql.IndexOf('#', i + 1) > 0)
                {
                    int end = sql.IndexOf('#', i + 1);
                    DateTime date = DateTime.Parse(sql.Substring(i + 1, end - i - 1), CultureInfo.InvariantCulture);
                    result.Append('\'').Append(date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)).Append('\'');
                    i = end + 1;
                }
                else if (c == '@' && string.Compare(sql, i, "@@IDENTITY", 0, 10, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    result.Append("last_insert_rowid()");
                    i += 10;
                }
                else if (c == '?' || c == '@' && i + 1 < sql.Length && (char.IsLetter(sql[i + 1]) || sql[i + 1] == '_'))
                {
                    i++;
                    while (c == '@' && i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_'))
                    {
                        i++;
                    }
                    count++;
                    result.Append("@p").Append(count.ToString(CultureInfo.InvariantCulture));
                }
                else if (c == '&')
                {
                    result.Append("||");
                    i++;
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    int start = i;
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_'))
                    {
                        i++;
                    }
                    string word = sql.Substring(start, i - start);
                    result.Append(string.Equals(word, "MOD", StringComparison.OrdinalIgnoreCase) ? "%" : word);
                }
                else
                {
                    result.Append(c);
                    i++;
                }
            }
            string translated = result.ToString();
            // Jet takes the updated table's name before a SET column (UPDATE T SET T.Name = ...);
            // SQLite takes the column alone, and in a one-table UPDATE the name adds nothing.
            Match update = Regex.Match(translated, @"^\s*UPDATE\s+\[?(\w+)\]?\s+SET\s", RegexOptions.IgnoreCase);
            if (update.Success)
            {
                string table = Regex.Escape(update.Groups[1].Value);
                translated = Regex.Replace(translated, @"(?<![\w.])\[?" + table + @"\]?\.(?=\[?\w)", string.Empty, RegexOptions.IgnoreCase);
            }
            return translated;
        }
    }
}
