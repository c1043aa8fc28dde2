// Stand-in for the DAO (Jet/Access) COM engine, which cannot be had on Linux: an open database is a
// connection to a SQLite database file; TableDefs reads its schema.
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

namespace DAO
{
    /// <summary>An open database file.</summary>
    public class Database
    {
        private readonly Workspace _workspace;
        private SqliteConnection _connection;
        private SqliteTransaction _transaction;
        private bool _closePending;

        // Databases still open when the process ends are closed then, as the engine does when it
        // shuts down; a SQLite connection left to the finalizer may crash the runtime on exit.
        private static readonly List<Database> s_open = new List<Database>();

        static Database()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
            {
                foreach (Database database in s_open.ToArray())
                {
                    if (database._transaction != null)
                    {
                        database._transaction.Dispose();
                        database._transaction = null;
                    }
                    database._closePending = false;
                    database.Close();
                }
            };
        }

        internal Database(Workspace workspace, string path, bool readOnly)
        {
            _workspace = workspace;
            var builder = new SqliteConnectionStringBuilder
            {
                DataSource = path,
                Mode = readOnly ? SqliteOpenMode.ReadOnly : SqliteOpenMode.ReadWrite,
                Pooling = false
            };
            _connection = new SqliteConnection(builder.ToString());
            try
            {
                _connection.Open();
                // A file that is not a database fails here rather than on the first query.
                using (var command = CreateCommand("SELECT count(*) FROM sqlite_master"))
                {
                    command.ExecuteScalar();
                }
                s_open.Add(this);
            }
            catch (SqliteException err)
            {
                _connection.Dispose();
                throw new DAOException(3343, "Unrecognized database format '" + path + "'. " + err.Message);
            }
        }

        public TableDefs TableDefs
        {
            get { return new TableDefs(this); }
        }

        /// <summary>Opens a recordset on a SELECT statement.</summary>
        public Recordset OpenRecordset(string Name, object Type = null, object Options = null, object LockEdit = null)
        {
            // Type, Options and LockEdit are ignored in this stub, and Name must be a SELECT
            // statement whose shape alone decides whether the recordset can be updated. In DAO,
            // Type picks a table, dynaset or snapshot recordset, a snapshot is read-only, and Name
            // may also be a bare table name.
            return new Recordset(this, Name);
        }

        /// <summary>Closes the database; inside a pending workspace transaction the connection stays
        /// open until the transaction ends.</summary>
        public void Close()
        {
            if (_transaction != null)
            {
                _closePending = true;
                return;
            }
            if (_connection != null)
            {
                _connection.Dispose();
                _connection = null;
            }
            s_open.Remove(this);
            _workspace.Remove(this);
        }

        internal SqliteCommand CreateCommand(string sql)
        {
            if (_connection == null)
            {
                throw new DAOException(3420, "Object invalid or no longer set.");
            }
            var command = _connection.CreateCommand();
            command.CommandText = sql;
            command.Transaction = _transaction;
            return command;
        }

        internal void BeginTransaction()
        {
            if (_connection != null && _transaction == null)
            {
                _transaction = _connection.BeginTransaction();
            }
        }

        internal void EndTransaction(bool commit)
        {
            if (_transaction != null)
            {
                if (commit)
                {
                    _transaction.Commit();
                }
                else
                {
                    _transaction.Rollback();
                }
                _transaction.Dispose();
                _transaction = null;
            }
            if (_closePending)
            {
                Close();
            }
        }
    }

    /// <summary>The tables of a database.</summary>
    public class TableDefs : IEnumerable
    {
        private readonly Database _database;

        internal TableDefs(Database database)
        {
            _database = database;
        }

        public TableDef this[object Item]
        {
            get
            {
                List<TableDef> tables = Read();
                if (Item is int)
                {
                    return tables[(int)Item];
                }
                string name = Convert.ToString(Item);
                TableDef found = tables.Find(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
                if (found == null)
                {
                    throw new DAOException(3265, "Item not found in this collection.");
                }
                return found;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return Read().GetEnumerator();
        }

        private List<TableDef> Read()
        {
            var tables = new List<TableDef>();
            using (var command = _database.CreateCommand("SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%' ORDER BY name"))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    tables.Add(new TableDef(_database, reader.GetString(0)));
                }
            }
            return tables;
        }
    }

    /// <summary>A table of a database; renaming one of its fields renames the column.</summary>
    public class TableDef
    {
        private readonly Database _database;

        internal TableDef(Database database, string name)
        {
            _database = database;
            Name = name;
        }

        public string Name { get; }

        public Fields Fields
        {
            get
            {
                var fields = new List<Field>();
                using (var command = _database.CreateCommand("PRAGMA table_info(" + JetSql.Quote(Name) + ")"))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        fields.Add(new Field(this, reader.GetString(1)));
                    }
                }
                return new Fields(fields);
            }
        }

        internal void RenameColumn(string oldName, string newName)
        {
            using (var command = _database.CreateCommand("ALTER TABLE " + JetSql.Quote(Name) + " RENAME COLUMN " + JetSql.Quote(oldName) + " TO " + JetSql.Quote(newName)))
            {
                command.ExecuteNonQuery();
            }
        }
    }
}
