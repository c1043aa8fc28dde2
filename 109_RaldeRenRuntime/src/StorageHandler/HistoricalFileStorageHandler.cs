/*
 * Base class for handlers that keep historical entries in per-context files listed in an index
 * file. The index file is created at initialization and recreated after the storage directory
 * changes, and file queries skip the entry flagged as current. Reading runs on a background task
 * under HistoricalFilesLock. It splits the filter into file and data clauses, opens the matching
 * files, and pushes each file's entries through an observable publisher into an in-memory stream
 * that the caller receives at once. Subclasses supply the index file name and how entries are read
 * from one file.
 */
using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Diagnostics;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using RaldeRen.Async;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.ClauseBuilder;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.LanguageServer;
using RaldeRen.Runtime.SqlFileStorage;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.RemoteService;
using RaldeRen.NetCommands;

namespace RaldeRen.Runtime.StorageHandler
{
    public abstract class HistoricalFileStorageHandler<T, TRemEntry> : FileStorageHandler<T>, IHistoricalStorageHandler<TRemEntry> where T : IHistoricalFileStorage, IDisposable, new()
    {
        private ILanguageServer languageServer;
        /// <summary>
        /// Serialises directory changes through SetUrlAsync with background entry reads, so the
        /// index file is not closed or replaced while files are being listed.
        /// </summary>
        protected AsyncLockWithQueue HistoricalFilesLock { get; } = new AsyncLockWithQueue();

        /// <inheritdoc />
        protected HistoricalFileStorageHandler(RemRaldeRenServers server)
            : base(server)
        {
        }

        protected HistoricalFileStorageHandler(RemRaldeRenServers server, string directory, ILanguageServer languageServer)
            : base(server, directory)
        {
            this.languageServer = languageServer;
        }

        public IIndexFile IndexFile { get; private set; }

        /// <summary>
        /// Caches the first non-null result. While neither the constructor nor GetLanguageServer
        /// (null by default) provides one, every access calls GetLanguageServer again.
        /// </summary>
        public ILanguageServer LanguageServer => this.languageServer ?? (this.languageServer = this.GetLanguageServer());

        protected virtual ILanguageServer GetLanguageServer()
        {
            return null;
        }

        /// <summary>
        /// A context whose file cannot be opened reports DateTimeOffset.MinValue for both ends. An
        /// opened file without a finalized timestamp reports the current time as its end.
        /// </summary>
        public async Task<RemStorageInfo> GetContextTimeSpanAsync(string contextName)
        {
            var fileName = await GetAbsoluteFilePathAsync(contextName, false).ConfigureAwait(false);
            // A using block accepts a null file, so the not-found branch needs no separate
            // disposal.
            using (var file = await OnOpenFileAsync(fileName, true, true).ConfigureAwait(false))
            {
                if (file != null)
                {
                    return new RemStorageInfo
                    {
                        ContextName = file.Name,
                        TimestampFrom = file.Timestamp,
                        TimestampTo = file.FinalizedTimestamp ?? DateTimeOffset.Now
                    };
                }

                return new RemStorageInfo
                {
                    ContextName = contextName,
                    TimestampFrom = DateTimeOffset.MinValue,
                    TimestampTo = DateTimeOffset.MinValue
                };
            }
        }

        protected override void OnDisposeManaged()
        {
            // Closes the index file before the base class releases its own resources.
            this.IndexFile?.Close();
            base.OnDisposeManaged();
        }

        protected abstract string GetIndexFileName();

        /// <summary>
        /// IndexFile is assigned only after OnIndexFileLoaded has run, so the hook gets the new
        /// file as a parameter while the property still holds the previous value (null at startup).
        /// </summary>
        protected async Task InitializeIndexFileAsync()
        {
            var idxFile = await OnCreateIndexFileAsync().ConfigureAwait(false);
            OnIndexFileLoaded(DirectoryFullName, idxFile);
            this.IndexFile = idxFile;
        }

