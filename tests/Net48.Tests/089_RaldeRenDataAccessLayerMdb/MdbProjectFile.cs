/*
 * Builds a SQLite project database shaped like the data layer's tables, for tests that open it
 * through the data layer. Create finds each table class by reflection and turns its column enum
 * into a CREATE TABLE statement with Jet type names. It adds a per-language column to three text
 * tables, then seeds the Global section of TcfgSystem and one TcfgLanguages row. Run executes a
 * statement with named parameters, and JetType maps one column's attributes to its declared type.
 */
using System;
using System.Data.OleDb;
using System.Linq;
using System.Reflection;
using Microsoft.Data.Sqlite;
using RaldeRen.DataAccessLayerMdb.Data;

namespace Net48.Tests.DataAccessLayerMdb
{
    /// <summary>
    /// Makes a small Access-shaped project database in the store the OleDb and DAO stand-ins open (a
    /// SQLite file): one table per table class of the data layer, its columns from the class's
    /// column enum, Jet type names as declared types, and the Global section of TcfgSystem.
    /// </summary>
    public static class MdbProjectFile
    {
        public static void Create(string file, string projectName, string version = "7.2", string dbVersion = "7.3.0.4", int lcid = 1031)
        {
            // Pooling is off so that disposing the connection releases the file; a pooled
            // connection would keep it open after this method returns.
            var builder = new SqliteConnectionStringBuilder { DataSource = file, Mode = SqliteOpenMode.ReadWriteCreate, Pooling = false };
            using (var connection = new SqliteConnection(builder.ToString()))
            {
                connection.Open();
                // Only concrete classes that derive directly from BaseTable<T> count, and the
                // generic argument T is their column enum.
                foreach (Type table in typeof(TableContainer).Assembly.GetTypes().Where(t => !t.IsAbstract && t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(BaseTable<>)))
                {
                    Type columns = table.BaseType.GetGenericArguments()[0];
                    // Each enum value becomes a bracketed column of the form [Column] TYPE, joined
                    // with commas in enum order.
                    string sql = string.Join(", ", Enum.GetValues(columns).Cast<object>().Select(c => "[" + c + "] " + JetType(c)));
                    if (table.Name == "TidxTexts" || table.Name == "TalaMessageOutput" || table.Name == "TidxFontClasses")
                    {
                        // These three tables also get a column named after the language id: with
                        // the default lcid 1031 this is [L1031], LONGBINARY for TalaMessageOutput
                        // and MEMO for the other two.
                        sql += ", [L" + lcid + "] " + (table.Name == "TalaMessageOutput" ? "LONGBINARY" : "MEMO");
                    }
                    Run(connection, "CREATE TABLE [" + table.Name + "] (" + sql + ")");
                }
                string[][] global =
                {
                    new[] { "DBVersion", dbVersion }, new[] { "MelveLorVersion", version }, new[] { "ProjectName", projectName },
                    new[] { "ProductType", "SybeRen" }, new[] { "ProjectType", "Single" }, new[] { "LCID", lcid.ToString() },
                    new[] { "UIType", "WPF" }, new[] { "DateCreated", "2024-01-01" }, new[] { "DateLastModified", "2024-01-01" },
                };
                foreach (string[] entry in global)
                {
                    // DataType 1 is a number, 3 a string.
                    Run(connection, "INSERT INTO TcfgSystem (ParentID, Section, Entry, DataType, Value) VALUES (0, 'Global', @e, @a, @v)", entry[0], entry[1], entry[0] == "LCID" ? 1 : 3);
                }
                // @l appears twice in the SQL but is bound once, so both LCID and KBLayout get the
                // first value.
                Run(connection, "INSERT INTO TcfgLanguages (LCID, KBLayout, Font, PlugInOptions) VALUES (@l, @l, 'Arial', 0)", lcid, lcid);
            }
        }

        public static void Run(SqliteConnection connection, string sql, params object[] values)
        {
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                int i = 0;
                // Placeholders are bound in this list's order, not their order in the SQL. For the
                // Global insert, with @e, @a and @v present, values 0, 1 and 2 go to @e, @v and
                // @a. An index past the last value reuses the last one.
                foreach (string name in new[] { "@e", "@v", "@l", "@a", "@b", "@c" }.Where(n => sql.Contains(n)))
                {
                    command.Parameters.AddWithValue(name, values[Math.Min(i++, values.Length - 1)]);
                }
                command.ExecuteNonQuery();
            }
        }

        private static string JetType(object column)
        {
            FieldInfo field = column.GetType().GetField(column.ToString());
            // An auto-increment column takes SQLite's rowid form and ignores any type or
            // primary-key attribute on the same field.
            if (field.GetCustomAttributes(typeof(AutoIncrementAttribute), false).Length > 0)
            {
                return "INTEGER PRIMARY KEY AUTOINCREMENT";
            }
            var type = (OleDbColumnTypeAttribute)field.GetCustomAttributes(typeof(OleDbColumnTypeAttribute), false).FirstOrDefault();
            string key = field.GetCustomAttributes(typeof(PrimaryKeyAttribute), false).Length > 0 ? " PRIMARY KEY" : "";
            // A column without OleDbColumnType is treated as VarWChar, which falls to the default
            // branch and, having no size, becomes MEMO.
            switch (type == null ? OleDbType.VarWChar : type.Type)
            {
                case OleDbType.Integer: return "LONG" + key;
                case OleDbType.SmallInt: return "SHORT" + key;
                case OleDbType.UnsignedTinyInt: return "BYTE" + key;
                case OleDbType.Boolean: return "BIT" + key;
                case OleDbType.Date: case OleDbType.DBDate: case OleDbType.DBTimeStamp: return "DATETIME" + key;
                case OleDbType.Double: return "DOUBLE" + key;
                case OleDbType.Single: return "SINGLE" + key;
                case OleDbType.Currency: case OleDbType.Decimal: case OleDbType.Numeric: return "CURRENCY" + key;
                case OleDbType.Binary: case OleDbType.VarBinary: case OleDbType.LongVarBinary: return "LONGBINARY" + key;
                case OleDbType.LongVarChar: case OleDbType.LongVarWChar: return "MEMO" + key;
                // A positive Size gives TEXT(n), for example TEXT(50). SQLite keeps these Jet
                // names as declared types and derives column affinity from them.
                default: return (type != null && type.Size > 0 ? "TEXT(" + type.Size + ")" : "MEMO") + key;
            }
        }
    }
}
