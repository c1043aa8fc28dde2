/*
 * Serves user-manager history from one storage file named "UserManagerRuntimeConfig" and keeps
 * user records in a case-insensitive in-memory cache. Each call opens the file, read-only for
 * reads and writable for changes, and disposes it when the call ends. User-record reads, writes
 * and removals run under one async lock: the first read or write fills the cache from the file,
 * after which reads come only from the cache, and every write goes to both the file and the cache.
 * Password-history calls bypass the lock and the cache and go straight to the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Async;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.StorageHandler;
using RaldeRen.Runtime.StorageServer;

namespace RaldeRen.Runtime.UserManagerServer
{
    public class UserManagerHistoricalFileManager : StaticFileStorageHandler<UserManagerFile>, IUserManagerStorageHandler, IStorageHandler
    {
        /// <summary>
        /// Keys compare case-insensitively, in line with the NOCASE lookup used in SQL.
        /// </summary>
        private readonly Dictionary<string, StoreableUser> userCache = new(StringComparer.InvariantCultureIgnoreCase);
        private readonly AsyncLock userCacheLock = new();
        /// <summary>
        /// Set after the first load attempt; all reads and writes of it happen while the lock is
        /// held.
        /// </summary>
        private volatile bool userHistoriesLoadedOnce;
        public UserManagerHistoricalFileManager() : base(RemRaldeRenServers.ExternalBase)
        {
        }

        /// <summary>
        /// A missing file returns null when opened read-only. When opened writable, creating the
        /// file is attempted, any exception is swallowed, and an error is logged if the file still
        /// does not exist. Callers treat a null file as an empty result or as a no-op.
        /// </summary>
        private async Task<UserManagerFile> GetCurrentUserManagerFileAsync(bool readOnly)
        {
            var file = await GetFileAsync("UserManagerRuntimeConfig", readOnly).ConfigureAwait(false);
            if (file == null && readOnly == false)
            {
                try
                {
                    file = await CreateFileAsync("UserManagerRuntimeConfig", false).ConfigureAwait(false);
                }
                catch
                {
                }

                if (file == null)
                {
                    RuntimeServerAsync<ProjectFileModel.UserManagerSystem, UserManagerSystemTraceGroups>.TraceSource.TraceError(UserManagerSystemTraceGroups.Initialize, "No user manager file to store data");
                }
            }

            return file;
        }

        public async Task<IEnumerable<FormerPassword>?> GetPasswordHistoryAsync(string userName)
        {
            using var file = await GetCurrentUserManagerFileAsync(true).ConfigureAwait(false);
            // With no file available, the result is an empty array rather than null.
            return await (file?.GetPasswordHistoryAsync(userName) ?? Task.FromResult<IEnumerable<FormerPassword>>(Array.Empty<FormerPassword>())).ConfigureAwait(false);
        }
        public async Task AddPasswordToHistoryAsync(string userName, FormerPassword formerPassword)
        {
            using var file = await GetCurrentUserManagerFileAsync(false).ConfigureAwait(false);
            await (file?.AddPasswordToHistoryAsync(userName, formerPassword) ?? Task.CompletedTask).ConfigureAwait(false);
        }

        public async Task RemoveUserHistoryAsync(string userName)
        {
            using (RuntimeServerAsync<ProjectFileModel.UserManagerSystem, UserManagerSystemTraceGroups>.TraceSource.GetMethodDurationTracker(UserManagerSystemTraceGroups.UserHistory, nameof(RemoveUserHistoryAsync)))
            {
                using (await this.userCacheLock.LockAsync().ConfigureAwait(false))
                {
                    using var file = await GetCurrentUserManagerFileAsync(false).ConfigureAwait(false);
                    await (file?.RemoveUserHistoryAsync(userName) ?? Task.CompletedTask).ConfigureAwait(false);

                    // The cache entry is removed even when no file could be opened.
                    _ = this.userCache.Remove(userName);
                }
            }
        }

        /// <summary>
        /// The wrapped call gets exactly one name, so Single always finds exactly one element,
        /// which is null when the user is unknown.
        /// </summary>
        public async Task<StoreableUser?> GetUserHistoryAsync(string userName) => (await GetUserHistoriesAsync(new[] { userName }).ConfigureAwait(false)).Single();

        public async Task<IEnumerable<StoreableUser?>> GetUserHistoriesAsync(IEnumerable<string> userNames)
        {
            using (RuntimeServerAsync<ProjectFileModel.UserManagerSystem, UserManagerSystemTraceGroups>.TraceSource.GetMethodDurationTracker(UserManagerSystemTraceGroups.UserHistory, nameof(GetUserHistoriesAsync)))
            {
                using (await this.userCacheLock.LockAsync().ConfigureAwait(false))
                {
                    await this.EnsureUserHistoriesLoadedOnceAsync().ConfigureAwait(false);
                    // Results follow the order of userNames, with null for each name not in the
                    // cache; once loaded, the file is not read again.
                    return userNames.Select(x => this.userCache.TryGetValue(x, out var storableUser) ? storableUser : null).ToArray();
                }
            }
        }

        public async Task SetUserHistoryAsync(string userName, StoreableUser storableUser)
        {
            using (RuntimeServerAsync<ProjectFileModel.UserManagerSystem, UserManagerSystemTraceGroups>.TraceSource.GetMethodDurationTracker(UserManagerSystemTraceGroups.UserHistory, nameof(this.SetUserHistoryAsync)))
            {
                using (await this.userCacheLock.LockAsync().ConfigureAwait(false))
                {
                    using var file = await GetCurrentUserManagerFileAsync(false).ConfigureAwait(false);
                    // The writable file is passed in so the first load reuses it instead of
                    // opening a second handle while the lock is held.
                    await this.EnsureUserHistoriesLoadedOnceAsync(file).ConfigureAwait(false);

                    await (file?.SetUserHistoryAsync(userName, storableUser) ?? Task.CompletedTask).ConfigureAwait(false);
                    // The cache is updated even if the file could not be opened, so the change
                    // then exists only in memory.
                    this.userCache[userName] = storableUser;
                }
            }
        }

        public async Task RemoveExpiredPasswordsFromHistoryAsync(string userName, DateTime maximumPasswordAge, uint minimumPasswordChanges)
        {
            using var file = await GetCurrentUserManagerFileAsync(false).ConfigureAwait(false);
            await (file?.RemoveExpiredPasswordsFromHistoryAsync(userName, maximumPasswordAge, minimumPasswordChanges) ?? Task.CompletedTask).ConfigureAwait(false);
        }

        /// <summary>
        /// Closes the file only if it opened the file itself; a file supplied by the caller stays
        /// the caller's to dispose.
        /// </summary>
        private async Task EnsureUserHistoriesLoadedOnceAsync(UserManagerFile? givenFile = null)
        {
            if (this.userHistoriesLoadedOnce)
            {
                return;
            }

            RuntimeServerAsync<ProjectFileModel.UserManagerSystem, UserManagerSystemTraceGroups>.TraceSource.TraceInformation(UserManagerSystemTraceGroups.Initialize, "Load user histories from file");
            var file = givenFile ?? await GetCurrentUserManagerFileAsync(true).ConfigureAwait(false);
            try
            {
                var historyEntries = await (file?.GetAllUserHistoriesAsync() ?? Task.FromResult(Enumerable.Empty<StoreableUser>())).ConfigureAwait(false);
                foreach (var entry in historyEntries)
                {
                    // Rows whose names differ only by case share one cache key, so the last one
                    // read wins.
                    this.userCache[entry.UserName] = entry;
                }
            }
            finally
            {
                if (givenFile == null)
                {
                    (file as IDisposable)?.Dispose();
                }

                // The flag is set in finally, so a load that throws is not attempted again and the
                // cache keeps whatever was read before the failure.
                this.userHistoriesLoadedOnce = true;
            }
        }
    }
}
