// Stand-in for the Jet/ACE OLE DB provider, which Mono does not have: rows read from the SQLite
// file come out with the .NET types Jet gives for the columns' declared types.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace OleDb
{
    /// <summary>A forward-only reader over the rows of a command.</summary>
    public sealed class OleDbDataReader : DbDataReader
    {
        private readonly SqliteDataReader _reader;
        private readonly SqliteCommand _command;
        private readonly OleDbConnection _closeConnection;

        internal OleDbDataReader(SqliteDataReader reader, SqliteCommand command, OleDbConnection closeConnection)
        {
            _reader = reader;
            _command = command;
            _closeConnection = closeConnection;
        }

        public override int Depth => 0;
        public override int FieldCount => _reader.FieldCount;
        public override bool HasRows => _reader.HasRows;
        public override bool IsClosed => _reader.IsClosed;
        public override int RecordsAffected => _reader.RecordsAffected;
        public override object this[int ordinal] => GetValue(ordinal);
        public override object this[string name] => GetValue(GetOrdinal(name));

        public override bool Read() => _reader.Read();
        public override bool NextResult() => _reader.NextResult();
        private string[] _names;

        /// <summary>
        /// The column's name; as Jet names them, a name that more than one column of the result has
        /// is given with its table ("TpdbItems.Name", "TidxTexts.Name").
        /// </summary>
        public override string GetName(int ordinal) => Names()[ordinal];

        public override int GetOrdinal(string name)
        {
            string[] names = Names();
            for (int i = 0; i < names.Length; i++)
            {
                if (string.Equals(names[i], name, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return _reader.GetOrdinal(name);
        }

        private string[] Names()
        {
            if (_names == null)
            {
                var names = new string[_reader.FieldCount];
                DataTable schema = null;
                for (int i = 0; i < names.Length; i++)
                {
                    names[i] = _reader.GetName(i);
                }
                for (int i = 0; i < names.Length; i++)
                {
                    string name = _reader.GetName(i);
                    int count = 0;
                    for (int k = 0; k < names.Length; k++)
                    {
                        if (string.Equals(_reader.GetName(k), name, StringComparison.OrdinalIgnoreCase))
                        {
                            count++;
                        }
                    }
                    if (count > 1)
                    {
                        schema = schema ?? _reader.GetSchemaTable();
                        string table = schema.Rows[i]["BaseTableName"] as string;
                        if (!string.IsNullOrEmpty(table))
                        {
                            names[i] = table + "." + name;
                        }
                    }
                }
                _names = names;
            }
            return _names;
        }
        public override bool IsDBNull(int ordinal) => _reader.IsDBNull(ordinal);

        /// <summary>The OLE DB type name of the column (DBTYPE_I4, DBTYPE_WVARCHAR, ...).</summary>
        public override string GetDataTypeName(int ordinal) => JetTypes.OleDbTypeName(_reader.GetDataTypeName(ordinal));

        public override Type GetFieldType(int ordinal) => JetTypes.FieldType(_reader.GetDataTypeName(ordinal));

        public override object GetValue(int ordinal)
        {
            return JetTypes.FromStorage(_reader.GetValue(ordinal), _reader.GetDataTypeName(ordinal));
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++)
            {
                values[i] = GetValue(i);
            }
            return count;
        }

        /// <summary>
        /// Each typed getter converts the mapped value with Convert instead of requiring its exact
        /// type, so an Int32 column read through GetInt64 or GetString succeeds here;
        /// System.Data.OleDb performs no conversion and throws InvalidCastException. GetString on a
        /// null column gives an empty string here, because Convert.ToString maps DBNull to empty,
        /// where System.Data.OleDb throws.
        /// </summary>
        public override bool GetBoolean(int ordinal) => Convert.ToBoolean(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override byte GetByte(int ordinal) => Convert.ToByte(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override char GetChar(int ordinal) => Convert.ToChar(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override DateTime GetDateTime(int ordinal) => Convert.ToDateTime(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override decimal GetDecimal(int ordinal) => Convert.ToDecimal(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override double GetDouble(int ordinal) => Convert.ToDouble(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override float GetFloat(int ordinal) => Convert.ToSingle(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override Guid GetGuid(int ordinal) => _reader.GetGuid(ordinal);
        public override short GetInt16(int ordinal) => Convert.ToInt16(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override int GetInt32(int ordinal) => Convert.ToInt32(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override long GetInt64(int ordinal) => Convert.ToInt64(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override string GetString(int ordinal) => Convert.ToString(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => _reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => _reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        public override IEnumerator GetEnumerator() => new DbEnumerator(this);

        /// <summary>The columns' description, their DataType and ColumnSize as Jet gives them.</summary>
        public override DataTable GetSchemaTable()
        {
            DataTable schema = _reader.GetSchemaTable();
            for (int i = 0; i < schema.Rows.Count && i < FieldCount; i++)
            {
                string declared = _reader.GetDataTypeName(i);
                schema.Rows[i]["DataType"] = JetTypes.FieldType(declared);
                schema.Rows[i]["ColumnName"] = GetName(i);
                // Only a size declared in parentheses, such as TEXT(50), replaces ColumnSize here;
                // every other column keeps the size Microsoft.Data.Sqlite reports, where
                // System.Data.OleDb reports the provider's size for each type.
                int size = JetTypes.ColumnSize(_command.Connection, schema.Rows[i]["BaseTableName"] as string, schema.Rows[i]["BaseColumnName"] as string);
                if (size > 0)
                {
                    schema.Rows[i]["ColumnSize"] = size;
                }
            }
            return schema;
        }

        public override void Close()
        {
            if (!_reader.IsClosed)
            {
                _reader.Close();
                _command.Dispose();
                _closeConnection?.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>Jet column types, told by a column's declared type in the SQLite file.</summary>
    internal static class JetTypes
    {
        private enum Kind { Text, Memo, Boolean, Byte, Short, Long, Single, Double, Currency, Date, Binary }

        private static Kind KindOf(string declaredType)
        {
            string t = (declaredType ?? string.Empty).ToUpperInvariant();
            if (t.Contains("BIT") || t.Contains("BOOL") || t.Contains("YESNO") || t.Contains("LOGICAL")) return Kind.Boolean;
            if (t.Contains("TINYINT") || t == "BYTE") return Kind.Byte;
            if (t.Contains("SMALLINT") || t.Contains("SHORT")) return Kind.Short;
            if (t.Contains("LONGTEXT") || t.Contains("MEMO") || t.Contains("NOTE")) return Kind.Memo;
            if (t.Contains("BINARY") || t.Contains("BLOB") || t.Contains("IMAGE") || t.Contains("OLEOBJECT")) return Kind.Binary;
            if (t.Contains("INT") || t.Contains("LONG") || t.Contains("COUNTER") || t.Contains("AUTOINCREMENT")) return Kind.Long;
            if (t.Contains("SINGLE")) return Kind.Single;
            if (t.Contains("DOUBLE") || t.Contains("FLOAT") || t.Contains("REAL")) return Kind.Double;
            if (t.Contains("CURRENCY") || t.Contains("MONEY") || t.Contains("DECIMAL") || t.Contains("NUMERIC")) return Kind.Currency;
            if (t.Contains("DATE") || t.Contains("TIME")) return Kind.Date;
            return Kind.Text;
        }

        internal static Type FieldType(string declaredType)
        {
            switch (KindOf(declaredType))
            {
                case Kind.Boolean: return typeof(bool);
                case Kind.Byte: return typeof(byte);
                case Kind.Short: return typeof(short);
                case Kind.Long: return typeof(int);
                case Kind.Single: return typeof(float);
                case Kind.Double: return typeof(double);
                case Kind.Currency: return typeof(decimal);
                case Kind.Date: return typeof(DateTime);
                case Kind.Binary: return typeof(byte[]);
                default: return typeof(string);
            }
        }

        internal static string OleDbTypeName(string declaredType)
        {
            switch (KindOf(declaredType))
            {
                case Kind.Boolean: return "DBTYPE_BOOL";
                case Kind.Byte: return "DBTYPE_UI1";
                case Kind.Short: return "DBTYPE_I2";
                case Kind.Long: return "DBTYPE_I4";
                case Kind.Single: return "DBTYPE_R4";
                case Kind.Double: return "DBTYPE_R8";
                case Kind.Currency: return "DBTYPE_CY";
                case Kind.Date: return "DBTYPE_DATE";
                case Kind.Binary: return "DBTYPE_LONGVARBINARY";
                case Kind.Memo: return "DBTYPE_WLONGVARCHAR";
                default: return "DBTYPE_WVARCHAR";
            }
        }

        /// <summary>A stored value as the .NET value Jet gives for the column's type.</summary>
        internal static object FromStorage(object value, string declaredType)
        {
            if (value == null || value is DBNull)
            {
                return DBNull.Value;
            }
            CultureInfo c = CultureInfo.InvariantCulture;
            switch (KindOf(declaredType))
            {
                case Kind.Boolean: return value is string ? bool.Parse((string)value) : Convert.ToDouble(value, c) != 0;
                case Kind.Byte: return Convert.ToByte(value, c);
                case Kind.Short: return Convert.ToInt16(value, c);
                // A stored integer outside the Int32 range comes back as a long here, although
                // GetFieldType still reports Int32 for the column.
                case Kind.Long: return value is long && ((long)value > int.MaxValue || (long)value < int.MinValue) ? value : Convert.ToInt32(value, c);
                case Kind.Single: return Convert.ToSingle(value, c);
                case Kind.Double: return Convert.ToDouble(value, c);
                case Kind.Currency: return Convert.ToDecimal(value, c);
                case Kind.Date: return value is string ? DateTime.Parse((string)value, c) : Convert.ToDateTime(value, c);
                case Kind.Binary: return value is string ? System.Text.Encoding.UTF8.GetBytes((string)value) : value;
                default: return value is byte[] ? value : Convert.ToString(value, c);
            }
        }

        /// <summary>A parameter value in the form SQLite stores.</summary>
        internal static object ToStorage(object value)
        {
            if (value is bool)
            {
                return (bool)value ? 1 : 0;
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            if (value is Enum)
            {
                return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            }
            return value ?? DBNull.Value;
        }

        /// <summary>The size of a TEXT(n) column from the table's declaration; 0 when it has none.</summary>
        internal static int ColumnSize(SqliteConnection connection, string table, string column)
        {
            if (string.IsNullOrEmpty(table) || string.IsNullOrEmpty(column))
            {
                return 0;
            }
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT type FROM pragma_table_info(@t) WHERE name = @c";
                command.Parameters.AddWithValue("@t", table);
                command.Parameters.AddWithValue("@c", column);
                string type = command.ExecuteScalar() as string ?? string.Empty;
                int open = type.IndexOf('(');
                int size;
                return open > 0 && int.TryParse(type.Substring(open + 1).TrimEnd(')', ' '), NumberStyles.Integer, CultureInfo.InvariantCulture, out size) ? size : 0;
            }
        }
    }

    /// <summary>The Jet functions the product's SQL calls that SQLite lacks.</summary>
    internal static class JetFunctions
    {
        internal static void Register(SqliteConnection connection)
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            // Now gives text in yyyy-MM-dd HH:mm:ss form in this stub, while Jet's Now returns a
            // Date/Time value.
            connection.CreateFunction("now", () => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", c));
            connection.CreateFunction("ucase", (string s) => s?.ToUpperInvariant());
            connection.CreateFunction("lcase", (string s) => s?.ToLowerInvariant());
            connection.CreateFunction("len", (string s) => s == null ? (int?)null : s.Length);
            // The length argument is required here; Jet's Mid also accepts two arguments and then
            // returns the rest of the text.
            connection.CreateFunction("mid", (string s, int start, int length) => s == null ? null : start > s.Length ? string.Empty : s.Substring(start - 1, Math.Min(length, s.Length - start + 1)));
            connection.CreateFunction("left", (string s, int length) => s?.Substring(0, Math.Min(length, s.Length)));
            connection.CreateFunction("right", (string s, int length) => s?.Substring(Math.Max(0, s.Length - length)));
            connection.CreateFunction("nz", (object value, object other) => value ?? other);
            connection.CreateFunction("cstr", (object value) => Convert.ToString(value, c));
            connection.CreateFunction("clng", (object value) => Convert.ToInt32(value, c));
            connection.CreateFunction("cint", (object value) => Convert.ToInt16(value, c));
            connection.CreateFunction("cdbl", (object value) => Convert.ToDouble(value, c));
        }
    }
}
