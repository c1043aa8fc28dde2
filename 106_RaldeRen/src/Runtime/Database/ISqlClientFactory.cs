/*
 * Abstracts a SQL client provider: it builds connection strings from a file path, creates
 * connections, and creates the database for one DatabaseFiles kind. It also adds command
 * parameters with or without a value, hooks trace output, and maps a provider DbException to a
 * SqlDbExceptionHandling decision. The trace hooks return IDisposable, so disposing the result is
 * how a caller releases them.
 */
using System;

namespace RaldeRen.Runtime.Database
{
    public interface ISqlClientFactory
    {
        System.Threading.Tasks.Task CreateDatabaseAsync(System.Data.Common.DbConnection connection, DatabaseFiles databaseFile, System.Threading.CancellationToken cancellation);
        string GetConnectionString(string filePath);
        string GetConnectionString(string filePath, bool readOnly);
        IDisposable AttachTraceEvents(ISqlConnection connection, Action<string> traceAction);
        void AddWithValue(System.Data.Common.DbParameterCollection collection, string parameterName, object parameterValue);
        void AddWithoutValue(System.Data.Common.DbParameterCollection collection, string parameterName, System.Data.DbType dbType, int size, string sourceColumn);
        IDisposable GetTraceHandler(System.Data.Common.DbConnection dbConnection, Action<string> traceText);
        SqlDbExceptionHandling HandleSqlException(System.Data.Common.DbException exception, Action<string> traceText);
        ISqlConnection CreateConnection();
    }
}