        protected virtual async Task<IIndexFile> OnCreateIndexFileAsync()
        {
            var indexFile = await SqlFileStorage.IndexFile.CreateAsync<T>(
                GetIndexFileName(), DirectoryFullName, FileExtension, PowerFailureServer).ConfigureAwait(false);
            // The index is renewed only when ValidateAsync returns false.
            if (!await indexFile.ValidateAsync().ConfigureAwait(false))
            {
                await indexFile.RenewAsync().ConfigureAwait(false);
            }

            return indexFile;
        }

        protected virtual void OnIndexFileLoaded(string directory, IIndexFile idxFile)
        {
        }

        /// <summary>
        /// Returns nothing before an index file exists or while a directory change has cleared it.
        /// Otherwise it opens, in parallel, every listed file that is not current and that passes
        /// filterFunction (a null filter passes all). Files that fail to open come back null and
        /// are dropped. The caller must close the returned files.
        /// </summary>
        protected virtual async Task<T[]> OnGetFilesAsync(Func<IndexFileFileEntry, bool> filterFunction)
        {
            if (this.IndexFile == null)
            {
                return Array.Empty<T>();
            }

            return (await Task.WhenAll((await this.IndexFile.GetFileDbEntriesAsync().ConfigureAwait(false))
                    .Where(fileEntry =>
                        fileEntry != null && fileEntry.Current == false && (filterFunction?.Invoke(fileEntry) ?? true))
                    .Select(fileEntry => OnOpenFileAsync(fileEntry.FilePath, true, true)))
                .ConfigureAwait(false)).Where(f => f != null).ToArray();
        }

        protected override async Task<string> ConvertToFileNameAsync(string originalName)
        {
            // Only an exact name match maps to the stored file name without extension. For
            // example, an entry whose path ends in Alarms_01.db gives Alarms_01. Any other case
            // falls back to the base conversion.
            var entry = await this.IndexFile.GetFileDbEntryByNameAsync(originalName).ConfigureAwait(false);
            if (entry != null && entry.Name == originalName)
            {
                return Path.GetFileNameWithoutExtension(entry.FilePath);
            }

            return await base.ConvertToFileNameAsync(originalName).ConfigureAwait(false);
        }


        public async Task<RemChangeDirectorySuccess> SetUrlAsync(ExecutingUserInfo userInfo, Uri newUrl)
        {
            // Holding the lock keeps background reads from using the index file while it is closed
            // and recreated.
            using (await HistoricalFilesLock.LockAsync().ConfigureAwait(false))
            {
                // Only file-scheme URIs are accepted, and their LocalPath becomes the new
                // directory; any other scheme yields InvalidDrive.
                if (newUrl.Scheme != Uri.UriSchemeFile)
                {
                    return RemChangeDirectorySuccess.InvalidDrive;
                }

                return await OnChangeDirectoryPathAsync(userInfo, this.DirectoryFullName, newUrl.LocalPath).ConfigureAwait(false);
            }
        }

        protected override async Task<RemChangeDirectorySuccess> OnChangeDirectoryPathAsync(ExecutingUserInfo userInfo,
            string previousDirectory, string newDirectory)
        {
            // The index file is closed before the base class changes the directory and is
            // recreated only after success. If the base change fails, IndexFile stays null, so
            // later queries find no files.
            await OnChangingDirectoryAsync().ConfigureAwait(false);
            var result = await base.OnChangeDirectoryPathAsync(userInfo, previousDirectory, newDirectory).ConfigureAwait(false);
            if (result != RemChangeDirectorySuccess.Succeeded)
            {
                return result;
            }

            // When there was no previous directory, no index file is created here.
            if (previousDirectory == null)
            {
                return result;
            }

            return await OnDirectoryChangedAsync().ConfigureAwait(false);
        }

        protected virtual async Task OnChangingDirectoryAsync()
        {
            if (IndexFile == null)
            {
                return;
            }

            // Close runs on the thread pool, and the reference is cleared afterwards so
            // OnGetFilesAsync returns no files meanwhile.
            await Task.Run(() => { IndexFile.Close(); }).ConfigureAwait(false);
            this.IndexFile = null;
        }

