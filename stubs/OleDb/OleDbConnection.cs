// Stand-in for the Jet/ACE OLE DB provider, which Mono does not have: a connection to an Access
// project file is a connection to the SQLite database file of the same path (see stubs/DAO).
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using Microsoft.Data.Sqlite;

namespace OleDb
{
    /// <summary>A connection on a project database file ("Provider=...;Data Source=file;Mode=...").</summary>
    public sealed class OleDbConnection : DbConnection
    {
        private string _connectionString = string.Empty;
        private SqliteConnection _connection;

        public OleDbConnection()
        {
        }

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value ?? string.Empty; }
        }

        public override string Database => string.Empty;

        public override string DataSource => Setting("Data Source");

        /// <summary>
        /// Always gives this fixed string, even while the connection is closed; System.Data.OleDb
        /// throws InvalidOperationException on a closed connection and otherwise reports the
        /// provider's version.
        /// </summary>
        public override string ServerVersion => "04.00.0000";

        public override ConnectionState State => _connection == null ? ConnectionState.Closed : ConnectionState.Open;

        /// <summary>The open SQLite connection and its pending root transaction.</summary>
        internal SqliteConnection Sqlite => _connection ?? throw new InvalidOperationException("The connection is not open.");

        internal OleDbTransaction PendingTransaction { get; set; }

        private string Setting(string key)
        {
            foreach (string part in _connectionString.Split(';'))
            {
                int equals = part.IndexOf('=');
                if (equals > 0 && string.Equals(part.Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return part.Substring(equals + 1).Trim();
                }
            }
            return string.Empty;
        }

        public override void Open()
        {
            if (_connection != null)
            {
                throw new InvalidOperationException("The connection is already open.");
            }
            // Jet takes Windows paths; here a '\\' separates folders as '/' does.
            string file = Path.DirectorySeparatorChar == '/' ? DataSource.Replace('\\', '/') : DataSource;
            if (!File.Exists(file))
            {
                throw new InvalidOperationException("Could not find file '" + file + "'.");
            }
            string mode = Setting("Mode");
            bool readOnly = mode.IndexOf("Read", StringComparison.OrdinalIgnoreCase) >= 0
                && mode.IndexOf("Write", StringComparison.OrdinalIgnoreCase) < 0;
            var builder = new SqliteConnectionStringBuilder
            {
                DataSource = file,
                Mode = readOnly ? SqliteOpenMode.ReadOnly : SqliteOpenMode.ReadWrite,
                Pooling = false
            };
            var connection = new SqliteConnection(builder.ToString());
            try
            {
                connection.Open();
                using (var check = connection.CreateCommand())
                {
                    check.CommandText = "SELECT count(*) FROM sqlite_master";
                    check.ExecuteScalar();
                }
            }
            catch (SqliteException err)
            {
                connection.Dispose();
                throw new InvalidOperationException("Unrecognized database format '" + file + "'. " + err.Message, err);
            }
            JetFunctions.Register(connection);
            _connection = connection;
        }

        public override void Close()
        {
            if (PendingTransaction != null)
            {
                PendingTransaction.Rollback();
            }
            if (_connection != null)
            {
                _connection.Dispose();
                _connection = null;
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

        public override void ChangeDatabase(string databaseName)
        {
            // Always throws NotSupportedException in this stub, whatever the name;
            // System.Data.OleDb passes the name on to the provider.
            throw new NotSupportedException();
        }

        public new OleDbTransaction BeginTransaction()
        {
            return (OleDbTransaction)BeginDbTransaction(IsolationLevel.ReadCommitted);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // The isolationLevel argument is ignored here, since every root transaction is a plain
            // SQLite transaction; System.Data.OleDb hands the requested level to the provider.
            if (PendingTransaction != null)
            {
                throw new InvalidOperationException("OleDb does not support parallel transactions.");
            }
            PendingTransaction = new OleDbTransaction(this, null);
            return PendingTransaction;
        }

        public new OleDbCommand CreateCommand()
        {
            return new OleDbCommand(null, this);
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        /// <summary>The "Tables" collection: one row per table (TABLE_NAME, TABLE_TYPE).</summary>
        public override DataTable GetSchema(string collectionName)
        {
            // Only the Tables collection exists in this stub, and its rows carry just four columns
            // with a TABLE_TYPE of TABLE or VIEW; System.Data.OleDb serves many more collections
            // and columns from the provider.
            if (!string.Equals(collectionName, "Tables", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("The collection '" + collectionName + "' is not supported.");
            }
            var tables = new DataTable("Tables") { Locale = CultureInfo.InvariantCulture };
            tables.Columns.Add("TABLE_CATALOG", typeof(string));
            tables.Columns.Add("TABLE_SCHEMA", typeof(string));
            tables.Columns.Add("TABLE_NAME", typeof(string));
            tables.Columns.Add("TABLE_TYPE", typeof(string));
            using (var command = Sqlite.CreateCommand())
            {
                command.CommandText = "SELECT name, type FROM sqlite_master WHERE type IN ('table','view') AND name NOT LIKE 'sqlite_%' ORDER BY name";
                command.Transaction = PendingTransaction?.Root;
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        tables.Rows.Add(null, null, reader.GetString(0), reader.GetString(1) == "view" ? "VIEW" : "TABLE");
                    }
                }
            }
            return tables;
        }
    }

    /// <summary>A transaction; Begin starts a nested one (a SQLite savepoint).</summary>
    public sealed class OleDbTransaction : DbTransaction
    {
        private readonly OleDbConnection _connection;
        private readonly OleDbTransaction _parent;
        private readonly string _savepoint;
        private OleDbTransaction _child;
        private bool _done;
        private static int s_savepoints;

        internal OleDbTransaction(OleDbConnection connection, OleDbTransaction parent)
        {
            _connection = connection;
            _parent = parent;
            if (parent == null)
            {
                Root = connection.Sqlite.BeginTransaction();
            }
            else
            {
                Root = parent.Root;
                _savepoint = "sp" + System.Threading.Interlocked.Increment(ref s_savepoints).ToString(CultureInfo.InvariantCulture);
                Run("SAVEPOINT " + _savepoint);
            }
        }

        internal SqliteTransaction Root { get; }

        public new OleDbConnection Connection => _done ? null : _connection;

        protected override DbConnection DbConnection => Connection;

        /// <summary>
        /// Fixed at ReadCommitted in this stub; System.Data.OleDb reports the level the transaction
        /// was begun with.
        /// </summary>
        public override IsolationLevel IsolationLevel => IsolationLevel.ReadCommitted;

        public OleDbTransaction Begin()
        {
            if (_done || _child != null)
            {
                throw new InvalidOperationException("The transaction has completed or has a pending nested transaction.");
            }
            _child = new OleDbTransaction(_connection, this);
            return _child;
        }

        public override void Commit()
        {
            End(true);
        }

        public override void Rollback()
        {
            End(false);
        }

        private void End(bool commit)
        {
            if (_done)
            {
                throw new InvalidOperationException("The transaction has already completed.");
            }
            // A pending nested transaction ends with its parent.
            if (_child != null)
            {
                _child.End(commit);
            }
            if (_parent == null)
            {
                if (commit) Root.Commit(); else Root.Rollback();
                Root.Dispose();
                _connection.PendingTransaction = null;
            }
            else
            {
                if (!commit)
                {
                    Run("ROLLBACK TO " + _savepoint);
                }
                Run("RELEASE " + _savepoint);
                _parent._child = null;
            }
            _done = true;
        }

        private void Run(string sql)
        {
            using (var command = _connection.Sqlite.CreateCommand())
            {
                command.Transaction = Root;
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !_done)
            {
                Rollback();
            }
            base.Dispose(disposing);
        }
    }
}
