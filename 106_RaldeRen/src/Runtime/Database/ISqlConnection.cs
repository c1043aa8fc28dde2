/*
 * Wraps a provider connection with async open, command creation and close. DbConnection exposes
 * the underlying ADO.NET object, which ISqlClientFactory's CreateDatabaseAsync and GetTraceHandler
 * accept.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;

namespace RaldeRen.Runtime.Database
{
    public interface ISqlConnection : IDisposable
    {
        System.Threading.Tasks.Task OpenAsync(CancellationToken cancellation);

        string ConnectionString { get; set; }

        DbConnection DbConnection { get; }

        ConnectionState State { get; }

        DbCommand CreateCommand();

        void Close();
    }
}