        /// <summary>
        /// Creates the index file for the new DirectoryFullName, runs the load hook, and then
        /// publishes it through IndexFile.
        /// </summary>
        protected virtual async Task<RemChangeDirectorySuccess> OnDirectoryChangedAsync()
        {
            var idxFile = await SqlFileStorage.IndexFile.CreateAsync<T>(
                GetIndexFileName(), DirectoryFullName, FileExtension, PowerFailureServer).ConfigureAwait(false);
            OnIndexFileLoaded(DirectoryFullName, idxFile);
            this.IndexFile = idxFile;
            return RemChangeDirectorySuccess.Succeeded;
        }

        /// <summary>
        /// Each note operation opens the context's file. When that file is null or does not
        /// implement IHistoricalNotesFile, it returns a neutral result: -1 here, false for change
        /// and remove, and an empty array for reads.
        /// </summary>
        public async Task<int> AddNoteAsync(string contextName, StorableNote historicalNote)
        {
            using (var theFile = await OpenFileAsync(contextName).ConfigureAwait(false))
            {
                return await ((theFile as IHistoricalNotesFile)?.AddNoteAsync(historicalNote) ?? Task.FromResult(-1)).ConfigureAwait(false);
            }
        }

        public async Task<bool> ChangeNoteAsync(string contextName, int noteId, string noteText)
        {
            using (var theFile = await OpenFileAsync(contextName).ConfigureAwait(false))
            {
                return await ((theFile as IHistoricalNotesFile)?.ChangeNoteAsync(noteId, noteText) ?? Task.FromResult(false)).ConfigureAwait(false);
            }
        }

        public async Task<bool> RemoveNoteAsync(string contextName, int noteId)
        {
            using (var theFile = await OpenFileAsync(contextName).ConfigureAwait(false))
            {
                return await ((theFile as IHistoricalNotesFile)?.RemoveNoteAsync(noteId) ?? Task.FromResult(false)).ConfigureAwait(false);
            }
        }

