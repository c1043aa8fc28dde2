/*
 * Persists a file's key/value metadata in a `MetadataEntries` table of an SQL database file and
 * mirrors it into `Name`, `Hash` and `SchemaVersion` properties. `CreateAsync` and `OpenAsync`
 * register with the power-failure server, then create or open the connection under `dbLock`. Rows
 * are cached in `DbMetaData`, and changes are written back by `SaveMetadataAsync`,
 * `ChangeMetaDataAsync`, `CloseAsync` or dispose. Database work goes through
 * `InternalManageDatabaseAccessAsync`, which turns failures into default results. When the
 * database client classifies an error as needing re-creation, the file is deleted or moved to a
 * `.bak` file and, for writes, recreated and the action retried.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Async;
using RaldeRen.Diagnostics;
using RaldeRen.Runtime.Database;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.PowerFail;
using RaldeRen.Runtime.StorageHandler;
using RaldeRen.Runtime.StorageServer;
using RuntimeServer = RaldeRen.Runtime.Internals.RuntimeServerAsync<RaldeRen.ProjectFileModel.ProjectSystem, RaldeRen.Runtime.StorageServer.StorageManagerTraceGroups>;

namespace RaldeRen.Runtime.SqlFileStorage
{
    public abstract partial class RawSqlFileEntryMetaBase : IFileStorage, IPowerFailureCallback, IDisposable
    {
        /// <summary>
        /// Serialises every database operation; each public entry point and the dispose path run
        /// their work inside this lock.
        /// </summary>
        private readonly AsyncLockWithCancellation dbLock = new AsyncLockWithCancellation();

        /// <summary>
        /// In-memory copy of the metadata rows, keyed by `Key`. Entries whose `MetadataId` is null
        /// have not been inserted yet.
        /// </summary>
        private DbMetadataCollection DbMetaData { get; set; }

        /// <summary>
        /// Null until `OpenDatabaseAsync` creates it, and set back to null by `RemoveFile` and
        /// dispose; every database access checks for null first.
        /// </summary>
        private ISqlConnection connection;

        /// <summary>
        /// Handle returned by `AttachTraceEvents`; disposing it stops SQL statement tracing for the
        /// current connection.
        /// </summary>
        private IDisposable traceEventsDetacher;
        private IPowerFailureServer powerFailureServer;

        private bool disposed;
        /// <summary>
        /// Set by `CreateAsync` so that the next `SaveMetadataAsync` copies the property values
        /// into `DbMetaData` once before writing.
        /// </summary>
        private bool metadataAreDirty;

        public RawSqlFileEntryMetaBase()
        {
            this.DbMetaData = new DbMetadataCollection();
        }

        /// <summary>
        /// Creates a new database file (or opens an existing one at `filePath`) and fixes
        /// `SchemaVersion` at 2. A null `timestamp` falls back to the current time. The metadata
        /// rows are only written by a later save or close.
        /// </summary>
        public async Task CreateAsync(
            IPowerFailureServer server,
            string filePath,
            string originalName,
            string hash,
            DateTimeOffset? timestamp = null)
        {
            using (RuntimeServer.TraceSource.GetDurationTracker(StorageManagerTraceGroups.Transfer | StorageManagerTraceGroups.OpenConnection, "RawSqlFileEntryMetaBase.CreateAsync (Name='" + originalName + "';)"))
            {
                this.FilePath = filePath;
                this.Name = originalName;
                this.Hash = hash;
                this.SchemaVersion = 2;
                this.Timestamp = timestamp ?? FastDateTimeOffset.Now;

                this.powerFailureServer = server;
                // A null server skips registration by awaiting a completed task.
                await (this.powerFailureServer?.RegisterPowerFailureCallbackAsync(this) ?? Task.CompletedTask);

                // Runs under the lock so no other database operation can use the connection while
                // it is being replaced.
                await this.dbLock.UsingActionAsync(true, this.OnCreateAsync).ConfigureAwait(false);

                // Only the properties are set here; `SaveMetadataAsync` turns them into metadata
                // entries.
                this.metadataAreDirty = true;
            }
        }

        public bool IsValid()
        {
            return this.OnValidateMetaData();
        }

        /// <summary>
        /// The base rule only requires a non-empty `Name`, which is an empty string after opening a
        /// file without a `Name` row.
        /// </summary>
        protected virtual bool OnValidateMetaData()
        {
            return !string.IsNullOrEmpty(this.Name);
        }

        /// <summary>
        /// Unregisters from power-failure notifications before flushing and closing, so a
        /// power-down callback cannot run against a connection that is being closed.
        /// </summary>
        public async Task CloseAsync()
        {
            using (RuntimeServer.TraceSource.GetDurationTracker(StorageManagerTraceGroups.Transfer | StorageManagerTraceGroups.OpenConnection, "RawSqlFileEntryMetaBase.CloseAsync (Name='" + this.Name + "')"))
            {
                await (this.powerFailureServer?.UnregisterPowerFailureCallbackAsync(this) ?? Task.CompletedTask).ConfigureAwait(false);
                await this.dbLock.UsingActionAsync(true, this.OnCloseAsync).ConfigureAwait(false);
            }
        }

        protected virtual async Task OnCloseAsync(CancellationToken cancellation)
        {
            // A connection that was never opened or was already closed skips the flush entirely.
            // The connection object is closed here but only disposed on dispose or `RemoveFile`.
            if (this.connection?.State.HasFlag(ConnectionState.Open) == true)
            {
                await this.InsertOrUpdateMetadataEntriesAsync(cancellation).ConfigureAwait(false);
                this.connection.Close();

                this.traceEventsDetacher?.Dispose();
                this.traceEventsDetacher = null;

                // for firebird, connection needs to be closed before GC is invoked!
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Passes `fileMustExist` false and read-write, so a missing file is created via
        /// `OnCreateDatabaseAsync`.
        /// </summary>
        protected virtual Task OnCreateAsync(CancellationToken cancellation)
        {
            return this.OpenDatabaseAsync(false, cancellation, false);
        }

        /// <summary>
        /// Copies the current properties into the metadata collection when flagged, then inserts
        /// new entries and updates changed ones under the lock.
        /// </summary>
        public async Task SaveMetadataAsync()
        {
            using (RuntimeServer.TraceSource.GetDurationTracker(StorageManagerTraceGroups.Transfer, "RawSqlFileEntryMetaBase.SaveMetadataAsync (Name='" + this.Name + "')"))
            {
                if (this.metadataAreDirty)
                {
                    // metadata is always dirty after load, so set to false before using WithMetaData.
                    this.metadataAreDirty = false;

                    this.WithMetaData(
                        metaData =>
                            {
                                this.OnAddMetadata(metaData);
                            });
                }

                await this.dbLock.UsingActionAsync(true, this.InsertOrUpdateMetadataEntriesAsync).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// `Timestamp` is not stored; only these three keys are written by the base class, and
        /// subclasses can add more.
        /// </summary>
        protected virtual void OnAddMetadata(DbMetadataCollection metaData)
        {
            metaData.AddOrChange("Name", this.Name);
            metaData.AddOrChange("Hash", this.Hash);
            metaData.AddOrChange("SchemaVersion", this.SchemaVersion);
        }

        /// <summary>
        /// Returns false when the file is missing, the open fails, or the metadata cannot be read;
        /// on success the properties are loaded from the stored rows.
        /// </summary>
        public async Task<bool> OpenAsync(IPowerFailureServer server, string filePath, bool readOnly)
        {
            using (RuntimeServer.TraceSource.GetDurationTracker(StorageManagerTraceGroups.Transfer | StorageManagerTraceGroups.OpenConnection, "RawSqlFileEntryMetaBase.OpenAsync (Name='" + Path.GetFileName(filePath) + "')"))
            {
                this.FilePath = filePath;

                this.powerFailureServer = server;
                await (this.powerFailureServer?.RegisterPowerFailureCallbackAsync(this) ?? Task.CompletedTask).ConfigureAwait(false);

                return await this.dbLock.UsingFuncAsync(true, ct => this.OnOpenAsync(ct, readOnly)).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Runs inside the lock taken by `OpenAsync`.
        /// </summary>
        protected virtual async Task<bool> OnOpenAsync(CancellationToken cancellation, bool readOnly)
        {
            DbException openException = null;
            try
            {
                // With `fileMustExist` true a missing file throws `FileNotFoundException` instead
                // of creating a database.
                await this.OpenDatabaseAsync(true, cancellation, readOnly).ConfigureAwait(false);
            }
            catch (DbException dbException)
            {
                openException = dbException;
            }
            catch (FileNotFoundException e)
            {
                RuntimeServer.TraceSource.TraceError(StorageManagerTraceGroups.Transfer, "File not found: '" + this.FilePath + "'");
                RuntimeServer.TraceSource.TraceVerbose(StorageManagerTraceGroups.ExceptionCallStack, e.ToString());
                return false;
            }

            if (openException != null)
            {
                // No re-create flag is passed, so a re-create-type error removes or backs up the
                // file and the open still reports false.
                return await this.TryHandleDbExceptionAsync(openException, cancellation);
            }

            // The write flag is the inverse of `readOnly`. After a re-create-type error, a
            // writable open recreates the database and retries the read; a read-only open only
            // removes the file and fails.
            if (!await this.InternalManageDatabaseAccessAsync(!readOnly, cancellation, this.OnReadMetadataFromDBAsync).ConfigureAwait(false))
            {
                return false;
            }

            // Properties are only refreshed after the rows have been read successfully.
            this.OnUpdatePropertiesFromMetaData(this.DbMetaData);
            return true;
        }

        /// <summary>
        /// Missing keys fall back to defaults. For example, a file without a `SchemaVersion` row
        /// reads as version 1, while `CreateAsync` uses 2.
        /// </summary>
        protected virtual void OnUpdatePropertiesFromMetaData(DbMetadataCollection metaData)
        {
            this.Name = metaData.GetValueOrDefault("Name", string.Empty);
            this.Hash = metaData.GetValueOrDefault<string>("Hash", null);
            this.SchemaVersion = metaData.GetValueOrDefault("SchemaVersion", 1);
        }

        protected virtual async Task<bool> OnReadMetadataFromDBAsync(DbConnection dbConnection, CancellationToken token)
        {
            using (RuntimeServer.TraceSource.GetTracker(StorageManagerTraceGroups.Transfer, "RawSqlFileEntryMetaBase.OnReadMetadataFromDBAsync"))
            {
                using (var command = dbConnection.CreateCommand())
                {
                    command.CommandText = Commands.SelectMetadataCommand;
                    using (var reader = await command.ExecuteReaderAsync(token).ConfigureAwait(false))
                    {
                        // An empty table leaves `DbMetaData` unchanged and still counts as
                        // success.
                        if (reader.HasRows)
                        {
                            while (await reader.ReadAsync(token).ConfigureAwait(false))
                            {
                                var metadataEntry = DbMetadata.GetMetadata(reader);
                                // On a duplicate key the first row read is kept and later ones are
                                // only traced.
                                if (!this.DbMetaData.TryAdd(metadataEntry))
                                {
                                    RuntimeServer.TraceSource.TraceVerbose(StorageManagerTraceGroups.Transfer, "OnReadMetadataFromDBAsync: Metadata entry read from database already exists. (Key='" + metadataEntry.Key + ")'");
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Creates the connection from the global factory, runs the subclass schema hook for a new
        /// file, opens it, and attaches SQL tracing.
        /// </summary>
        private async Task OpenDatabaseAsync(bool fileMustExist, CancellationToken cancellation, bool readOnly)
        {
            using (RuntimeServer.TraceSource.GetTracker(StorageManagerTraceGroups.Transfer | StorageManagerTraceGroups.OpenConnection, $"RawSqlFileEntryMetaBase.OpenDatabaseAsync (FilePath='{this.FilePath}', ReadOnly={readOnly})"))
            {
                cancellation.ThrowIfCancellationRequested();

                // Without a factory the method returns with `connection` still null, so later
                // database access returns default values; `OnOpenAsync` then reports false.
                if (DataBaseClientFactory.Instance == null)
                {
                    return;
                }

                var fileExists = File.Exists(this.FilePath);
                if (fileMustExist && !fileExists)
                {
                    throw new FileNotFoundException(this.FilePath);
                }

                this.connection = DataBaseClientFactory.Instance.CreateConnection();
                this.connection.ConnectionString = DataBaseClientFactory.Instance.GetConnectionString(this.FilePath, readOnly);

                // The subclass hook receives the connection before `OpenAsync` is called on it.
                if (!fileExists)
                {
                    await this.OnCreateDatabaseAsync(this.connection.DbConnection, cancellation).ConfigureAwait(false);
                }

                await this.connection.OpenAsync(cancellation).ConfigureAwait(false);

                this.traceEventsDetacher = DataBaseClientFactory.Instance.AttachTraceEvents(this.connection, msg => DebugTrace.WriteLine(DebugTraceLevel.Info, RuntimeTraceGroupNames.FileManager, StorageManagerTraceGroups.ExecutingSqlCommand, "Executing SQLite statement: " + msg));
            }
        }

        /// <summary>
        /// Writes `DbMetaData` to the table. Dirty entries with an id get one UPDATE each, and all
        /// entries without an id are batched into a single multi-row INSERT with fresh ids. Clean
        /// entries with an id are skipped.
        /// </summary>
        private Task InsertOrUpdateMetadataEntriesAsync(CancellationToken cancellation)
        {
            return this.InternalManageDatabaseAccessAsync<object>(
                true,
                cancellation,
                async (dbConnection, token) =>
                {
                    using (var insertCommand = dbConnection.CreateCommand())
                    {
                        // Ids continue after the current maximum. An empty table yields null, so
                        // numbering starts at 1.
                        var maxId = await dbConnection.GetMaxEntryAsync("MetadataEntries", "MetadataId", token).ConfigureAwait(false);

                        var first = true;
                        var nextId = maxId != null ? maxId.Value + 1 : 1;
                        foreach (var metadataEntry in this.DbMetaData.Values)
                        {
                            if (metadataEntry.MetadataId != null && metadataEntry.IsDirty)
                            {
                                await UpdateMetadataEntryAsync(dbConnection, metadataEntry, token).ConfigureAwait(false);
                            }
                            else if (metadataEntry.MetadataId == null)
                            {
                                // The suffix is taken before the increment so the parameter names
                                // match the id assigned. For example, with max id 5 and two new
                                // entries, ids 6 and 7 produce `VALUES
                                // (@MetadataId6,@Key6,@Value6),(@MetadataId7,@Key7,@Value7)`.
                                var idSuffix = nextId.ToString();
                                metadataEntry.MetadataId = nextId++;
                                insertCommand.Parameters.AddWithValue("MetadataId" + idSuffix, metadataEntry.MetadataId);
                                insertCommand.Parameters.AddWithValue("Key" + idSuffix, metadataEntry.Key);
                                insertCommand.Parameters.AddWithValue("Value" + idSuffix, metadataEntry.Value);

                                if (first)
                                {
                                    // The first new entry starts the INSERT statement; later ones
                                    // append a further VALUES tuple. In both, the `X` placeholders
                                    // are replaced with the id.
                                    insertCommand.CommandText = Commands.InsertMetadataCommand.Replace("X", idSuffix);
                                }
                                else
                                {
                                    insertCommand.CommandText += Commands.InsertMetadataValues.Replace("X", idSuffix);
                                }

                                first = false;
                            }
                        }

                        // No new entries means the command text was never set; updates have
                        // already run individually.
                        if (string.IsNullOrEmpty(insertCommand.CommandText))
                        {
                            return null;
                        }

                        await insertCommand.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                        return null;
                    }
                });
        }

        private static async Task UpdateMetadataEntryAsync(DbConnection connection, DbMetadata metadataEntry, CancellationToken token)
        {
            using (var command = connection.CreateCommand())
            {
                command.CommandText = Commands.UpdateMetadataCommand;
                command.Parameters.AddWithValue("MetadataId", metadataEntry.MetadataId);
                command.Parameters.AddWithValue("Key", metadataEntry.Key);
                command.Parameters.AddWithValue("Value", metadataEntry.Value);
                await command.ExecuteNonQueryAsync(token).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Runs the action only when the collection exists and does not take the lock.
        /// </summary>
        protected void WithMetaData(Action<DbMetadataCollection> doWithMetadata)
        {
            if (this.DbMetaData != null)
            {
                doWithMetadata(this.DbMetaData);
            }
        }

        /// <summary>
        /// Stores one key/value, writes pending changes under the lock, then re-reads the
        /// properties so `Name`, `Hash` and `SchemaVersion` reflect the new value.
        /// </summary>
        public async Task ChangeMetaDataAsync<T>(string name, T value)
            where T : IConvertible
        {
            if (this.DbMetaData != null)
            {
                this.DbMetaData.AddOrChange(name, value);
                await this.dbLock.UsingActionAsync(true, this.InsertOrUpdateMetadataEntriesAsync).ConfigureAwait(false);
                this.OnUpdatePropertiesFromMetaData(this.DbMetaData);
            }
        }

        protected bool IsDisposed => this.disposed;

        /// <summary>
        /// Unregisters from power-failure notifications, then flushes, closes and releases the
        /// connection.
        /// </summary>
        async void IDisposable.Dispose()
        {
            await (this.powerFailureServer?.UnregisterPowerFailureCallbackAsync(this) ?? Task.CompletedTask).ConfigureAwait(false);

            await this.OnDisposeAsync(true).ConfigureAwait(false);
            // Take this object off the finalization queue and prevent finalization code for this object from executing a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag is set first, so a second call does nothing. Only the disposing path touches
        /// the connection, and it does so under the lock.
        /// </summary>
        protected virtual async Task OnDisposeAsync(bool disposing)
        {
            if (!this.disposed)
            {
                this.disposed = true;

                // If disposing equals true, dispose all managed and unmanaged resources.
                if (disposing)
                {
                    await this.dbLock.UsingActionAsync(
                        true,
                        async ct =>
                            {
                                using (RuntimeServer.TraceSource.GetTracker(StorageManagerTraceGroups.Transfer | StorageManagerTraceGroups.OpenConnection, "RawSqlFileEntryMetaBase.OnDisposeAsync"))
                                {
                                    if (this.connection?.State.HasFlag(ConnectionState.Open) == true)
                                    {
                                        // Goes through the virtual hook so subclasses can write
                                        // their own data before the close.
                                        await this.OnUpdateMetadataAsync(ct).ConfigureAwait(false);
                                        this.connection.Close();
                                    }

                                    this.traceEventsDetacher?.Dispose();
                                    this.traceEventsDetacher = null;
                                    this.connection?.Dispose();
                                    this.connection = null;
                                }
                            }).ConfigureAwait(false);

                    // for firebird, connection needs to be closed before GC is invoked!
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
            }
        }

        /// <summary>
        /// Writes pending metadata entries; does nothing if the collection is null.
        /// </summary>
        protected virtual Task OnUpdateMetadataAsync(CancellationToken cancellation)
        {
            if (this.DbMetaData != null)
            {
                return this.InsertOrUpdateMetadataEntriesAsync(cancellation);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Non-generic form that wraps the action to return null, so both overloads share one
        /// locking and error-handling path.
        /// </summary>
        protected Task ManageDatabaseAccessAsync(bool writingAction, Func<DbConnection, CancellationToken, Task> databaseAction)
        {
            return this.ManageDatabaseAccessAsync(
                writingAction,
                async (con, tok) =>
                    {
                        await databaseAction(con, tok).ConfigureAwait(false);
                        return (object)null;
                    });
        }

        /// <summary>
        /// Takes the lock itself, so it must not be called from code already running inside
        /// `dbLock`. Cancellation is traced and yields `default(T)` instead of throwing.
        /// </summary>
        protected async Task<T> ManageDatabaseAccessAsync<T>(bool writingAction, Func<DbConnection, CancellationToken, Task<T>> databaseAction)
        {
            var lockHandle = await this.dbLock.WrapActionAsync(true).ConfigureAwait(true);
            try
            {
                return await this.InternalManageDatabaseAccessAsync(writingAction, lockHandle.Token, databaseAction).ConfigureAwait(true);
            }
            catch (OperationCanceledException)
            {
                RuntimeServer.TraceSource.TraceInformation(StorageManagerTraceGroups.Transfer, "Database operation canceled!");
                return default(T);
            }
            finally
            {
                lockHandle?.Dispose();
            }
        }

        /// <summary>
        /// Returns `default(T)` when already cancelled, when no connection exists, or on any
        /// non-cancellation error. A `DbException` may trigger one re-create and a single retry.
        /// </summary>
        private async Task<T> InternalManageDatabaseAccessAsync<T>(bool writingAction, CancellationToken cancellation, Func<DbConnection, CancellationToken, Task<T>> databaseAction)
        {
            if (cancellation.IsCancellationRequested)
            {
                return default(T);
            }

            try
            {
                if (this.connection?.DbConnection == null)
                {
                    return default(T);
                }

                return await databaseAction(this.connection.DbConnection, cancellation).ConfigureAwait(false);
            }
            catch (DbException dbException)
            {
                if (await this.TryHandleDbExceptionAsync(dbException, cancellation, writingAction).ConfigureAwait(false))
                {
                    // The retry uses the connection created by the re-create step, not the one
                    // that failed.
                    return await databaseAction(this.connection?.DbConnection, cancellation).ConfigureAwait(false);
                }
                else
                {
                    return default(T);
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown so the outer caller decides how to report it, rather
                // than it being logged as an access failure.
                throw;
            }
            catch (Exception ex)
            {
                RuntimeServer.TraceSource.TraceVerbose(StorageManagerTraceGroups.ExceptionCallStack, ex.ToString());
                RuntimeServer.TraceSource.TraceException(writingAction ? StorageManagerTraceGroups.DatabaseWriteAccess : StorageManagerTraceGroups.DatabaseReadAccess, "Cannot access database '" + this.FilePath + "'! " + ex.Message);
                return default(T);
            }
        }

        /// <summary>
        /// Only a `ReCreateDb` classification removes the file. The database is rebuilt, and true
        /// returned, only when `recreateDb` is set; otherwise the result is false even after the
        /// file was removed.
        /// </summary>
        private async Task<bool> TryHandleDbExceptionAsync(DbException dbException, CancellationToken cancellation, bool recreateDb = false)
        {
            RuntimeServer.TraceSource.TraceVerbose(StorageManagerTraceGroups.ExceptionCallStack, dbException.ToString());

            var result = DataBaseClientFactory.Instance.HandleSqlException(dbException, null);
            if (result != SqlDbExceptionHandling.ReCreateDb)
            {
                RuntimeServer.TraceSource.TraceException(StorageManagerTraceGroups.Transfer, "Operation on database '" + this.Name + "' failed!");
                return false;
            }

            try
            {
                // Closes the connection and deletes or backs up the file before re-creation, since
                // `OpenDatabaseAsync` only runs the create hook when the file is missing.
                this.RemoveFile(cancellation);

                if (recreateDb)
                {
                    await this.OnCreateAsync(cancellation).ConfigureAwait(false);
                    RuntimeServer.TraceSource.TraceException(StorageManagerTraceGroups.Transfer, "Current database is invalid, database '" + this.Name + "' was recreated!");
                    return true;
                }
            }
            catch (Exception exception)
            {
                RuntimeServer.TraceSource.TraceException(StorageManagerTraceGroups.Transfer, "Current database is invalid, creating new database '" + this.Name + "' failed!");
                RuntimeServer.TraceSource.TraceVerbose(StorageManagerTraceGroups.ExceptionCallStack, exception.ToString());
            }

            return false;
        }

        /// <summary>
        /// Drops the current connection, then deletes the database file or moves it aside as a
        /// backup, depending on `IndexFile.CreateCorruptFilesBackup`. Cancellation is checked
        /// between steps.
        /// </summary>
        protected void RemoveFile(CancellationToken cancellation)
        {
            cancellation.ThrowIfCancellationRequested();

            try
            {
                // Errors while closing or disposing are ignored so the file can still be removed.
                this.connection?.Close();
                this.connection?.Dispose();
                this.connection = null;
            }
            catch
            {
                // ignored
            }

            cancellation.ThrowIfCancellationRequested();

            // for firebird, connection needs to be closed before GC is invoked!
            GC.Collect();
            GC.WaitForPendingFinalizers();

            // A file that is already gone needs no further handling.
            if (!File.Exists(this.FilePath))
            {
                return;
            }

            if (!IndexFile.CreateCorruptFilesBackup)
            {
                // ReSharper disable once LocalizableElement
                RuntimeServer.TraceSource.TraceException(StorageManagerTraceGroups.Context, "Data base file '" + this.FilePath + "' was invalid!");
                File.Delete(this.FilePath);
                return;
            }

            // An existing backup is replaced. For example, `data.db` is moved to `data.db.bak`
            // after any older `data.db.bak` is deleted.
            var backupFileName = this.FilePath + ".bak";
            if (File.Exists(backupFileName))
            {
                File.Delete(backupFileName);
            }

            cancellation.ThrowIfCancellationRequested();

            // ReSharper disable once LocalizableElement
            RuntimeServer.TraceSource.TraceException(StorageManagerTraceGroups.Context, "Data base file '" + this.FilePath + "' was invalid! Moving file to " + backupFileName + "!");
            File.Move(this.FilePath, backupFileName);
        }

        protected partial class DbMetadataCollection : ConcurrentDictionary<string, DbMetadata>
        {
            /// <summary>
            /// Keys the entry by its own `Key`; an existing key is left untouched and false is
            /// returned.
            /// </summary>
            public new bool TryAdd(DbMetadata item)
            {
                return this.TryAdd(item.Key, item);
            }

            /// <summary>
            /// A null value is skipped, so any existing entry for the key keeps its value.
            /// </summary>
            public void AddOrChange<T>(string key, T? value)
                where T : struct, IConvertible
            {
                if (value == null)
                {
                    return;
                }

                this.AddOrChange(key, value.Value);
            }

            /// <summary>
            /// Returns `defaultValue` when the key is missing or its value is null. Date values are
            /// parsed with round-trip kind and fall back to the default if unparsable. Other types
            /// are converted with invariant culture, so a non-numeric string requested as `int`
            /// throws.
            /// </summary>
            public T GetValueOrDefault<T>(string key, T defaultValue)
            {
                if (this.TryGetValue(key, out var dbMetadataValue))
                {
                    Type type = typeof(T);
                    if (type == typeof(DateTimeOffset) || type == typeof(DateTimeOffset?))
                    {
                        if (DateTimeOffset.TryParse(dbMetadataValue.Value, null, DateTimeStyles.RoundtripKind, out var result))
                        {
                            return (T)(object)result;
                        }

                        return defaultValue;
                    }

                    if (dbMetadataValue.Value is IConvertible convertible)
                    {
                        // Nullable targets are converted to their underlying type. For example,
                        // `int?` with "5" converts to the `int` 5, which then boxes into the
                        // nullable result.
                        if (type.IsGenericType && type.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
                        {
                            type = Nullable.GetUnderlyingType(type);
                        }

                        return (T)convertible.ToType(type, CultureInfo.InvariantCulture);
                    }
                }

                return defaultValue;
            }
        }

        /// <summary>
        /// One row of the metadata table: id, key and string value, plus a flag telling the writer
        /// whether an update is needed.
        /// </summary>
        protected class DbMetadata
        {
            public string val;

            internal DbMetadata()
            {
            }

            public bool IsDirty { get; private set; }

            public int? MetadataId { get; set; }

            public string Key { get; set; }

            public string Value
            {
                get => this.val;
                set
                {
                    // The flag reflects only the latest assignment: setting the same value again
                    // clears it even if an earlier change had set it.
                    this.IsDirty = this.val != value;
                    this.val = value;
                }
            }

            internal static DbMetadata GetMetadata(DbDataReader reader)
            {
                // Assigns the field directly so rows loaded from the database start clean. Columns
                // are read by position 0 to 2 of `SELECT *`.
                return new DbMetadata() { MetadataId = reader.GetInt32(0), Key = reader.GetString(1), val = reader.GetString(2) };
            }
        }

        /// <summary>
        /// Called with the not-yet-opened connection when a new database file is being created.
        /// </summary>
        protected abstract Task OnCreateDatabaseAsync(DbConnection connection, CancellationToken cancellation);

        /// <summary>
        /// The power-failure server identifies this callback by the database file path.
        /// </summary>
        string IPowerFailureCallback.ModuleName => this.FilePath;

        Task IPowerFailureCallback.OnStoreCachedDataAsync(StoreCachedDataCause cause)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Cancels work held on the lock, then closes an open connection without flushing metadata.
        /// </summary>
        async Task IPowerFailureCallback.OnQuickPowerDownAsync()
        {
            await this.dbLock.CancelAsync();

            if (this.connection?.State.HasFlag(ConnectionState.Open) == true)
            {
                this.connection.Close();
            }
        }

        Task IPowerFailureCallback.OnLeaveSafeStateAsync()
        {
            return Task.CompletedTask;
        }

        Task IPowerFailureCallback.OnShutdownRequest(ShutDownRequestCause cause)
        {
            return Task.CompletedTask;
        }

        public string FilePath { get; protected set; }

        public string Name { get; protected set; }

        public DateTimeOffset Timestamp { get; protected set; }

        public string Hash { get; protected set; }

        /// <summary>
        /// Only set by `CreateAsync` (to 2) and from stored metadata.
        /// </summary>
        public int SchemaVersion { get; private set; }

        /// <summary>
        /// SQL texts for the metadata table. The insert templates carry `X` placeholders that
        /// `InsertOrUpdateMetadataEntriesAsync` replaces with each new id, and updates are matched
        /// by `MetadataId`.
        /// </summary>
        internal static class Commands
        {
            public static readonly string SelectMetadataCommand = "SELECT * FROM [MetadataEntries]";
            public static readonly string SelectMetadataByKeyCommand = "SELECT * FROM [MetadataEntries] WHERE [Key] = ?";
            public static readonly string UpdateMetadataCommand = "UPDATE [MetadataEntries] SET [Key] = @Key, [Value] = @Value WHERE [MetadataId] = @MetadataId";
            public static readonly string InsertMetadataCommand = "INSERT INTO [MetadataEntries] ([MetadataId],[Key], [Value]) VALUES (@MetadataIdX,@KeyX,@ValueX)";
            public static readonly string InsertMetadataValues = ",(@MetadataIdX,@KeyX,@ValueX)";
        }
    }
}
