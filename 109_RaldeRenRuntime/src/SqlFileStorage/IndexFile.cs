/*
 * Keeps a small SQL index of historical storage files, with one row per file holding its path,
 * time range, hash, name and whether it is the current file. CreateAsync builds the instance,
 * registers it for power-failure callbacks and opens the database under connectionLock. If the
 * database file is missing, it is created and filled by opening every matching file in the
 * directory. All later reads and writes go through UsingCommandAsync, which holds the same lock,
 * and which on a recreate-worthy database error removes the file, reopens it and retries once. A
 * quick power-down cancels the lock and drops the connection, after which each public query
 * returns an empty result or does nothing.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Async;
using RaldeRen.Diagnostics;
using RaldeRen.Runtime.Database;
using RaldeRen.Runtime.PowerFail;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.Runtime.Internals;
using RuntimeServer = RaldeRen.Runtime.Internals.RuntimeServerAsync<RaldeRen.ProjectFileModel.ProjectSystem, RaldeRen.Runtime.StorageServer.StorageManagerTraceGroups>;

namespace RaldeRen.Runtime.SqlFileStorage
{
    public class IndexFile : IDisposable, IPowerFailureCallback, IIndexFile
    {
        private string directory;
        private string fileExtension;

        /// <summary>
        /// Serialises opening, renewing and every command on Connection, and its cancellation is
        /// how a power-down stops work that is running or waiting.
        /// </summary>
        private AsyncLockWithCancellation connectionLock = new AsyncLockWithCancellation();
        private string filePath;

        /// <summary>
        /// Opens one storage file of type T, set up in CreateAsync; it yields null-like default(T)
        /// when OpenAsync reports failure.
        /// </summary>
        private Func<string, Task<IHistoricalFileStorage>> openFileAsyncFunction;

        /// <summary>
        /// Null when no DataBaseClientFactory instance exists or after a quick power-down or
        /// dispose; every public method checks for null first.
        /// </summary>
        private ISqlConnection Connection { get; set; }

        private IndexFile() { }

        /// <summary>
        /// Builds the index for indexFileName inside dir, creating dir if needed; a failed open is
        /// logged, and the index file is then deleted or backed up instead of being thrown back to
        /// the caller.
        /// </summary>
        public static async Task<IIndexFile> CreateAsync<T>(string indexFileName, string dir, string historicalFileExtensions, IPowerFailureServer powerFailureServer)
            where T : IHistoricalFileStorage, IDisposable, new()
        {
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            var indexFile = new IndexFile
            {
                filePath = Path.Combine(dir, indexFileName),
                directory = dir,
                fileExtension = historicalFileExtensions,
                Connection = DataBaseClientFactory.Instance?.CreateConnection(),
                openFileAsyncFunction = async filePath =>
                {
                    T fileStorage = new T();
                    // The storage is opened with the power-failure server and true; when OpenAsync
                    // returns false the default is handed back, and the entry builder skips it.
                    return await fileStorage.OpenAsync(powerFailureServer, filePath, true).ConfigureAwait(false) ? fileStorage : default(T);
                },
            };

            if (powerFailureServer != null)
            {
                await powerFailureServer.RegisterPowerFailureCallbackAsync(indexFile).ConfigureAwait(false);
            }

            try
            {
                // The lock is taken here too, so no command can run against a half-opened
                // connection.
                await indexFile.connectionLock.UsingActionAsync(false, async ct => await indexFile.OpenConnectionAsync(ct)).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DebugTrace.WriteLine(DebugTraceLevel.Error, RuntimeTraceGroupNames.FileManager, ex.ToString());
                // After a failed open the file is removed under the lock but not reopened;
                // RenewAsync or the retry path in UsingCommandAsync reopens it later.
                await indexFile.connectionLock.UsingActionAsync(false, async ct => indexFile.RemoveFile(ct)).ConfigureAwait(false);
            }

            return indexFile;
        }

        /// <summary>
        /// Fills a freshly created database from the storage files already in the directory; a new
        /// or empty directory gives an empty index.
        /// </summary>
        private async Task CreateNewIndexFileAsync(CancellationToken cancellation)
        {
            RuntimeServer.TraceSource.TraceInformation(StorageManagerTraceGroups.Transfer, $"Creating new index file '{this.filePath}'");

            var filePaths = Enumerable.Empty<string>();
            try
            {
                if (!Directory.Exists(this.directory))
                {
                    Directory.CreateDirectory(this.directory);
                }
                else
                {
                    filePaths = this.GetFileNamesFromDirectory();
                }
            }
            catch (Exception ex)
            {
                // Directory errors end the rebuild early, which leaves the new database empty
                // rather than failing the open.
                RuntimeServer.TraceSource.TraceVerbose(StorageManagerTraceGroups.ExceptionCallStack, ex.ToString());
                RuntimeServer.TraceSource.WriteLine(DebugTraceLevel.Warning, StorageManagerTraceGroups.Context, $"Invalid context'{this.directory}'");
                return;
            }

            var fileDbEntries = await this.GetFileEntriesFromMetaData(filePaths, cancellation).ConfigureAwait(false);

            await this.InsertFileDbEntriesAsync(fileDbEntries).ConfigureAwait(false);
        }

        /// <summary>
        /// Opens every path in parallel, keeps those that opened, sorts them by Start and closes
        /// any open-ended predecessor at the next file's start. For example, A (Start 10:00,
        /// Current) and B (Start 11:00) give A End 11:00, Current false, and A's storage is
        /// finalized at 11:00 too. The last entry keeps its own End and Current. All storages are
        /// closed before the entries are returned.
        /// </summary>
        private async Task<IndexFileFileEntry[]> GetFileEntriesFromMetaData(IEnumerable<string> filePaths, CancellationToken cancellation)
        {
            var historicalFileStorages = await Task.WhenAll(filePaths.Select(async metaDatafilePath =>
            {
                // Cancellation throws inside the lambda, so Task.WhenAll faults; this is not one
                // of the swallowed per-file errors.
                cancellation.ThrowIfCancellationRequested();

                try
                {
                    var fileStorage = await this.openFileAsyncFunction(metaDatafilePath).ConfigureAwait(false);
                    if (fileStorage == null) return (null, null);

                    return (new IndexFileFileEntry
                    {
                        FilePath = metaDatafilePath,
                        Start = fileStorage.Timestamp,
                        End = fileStorage.FinalizedTimestamp,
                        Hash = fileStorage.Hash,
                        Name = fileStorage.Name,
                        Current = fileStorage.Current,
                    }, fileStorage);
                }
                catch
                {
                    // A file that throws while opening is skipped, just like one whose open fails.
                    return (null, null);
                }
            })).ConfigureAwait(false);
            // Entries with a null Start sort before all dated ones.
            var metaInfos = historicalFileStorages.Where(f => f.Item1 != null && f.Item2 != null).OrderBy(f => f.Item1.Start).ToArray();

            (IndexFileFileEntry, IHistoricalFileStorage) prev = default;

            foreach (var metaInfo in metaInfos)
            {
                // True only on the first pass, when prev is still the default tuple.
                if (prev is var (indexFile, fileStorage) and (null, null))
                {
                    prev = metaInfo;
                    continue;
                }

                if (prev.Item1.Current || prev.Item1.End is null)
                {
                    // With no Start on the next file, the current time is used as the end.
                    var finalized = metaInfo.Item1.Start ?? DateTimeOffset.Now;
                    await prev.Item2.FinalizeAsync(finalized).ConfigureAwait(false);
                    prev.Item1.Current = false;
                    prev.Item1.End = finalized;
                }

                prev = metaInfo;
            }

            await Task.WhenAll(metaInfos.Select(ie => ie.Item2.CloseAsync())).ConfigureAwait(false);
            return metaInfos.Select(ie => ie.Item1).ToArray();
        }

        /// <summary>
        /// The order matters: the connection string is set, the database file is created if
        /// missing, the connection is opened, and only a newly created file is then filled from the
        /// directory.
        /// </summary>
        private async Task OpenConnectionAsync(CancellationToken ct)
        {
            if (DataBaseClientFactory.Instance == null)
            {
                RuntimeServer.TraceSource.TraceInformation(StorageManagerTraceGroups.OpenConnection, $"No DataBaseClientFactory! Skip open connection '{this.filePath}'.");
                return;
            }

            using var _ = RuntimeServer.TraceSource.GetDurationTracker(StorageManagerTraceGroups.Transfer | StorageManagerTraceGroups.OpenConnection, $"IndexFile.OpenConnectionAsync (Path='{this.filePath}';)");

            this.Connection.ConnectionString = DataBaseClientFactory.Instance.GetConnectionString(this.filePath);

            bool newFileCreated = false;
            if (!File.Exists(this.filePath))
            {
                await DataBaseClientFactory.Instance.CreateDatabaseAsync(this.Connection.DbConnection, DatabaseFiles.IndexFile, ct).ConfigureAwait(false);
                newFileCreated = true;
            }

            await this.Connection.OpenAsync(ct).ConfigureAwait(false);
            if (newFileCreated)
            {
                await this.CreateNewIndexFileAsync(ct).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Returns true only when every indexed path exists on disk and every matching file in the
        /// directory has an entry with the same path string.
        /// </summary>
        public async Task<bool> ValidateAsync()
        {
            var fileDbEntries = await this.GetFileDbEntriesAsync().ConfigureAwait(false);

            var indexFileFileEntries = fileDbEntries.ToArray();
            if (!indexFileFileEntries.All(f => File.Exists(f.FilePath)))
            {
                return false;
            }

            return this.GetFileNamesFromDirectory().All(ef => indexFileFileEntries.Any(iffe => iffe.FilePath == ef));
        }

        private string[] GetFileNamesFromDirectory()
        {
            // The search pattern alone can match names whose extension only begins with
            // fileExtension, so EndsWith keeps the exact suffix.
            return Directory.EnumerateFiles(directory, "*" + this.fileExtension)
                .Where(f => f.EndsWith(this.fileExtension))
                .Select(f => Path.Combine(directory, f))
                .ToArray();
        }

        /// <summary>
        /// Discards the current index file (deleting or backing it up) and reopens it. Since the
        /// file is then missing, the index is rebuilt from the directory.
        /// </summary>
        public Task RenewAsync()
        {
            return this.connectionLock.UsingActionAsync(false, async token =>
            {
                this.RemoveFile(token);
                await this.OpenConnectionAsync(token).ConfigureAwait(false);
            });
        }

        void IDisposable.Dispose()
        {
            using var _ = RuntimeServer.TraceSource.GetDurationTracker(StorageManagerTraceGroups.Transfer | StorageManagerTraceGroups.OpenConnection, $"IndexFile.Dispose (Path='{this.filePath}';)");

            // Forcing a collection and waiting for finalizers after Dispose lets objects left
            // behind by the connection finalize before this method returns.
            if (this.Connection != null)
            {
                this.Connection.Dispose();
                this.Connection = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The cast reaches the explicit IDisposable implementation, which is otherwise not
        /// callable on IndexFile.
        /// </summary>
        public void Close() => (this as IDisposable)?.Dispose();

        /// <summary>
        /// Takes the first row of a query, or null when it finds none.
        /// </summary>
        private async Task<IndexFileFileEntry> GetSpecificIndexFileEntryAsync(string comand, object value) => (await this.GetSpecificIndexFileEntriesAsync(comand, value).ConfigureAwait(false)).FirstOrDefault();

        #region Specific db commands
        private Task<IEnumerable<IndexFileFileEntry>> GetSpecificIndexFileEntriesAsync(string comand, object value)
        {
            if (this.Connection == null)
            {
                return Task.FromResult(Enumerable.Empty<IndexFileFileEntry>());
            }

            return this.UsingCommandAsync<IEnumerable<IndexFileFileEntry>>(async (getFileDbEntryByIdCommand, ct) =>
            {
                getFileDbEntryByIdCommand.CommandText = comand;
                // The name "p1" binds to the @p1 placeholder in the Commands queries.
                getFileDbEntryByIdCommand.Parameters.AddWithValue("p1", value);

                var entries = new List<IndexFileFileEntry>();
                using var reader = await getFileDbEntryByIdCommand.ExecuteReaderAsync(ct).ConfigureAwait(false);
                // Every row is read; single lookups take the first entry.
                while (await reader.ReadAsync(ct).ConfigureAwait(false) && reader.HasRows)
                {
                    entries.Add(new IndexFileFileEntry(reader));
                }

                return entries;
            });
        }

        /// <summary>
        /// Looks up the entry whose Id column equals id.
        /// </summary>
        public Task<IndexFileFileEntry> GetFileDbEntryByIdAsync(Int32 id) => this.GetSpecificIndexFileEntryAsync(Commands.GetFileDbEntryByIdCommand, id);

        public Task<IndexFileFileEntry> GetFileDbEntryByNameAsync(string name) => this.GetSpecificIndexFileEntryAsync(Commands.GetFileDbEntryByName, name);

        public Task<IndexFileFileEntry> GetFileDbEntryByFilePathAsync(string filePath) => this.GetSpecificIndexFileEntryAsync(Commands.GetFileDbEntryByFilePathCommand, filePath);

        /// <summary>
        /// COALESCE in the query counts a NULL Current as 0, so true finds only rows stored with
        /// Current set.
        /// </summary>
        public Task<IndexFileFileEntry> GetCurrentFileDbEntryAsync() => this.GetSpecificIndexFileEntryAsync(Commands.GetFileDbEntryByCurrent, true);

        /// <summary>
        /// False matches rows whose Current is NULL or 0, meaning every non-current entry.
        /// </summary>
        public Task<IEnumerable<IndexFileFileEntry>> GetHistoricalFileDbEntriesAsync() => this.GetSpecificIndexFileEntriesAsync(Commands.GetFileDbEntryByCurrent, false);

        public async Task<IEnumerable<IndexFileFileEntry>> GetFileDbEntriesAsync()
        {
            if (this.Connection == null)
            {
                return Enumerable.Empty<IndexFileFileEntry>();
            }

            var entries = new List<IndexFileFileEntry>();
            await this.UsingCommandAsync(async (getFileDbEntriesCommand, ct) =>
            {
                getFileDbEntriesCommand.CommandText = Commands.GetFileDbEntriesCommand;
                using var reader = await getFileDbEntriesCommand.ExecuteReaderAsync(ct).ConfigureAwait(false);
                while (await reader.ReadAsync(ct).ConfigureAwait(false))
                {
                    entries.Add(new IndexFileFileEntry(reader));
                }
            });

            return entries;
        }

        /// <summary>
        /// Inserts the entry and writes the new row id back into it; the entry must have Start set,
        /// since Start.Value throws otherwise.
        /// </summary>
        public async Task InsertFileDbEntryAsync(IndexFileFileEntry fileDbEntry)
        {
            if (this.Connection == null)
            {
                return;
            }

            var dbEntry = fileDbEntry;
            var id = await this.UsingCommandAsync(async (insertFileDbEntryCommand, ct) =>
            {
                insertFileDbEntryCommand.CommandText = Commands.InsertFileDbEntryCommand;
                insertFileDbEntryCommand.Parameters.AddWithValue("FilePath", fileDbEntry.FilePath);

                // The "o" round-trip format keeps the offset, for example
                // 2000-01-01T10:00:00.0000000+01:00, so the text compares and parses back exactly.
                insertFileDbEntryCommand.Parameters.AddWithValue("Start", fileDbEntry.Start.Value.ToString("o"));

                insertFileDbEntryCommand.Parameters.AddWithValue("End", fileDbEntry.End.HasValue ? fileDbEntry.End.Value.ToString("o") : (object)DBNull.Value);

                insertFileDbEntryCommand.Parameters.AddWithValue("Hash", string.IsNullOrEmpty(fileDbEntry.Hash) ? (object)DBNull.Value : fileDbEntry.Hash);

                insertFileDbEntryCommand.Parameters.AddWithValue("Name", string.IsNullOrEmpty(fileDbEntry.Name) ? (object)DBNull.Value : fileDbEntry.Name);

                // A false Current is stored as NULL, not 0; the Current lookup treats NULL as
                // false.
                insertFileDbEntryCommand.Parameters.AddWithValue("Current", fileDbEntry.Current ? fileDbEntry.Current : DBNull.Value);

                // The second statement in the insert command returns last_insert_rowid(), and that
                // value becomes the Id; when UsingCommandAsync swallows a failure, the default 0
                // is written instead.
                return Convert.ToInt32(await insertFileDbEntryCommand.ExecuteScalarAsync(ct).ConfigureAwait(false));
            }).ConfigureAwait(false);

            dbEntry.Id = id;
        }

        /// <summary>
        /// Inserts one by one, and each insert takes the lock separately.
        /// </summary>
        private async Task InsertFileDbEntriesAsync(IEnumerable<IndexFileFileEntry> fileDbEntries)
        {
            foreach (var fileDbEntry in fileDbEntries)
            {
                await this.InsertFileDbEntryAsync(fileDbEntry).ConfigureAwait(false);
            }
        }

        public Task UpdateFileDbEntryAsync(IndexFileFileEntry fileDbEntry)
        {
            if (this.Connection == null)
            {
                return Task.CompletedTask;
            }

            return this.UsingCommandAsync(async (command, ct) => await UpdateFileDbEntryAsync(command, fileDbEntry, ct).ConfigureAwait(false));
        }

        /// <summary>
        /// Rewrites every column of the row matching Id, so Id must hold a value, as it does for an
        /// entry that was inserted or read back.
        /// </summary>
        private static Task UpdateFileDbEntryAsync(DbCommand updateFileDbEntryCommand, IndexFileFileEntry fileDbEntry, CancellationToken ct)
        {
            updateFileDbEntryCommand.CommandText = Commands.UpdateFileDbEntryCommand;
            updateFileDbEntryCommand.Parameters.AddWithValue("Id", fileDbEntry.Id.Value);
            updateFileDbEntryCommand.Parameters.AddWithValue("FilePath", fileDbEntry.FilePath);

            updateFileDbEntryCommand.Parameters.AddWithValue("Start", fileDbEntry.Start.Value.ToString("o"));

            updateFileDbEntryCommand.Parameters.AddWithValue("End", fileDbEntry.End.HasValue ? fileDbEntry.End.Value.ToString("o") : (object)DBNull.Value);

            updateFileDbEntryCommand.Parameters.AddWithValue("Hash", string.IsNullOrEmpty(fileDbEntry.Hash) ? (object)DBNull.Value : fileDbEntry.Hash);

            updateFileDbEntryCommand.Parameters.AddWithValue("Name", string.IsNullOrEmpty(fileDbEntry.Name) ? (object)DBNull.Value : fileDbEntry.Name);

            // NULL for false matches how inserts store Current, which the Current lookup relies
            // on.
            updateFileDbEntryCommand.Parameters.AddWithValue("Current", fileDbEntry.Current ? fileDbEntry.Current : DBNull.Value);

            return updateFileDbEntryCommand.ExecuteNonQueryAsync(ct);
        }

        private Task DeleteFileDbEntryAsync(int id)
        {
            if (this.Connection == null)
            {
                return Task.CompletedTask;
            }

            return this.UsingCommandAsync(async (deleteFileDbEntryByIdCommand, ct) =>
            {
                deleteFileDbEntryByIdCommand.CommandText = Commands.DeleteFileDbEntryByIdCommand;
                deleteFileDbEntryByIdCommand.Parameters.AddWithValue("Id", id);
                return await deleteFileDbEntryByIdCommand.ExecuteNonQueryAsync(ct).ConfigureAwait(false);
            });
        }
        #endregion

        private static  bool? createBackup;
        /// <summary>
        /// Parsed once and cached. It is false only when the setting parses as false; a missing or
        /// unparsable value leaves TryParse false, so the negation makes the result true.
        /// </summary>
        public static bool CreateCorruptFilesBackup => createBackup ??= !bool.TryParse(ConfigurationManager.AppSettings["StorageServer.CreateCorruptFilesBackup"], out var parsedBackup) | parsedBackup;

        /// <summary>
        /// Closes the connection and waits for finalizers before touching the file. The file is
        /// then deleted, or moved to "&lt;path&gt;.bak", with any older backup deleted first. The
        /// caller must hold connectionLock.
        /// </summary>
        private void RemoveFile(CancellationToken ct)
        {
            this.Connection?.Close();

            GC.Collect();
            GC.WaitForPendingFinalizers();

            if (!File.Exists(this.filePath)) return;

            // Cancellation is checked only once the file is known to exist, before anything on
            // disk changes.
            ct.ThrowIfCancellationRequested();
            if (!CreateCorruptFilesBackup)
            {
                RuntimeServer.TraceSource.TraceException(StorageManagerTraceGroups.Context, $"Index file '{this.filePath}' was invalid!");
                File.Delete(this.filePath);
                return;
            }

            var backupPath = this.filePath + ".bak";
            if (File.Exists(backupPath))
            {
                File.Delete(backupPath);
            }

            RuntimeServer.TraceSource.TraceException(StorageManagerTraceGroups.Context, $"Index file '{this.filePath}' was invalid! Moving file to {backupPath}!");
            File.Move(this.filePath, backupPath);
        }

        /// <summary>
        /// Runs connectionFunc with a fresh command while holding connectionLock and passes along
        /// the lock's token. Errors are logged and give default. A DbException that
        /// DataBaseClientFactory classifies as ReCreateDb removes the file, reopens it (which
        /// rebuilds it from the directory) and retries once.
        /// </summary>
        private async Task<TR> UsingCommandAsync<TR>(Func<DbCommand, CancellationToken, Task<TR>> connectionFunc)
        {
            var abortLockUsingAction = await this.connectionLock.WrapActionAsync().ConfigureAwait(false);

            DbCommand command = null;
            try
            {
                // A lock already cancelled, as after a quick power-down, gives default without
                // touching the connection.
                if (abortLockUsingAction.Token.IsCancellationRequested)
                {
                    return default;
                }

                command = this.Connection.CreateCommand();
                return await connectionFunc(command, abortLockUsingAction.Token).ConfigureAwait(false);
            }
            catch (DbException dbEx)
            {
                RuntimeServer.TraceSource.TraceVerbose(StorageManagerTraceGroups.ExceptionCallStack, dbEx.ToString());
                if (DataBaseClientFactory.Instance.HandleSqlException(dbEx, null) != SqlDbExceptionHandling.ReCreateDb)
                {
                    RuntimeServer.TraceSource.TraceException(StorageManagerTraceGroups.Transfer, $"Failed to access index db: {dbEx.Message}");
                    RuntimeServer.TraceSource.TraceVerbose(StorageManagerTraceGroups.ExceptionCallStack, dbEx.ToString());
                    return default;
                }

                try
                {
                    // RemoveFile and OpenConnectionAsync are called directly because this method
                    // already holds the lock.
                    this.RemoveFile(abortLockUsingAction.Token);
                    await this.OpenConnectionAsync(abortLockUsingAction.Token).ConfigureAwait(false);
                    command = this.Connection.CreateCommand();
                    return await connectionFunc(command, abortLockUsingAction.Token).ConfigureAwait(false);
                }
                catch (Exception aex)
                {
                    RuntimeServer.TraceSource.TraceException(StorageManagerTraceGroups.Transfer, $"Failed to recreate and access index db: {aex.Message}");
                }

                return default;
            }
            catch (OperationCanceledException)
            {
                RuntimeServer.TraceSource.TraceInformation(StorageManagerTraceGroups.Transfer, $"Index file: Database operation canceled!");
                return default;
            }
            catch (Exception ex)
            {
                RuntimeServer.TraceSource.TraceVerbose(StorageManagerTraceGroups.ExceptionCallStack, ex.ToString());
                RuntimeServer.TraceSource.TraceException(StorageManagerTraceGroups.Transfer, $"Failed to access index db: {ex.Message}");
                return default;
            }
            finally
            {
                // Disposing the wrapper releases connectionLock, and the command is disposed on
                // every path.
                abortLockUsingAction?.Dispose();
                command?.Dispose();
            }
        }

        /// <summary>
        /// Adapts a void action to the generic overload; the value it produces is never used.
        /// </summary>
        private Task UsingCommandAsync(Func<DbCommand, CancellationToken, Task> connectionFunc)
        {
            return this.UsingCommandAsync<Task<object>>(async (td, ct) =>
            {
                await connectionFunc(td, ct);
                return null;
            });
        }

        /// <summary>
        /// Deletes ids in order, and each delete takes the lock on its own.
        /// </summary>
        public async Task DeleteFileDbEntryAsync(int[] ids)
        {
            foreach (var id in ids)
            {
                await this.DeleteFileDbEntryAsync(id).ConfigureAwait(false);
            }
        }

        #region Power fail

        /// <summary>
        /// The index file path identifies this callback to the power-failure server.
        /// </summary>
        string IPowerFailureCallback.ModuleName => this.filePath;

        Task IPowerFailureCallback.OnStoreCachedDataAsync(StoreCachedDataCause cause) => Task.CompletedTask;

        async Task IPowerFailureCallback.OnQuickPowerDownAsync()
        {
            // Cancels the lock first, so running and waiting commands see a cancelled token before
            // the connection is closed and nulled.
            await this.connectionLock.CancelAsync();

            try
            {
                this.Connection?.Close();
                this.Connection = null;
            }
            catch { }
        }

        Task IPowerFailureCallback.OnLeaveSafeStateAsync() => Task.CompletedTask;

        Task IPowerFailureCallback.OnShutdownRequest(ShutDownRequestCause cause) => Task.CompletedTask;
        #endregion

        internal static class Commands
        {
            public static readonly string TableName = "FileDbEntries";

            public static readonly string GetFileDbEntriesCommand = $"SELECT * FROM [{TableName}]";

            public static readonly string GetFileDbEntryByFilePathCommand = $"SELECT * FROM [{TableName}] WHERE [FilePath] = @p1";
            public static readonly string GetFileDbEntryByName = $"SELECT * FROM [{TableName}] WHERE [Name] = @p1";
            public static readonly string GetFileDbEntryByIdCommand = $"SELECT * FROM [{TableName}] WHERE [Id] = (@p1)";
            public static readonly string GetFileDbEntryByCurrent = $"SELECT * FROM [{TableName}] WHERE COALESCE([Current], 0) = (@p1)";

            public static readonly string InsertFileDbEntryCommand = $"INSERT INTO [{TableName}] ([FilePath], [Start], [End], [Hash], [Name], [Current]) VALUES (@FilePath, @Start, @End, @Hash, @Name, @Current); SELECT last_insert_rowid();";
            public static readonly string UpdateFileDbEntryCommand = $"UPDATE [{TableName}] SET [FilePath] = @FilePath, [Start] = @Start, [End] = @End, [Hash] = @Hash, [Name] = @Name, [Current] = @Current WHERE [Id] = @Id";

            public static readonly string DeleteFileDbEntryByIdCommand = $"DELETE FROM [{TableName}] WHERE [Id] = @Id";
            public static readonly string DeleteFileDbEntryByFilePath = $"DELETE FROM [{TableName}] WHERE [FilePath] = @FilePath";
        }
    }
}
