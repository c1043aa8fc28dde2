/*
 * Declares the storage server's operations, addressed by server and storage handler name, and for
 * most reads also by machine name. They cover current and historical URLs and listing and checking
 * contexts. They also start a new context, back up, restore, delete and rename, and raise a
 * StorageChanged event. Every call that changes storage takes an ExecutingUserInfo and returns a
 * typed Rem success value.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.Communication.NetCommand;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.StorageServer
{
    public interface IStorageServer
    {
        /// <summary>
        /// Unlike the other reads, this one takes no machine name.
        /// </summary>
        Task<string> GetCurrentContextNameAsync(string serverName, string storageHandlerName);
        Task<Uri> GetCurrentUrlAsync(string machineName, string serverName, string storageHandlerName);
        Task<RemStartNewStorageSuccess> StartNewContextAsync(ExecutingUserInfo userInfo, string serverName, string storageHandlerName, string storageContextName, string historicalStorageContextName);

        Task<Uri> GetHistoricalUrlAsync(string machineName, string serverName, string storageHandlerName);

        Task<string[]> GetStorageNamesAsync(string machineName, string serverName, string storageHandlerName);

        Task<RemStorageInfo> GetStorageInfoAsync(string machineName, string serverName, string storageHandlerName, string storageContextName);

        Task<bool> StorageContextExistsAsync(string machineName, string serverName, string storageHandlerName, string storageContextName);

        Task<RemChangeDirectorySuccess> ChangeCurrentUrlAsync(ExecutingUserInfo userInfo, string serverName, string storageHandlerName, Uri newUrl);
        Task<RemChangeDirectorySuccess> ChangeHistoricalUrlAsync(ExecutingUserInfo userInfo, string serverName, string storageHandlerName, Uri newUrl);

        /// <summary>
        /// Backup takes both overwriteTarget and removeSource, while RestoreAsync below takes only
        /// removeSource.
        /// </summary>
        Task<RemBackupStorageSuccess> BackupAsync(ExecutingUserInfo userInfo, string serverName, string storageHandlerName, string storageContextName, string newStorageName, string targetDirectory, bool overwriteTarget, bool removeSource);
        Task<RemRestoreStorageSuccess> RestoreAsync(ExecutingUserInfo userInfo, string serverName, string storageHandlerName, string storageContextName, string newStorageName, string sourceDirectory, bool removeSource);

        Task<RemDeleteStorageSuccess> DeleteAsync(ExecutingUserInfo userInfo, string serverName, string storageHandlerName, string storageContextName);
        Task<RemRenameStorageSuccess> RenameAsync(ExecutingUserInfo userInfo, string serverName, string storageHandlerName, string storageContextName, string newStorageName);
        

        event EventHandler<RemStorageChangedEventArgs> StorageChanged;
    }
}
