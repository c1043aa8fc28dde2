/*
 * Declares a handler for historical storage contexts. It gets and sets its URL, lists, checks,
 * deletes, renames, backs up and restores contexts, and gets a context's time span. The generic
 * form adds GetStoredEntriesAsync, which returns a dynamic read-only stream of T and takes a
 * maximumData count, filter clauses, a comparer for T and a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Communication.NetCommand;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.StorageServer
{
    public interface IHistoricalStorageHandler
    {
        string Name { get; }
        Task<System.Uri> GetUrlAsync();
        Task<RemChangeDirectorySuccess> SetUrlAsync(ExecutingUserInfo userInfo, System.Uri uri);
        Task<string[]> GetContextNamesAsync();
        Task<bool> IsContextExistingAsync(string contextName);
        Task<RemDeleteStorageSuccess> DeleteContextAsync(ExecutingUserInfo userInfo, string contextName);
        Task<RemRenameStorageSuccess> RenameAsync(ExecutingUserInfo userInfo, string contextName, string newContextName);
        Task<RemBackupStorageSuccess> BackupAsync(ExecutingUserInfo userInfo, RemBackupConfiguration configuration);
        Task<RemRestoreStorageSuccess> RestoreAsync(ExecutingUserInfo userInfo, RemRestoreConfiguration configuration);
        Task<RemStorageInfo> GetContextTimeSpanAsync(string contextName);
    }

    public interface IHistoricalStorageHandler<T>:IHistoricalStorageHandler
    {

        Task<IDynamicReadOnlyStream<T>> GetStoredEntriesAsync(int maximumData, IEnumerable<IClause> filter, IComparer<T> entryComparer, CancellationToken token);
    }
}
