using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Threading;
using System.Threading.Tasks;

namespace RaldeRen.Runtime.Database
{
    /// <summary>
    /// The runtime's <see cref="ISqlClientFactory"/> for SQLite files (System.Data.SQLite): connections, parameters,
    /// statement tracing, the verdict on database errors, and the tables of a new storage file.
    /// </summary>
    public class SQLiteClientFactory : ISqlClientFactory
    {
        /// <summary>
        /// Creates the file of the connection (which is not open yet) with the tables of <paramref name="databaseFile"/>.
        /// </summary>
        public async Task CreateDatabaseAsync(DbConnection connection, DatabaseFiles databaseFile, CancellationToken cancellation)
        {
            var statements = SQLiteDatabaseSchema.GetCreateStatements(databaseFile);
            var wasOpen = connection.State == ConnectionState.Open;
            if (!wasOpen)
            {
                await connection.OpenAsync(cancellation).ConfigureAwait(false);
            }
            try
            {
                using (var transaction = connection.BeginTransaction())
                {
                    foreach (var statement in statements)
                    {
                        using (var command = connection.CreateCommand())
                        {
                            command.Transaction = transaction;
                            command.CommandText = statement;
                            await command.ExecuteNonQueryAsync(cancellation).ConfigureAwait(false);
                        }
                    }
                    transaction.Commit();
                }
            }
            finally
            {
                if (!wasOpen)
                {
                    connection.Close();
                }
            }
        }

        public string GetConnectionString(string filePath) => GetConnectionString(filePath, false);

        public string GetConnectionString(string filePath, bool readOnly)
        {
            // No pooling: the storage server moves, backs up and deletes its files once they are closed.
            return new SQLiteConnectionStringBuilder
            {
                DataSource = filePath,
                ReadOnly = readOnly,
                Pooling = false,
                FailIfMissing = false,
            }.ConnectionString;
        }

        public IDisposable AttachTraceEvents(ISqlConnection connection, Action<string> traceAction)
            => GetTraceHandler(connection?.DbConnection, traceAction);

        public void AddWithValue(DbParameterCollection collection, string parameterName, object parameterValue)
        {
            if (collection is SQLiteParameterCollection sqliteParameters)
            {
                sqliteParameters.AddWithValue(parameterName, parameterValue ?? DBNull.Value);
            }
            else
            {
                collection.Add(new SQLiteParameter(parameterName, parameterValue ?? DBNull.Value));
            }
        }

        public void AddWithoutValue(DbParameterCollection collection, string parameterName, DbType dbType, int size, string sourceColumn)
        {
            collection.Add(new SQLiteParameter(parameterName, dbType, size, sourceColumn));
        }

        /// <summary>
        /// Hands each statement the connection runs to <paramref name="traceText"/> until the result is disposed.
        /// </summary>
        public IDisposable GetTraceHandler(DbConnection dbConnection, Action<string> traceText)
        {
            if (!(dbConnection is SQLiteConnection sqliteConnection) || traceText == null)
            {
                return null;
            }
            return new TraceHandler(sqliteConnection, traceText);
        }

        /// <summary>
        /// A damaged file or one that is no database is created anew; a full disk loses the data; a busy or locked
        /// file is passed over; anything else is unknown.
        /// </summary>
        public SqlDbExceptionHandling HandleSqlException(DbException exception, Action<string> traceText)
        {
            traceText?.Invoke(exception?.Message);
            if (!(exception is SQLiteException sqliteException))
            {
                return SqlDbExceptionHandling.Unknown;
            }
            switch ((SQLiteErrorCode)((int)sqliteException.ResultCode & 0xFF))
            {
                case SQLiteErrorCode.Corrupt:
                case SQLiteErrorCode.NotADb:
                    return SqlDbExceptionHandling.ReCreateDb;
                case SQLiteErrorCode.Full:
                    return SqlDbExceptionHandling.DataLost;
                case SQLiteErrorCode.Busy:
                case SQLiteErrorCode.Locked:
                    return SqlDbExceptionHandling.Ignore;
                default:
                    return SqlDbExceptionHandling.Unknown;
            }
        }

        public ISqlConnection CreateConnection() => new SQLiteSqlConnection(new SQLiteConnection());

        private sealed class TraceHandler : IDisposable
        {
            private readonly SQLiteConnection connection;
            private readonly Action<string> traceText;

            public TraceHandler(SQLiteConnection connection, Action<string> traceText)
            {
                this.connection = connection;
                this.traceText = traceText;
                this.connection.Trace += OnTrace;
            }

            private void OnTrace(object sender, TraceEventArgs e) => traceText(e.Statement);

            public void Dispose() => connection.Trace -= OnTrace;
        }
    }
}
