using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Threading;
using System.Threading.Tasks;

namespace RaldeRen.Runtime.Database
{
    /// <summary>
    /// An <see cref="ISqlConnection"/> over a <see cref="SQLiteConnection"/>; the runtime's PRAGMA settings
    /// (<see cref="Pragmas"/>) are applied each time it is opened.
    /// </summary>
    internal sealed class SQLiteSqlConnection : ISqlConnection
    {
        private readonly SQLiteConnection connection;

        public SQLiteSqlConnection(SQLiteConnection connection)
        {
            this.connection = connection;
        }

        public async Task OpenAsync(CancellationToken cancellation)
        {
            await connection.OpenAsync(cancellation).ConfigureAwait(false);
            Pragmas.Instance.ExecPragmaStatements(connection);
        }

        public string ConnectionString
        {
            get => connection.ConnectionString;
            set => connection.ConnectionString = value;
        }

        public DbConnection DbConnection => connection;

        public ConnectionState State => connection.State;

        public DbCommand CreateCommand() => connection.CreateCommand();

        public void Close() => connection.Close();

        /// <summary>
        /// Disposing the wrapper disposes the wrapped connection, so the wrapper owns it.
        /// </summary>
        public void Dispose() => connection.Dispose();
    }
}