        public async Task<RemHistoricalNote[]> GetNotesAsync(string contextName, IEnumerable<IClause> whereStatements)
        {
            using (var theFile = await OpenFileAsync(contextName).ConfigureAwait(false))
            {
                return await ((theFile as IHistoricalNotesFile)?.GetNotesAsync(whereStatements)
                       ?? Task.FromResult(Array.Empty<RemHistoricalNote>())).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Returns the stream immediately, while entries keep arriving from a background task.
        /// </summary>
        public Task<IDynamicReadOnlyStream<TRemEntry>> GetStoredEntriesAsync(int maximumData, IEnumerable<IClause> filter,
            IComparer<TRemEntry> entryComparer, CancellationToken token)
        {
            return GetStreamedDataAsync(maximumData, filter, entryComparer, OnAddHistoricalEntriesToPublisherAsync, token);
        }

        private Task<IDynamicReadOnlyStream<TData>> GetStreamedDataAsync<TData>(int maximumData, IEnumerable<IClause> filter,
            IComparer<TData> entryComparer, Func<ObservablePublisher<IEnumerable<TData>>,int,IClause[],int, IClause[] ,CancellationToken, Task> addDataToPublisherAsync, CancellationToken token)
        {
            // The publisher feeds the stream, which orders entries with entryComparer, and Length
            // tracks how many entries have been received so far.
            var observableEntries = new ObservablePublisher<IEnumerable<TData>>();
            var entryStream = new DynamicReadOnlyInMemoryStream<TData>(observableEntries, entryComparer);
            async Task ObserveHistoricalEntriesAsync(CancellationToken ct)
            {
                var filesLock = await HistoricalFilesLock.LockAsync(token).ConfigureAwait(false);
                try
                {
                    try
                    {
                        // Separates clauses on the FileName column from data clauses and yields
                        // file and data clause pairs, which are processed one after another.
                        var file = filter.SplitFileFilterClauses(nameof(HistoricalAlarmColumns.FileName), 0);
                        foreach ((IClause[] fileFilter, IClause[] dataFilter) in file)
                        {
                            ct.ThrowIfCancellationRequested();
                            // The current stream length is passed so the callee can stop once
                            // maximumData entries are already in the stream.
                            await addDataToPublisherAsync(observableEntries, (int) entryStream.Length, fileFilter, maximumData, dataFilter, ct).ConfigureAwait(false);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors, including cancellation, are reported to stream consumers through
                        // the publisher rather than thrown.
                        observableEntries.OnError(ex);
                    }
                }
                finally
                {
                    // The lock is released and the publisher completed on every path, so the
                    // stream always receives completion.
                    filesLock.Dispose();
                    observableEntries.OnCompleted();
                }
            }
            void ContinueProcessing(Task t)
            {
                entryStream.Dispose();
            }
            // Only when the task ends cancelled is the stream disposed. Other failures are traced
            // by HandleErrors, and the stream stays with the caller.
            var task = InvokeWithPowerDownCancellation(
                cancellationToken => Task.Run(() => ObserveHistoricalEntriesAsync(cancellationToken), cancellationToken), token);
            task.ContinueWith(ContinueProcessing, TaskContinuationOptions.OnlyOnCanceled);
            task.HandleErrors(RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource);

            return Task.FromResult<IDynamicReadOnlyStream<TData>>(entryStream);
        }

        /// <summary>
        /// These are the values that file clauses are evaluated against. A file with no end gets
        /// DateTime.MaxValue as Finalized, so a clause such as Finalized &gt;= t still matches it,
        /// while a missing start stays null.
        /// </summary>
        protected IDictionary<string, object> GetIndexFileFileEntryFilterDataSet(IndexFileFileEntry fileEntry)
        {
            return new Dictionary<string, object>
            {
                { nameof(HistoricalFileColumns.FileName), fileEntry.Name },
                { nameof(HistoricalFileColumns.Start), fileEntry.Start?.UtcDateTime },
                { nameof(HistoricalFileColumns.Finalized), fileEntry.End?.UtcDateTime ?? DateTime.MaxValue },
            };
        }

        protected virtual async Task OnAddHistoricalEntriesToPublisherAsync(
            ObservablePublisher<IEnumerable<TRemEntry>> entriesList,
            int count, IClause[] fileFilter, int maximumData, IClause[] dataFilter,
            CancellationToken token)
        {
            RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource.TraceVerbose(StorageManagerTraceGroups.GetHistoricalEntries,
                "Get historical entries from file with filter " +
                fileFilter.ToSqlString());
            // A null fileFilter accepts every file in the index.
            var validFiles = await OnGetFilesAsync(fileEntry =>
                fileFilter?.ExecuteClauses(GetIndexFileFileEntryFilterDataSet(fileEntry)) ?? true);
                
            foreach (var file in validFiles.Where(f=>f!=null))
            {
                try
                {
                    if (token.IsCancellationRequested)
                    {
                        throw new TaskCanceledException();
                    }

                    // A negative maximumData means no limit. For example, with maximumData 100 and
                    // count 100, no further files are read.
                    if (maximumData >= 0 && count >= maximumData)
                    {
                        return;
                    }

                    // Each file is read and published as one batch.
                    var entries = await OnGetInternalEntriesFromFileAsync(file, maximumData, dataFilter).ConfigureAwait(false);
                    RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource.TraceVerbose(StorageManagerTraceGroups.GetHistoricalEntries,
                        $"Get historical entries from file{file.Name} (count: {entries.Length})");
                    entriesList.OnNext(entries);
                }
                finally
                {
                    // Each file is closed after it is read, including when cancellation or a read
                    // error throws.
                    await file.CloseAsync()
                        .ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Reads up to maxData entries that match dataClauses from one open file. The caller reads
        /// the result's Length, so it must not be null.
        /// </summary>
        protected abstract Task<TRemEntry[]> OnGetInternalEntriesFromFileAsync(T file,
            int maxData, IEnumerable<IClause> dataClauses);
    }
}
