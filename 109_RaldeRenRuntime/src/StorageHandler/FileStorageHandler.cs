/*
 * Keeps each storage context as one file of type T inside a configurable directory and serves the
 * list, open, rename, delete, backup and restore operations on those files. Public methods turn a
 * context name into an absolute path through ConvertToFileNameAsync and
 * GetAbsoluteFilePathInternal, then pass it to virtual On* hooks that derived handlers can
 * replace. Files are opened through OnOpenFileAsync and checked with OnValidateFileAsync before
 * any callback sees them. One cancellation source is shared by these operations and is cancelled
 * on a quick power-down, after which they throw. Successful changes raise StorageChanged.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.PowerFail;
using RaldeRen.Runtime.SqlFileStorage;
using RaldeRen.Runtime.StorageServer;

namespace RaldeRen.Runtime.StorageHandler
{
    /// <summary>
    /// Each open creates a new T through its parameterless constructor; when the handler opens a
    /// file internally it disposes it, but a file returned by OpenFileAsync belongs to the caller.
    /// </summary>
    public abstract class FileStorageHandler<T>
        : DisposableBase, IPowerFailureCallback
        where T : IFileStorage, IDisposable, new()
    {
        /// <summary>
        /// Guarded by directoryLock, read through DirectoryFullName and replaced only in
        /// OnChangeDirectoryPathAsync; it stays null when the single-argument constructor is used.
        /// </summary>
        private string directory;

        protected FileStorageHandler(RemRaldeRenServers server)
        {
            // The enum's text is stored once and copied into every StorageChanged event.
            ServerName = server.ToString();
        }

        protected FileStorageHandler(RemRaldeRenServers server, string directory) : this(server)
        {
            this.directory = directory;
        }

        /// <summary>
        /// Null until InitialisePowerFailAsync runs, and files opened before then receive null in
        /// OpenAsync.
        /// </summary>
        protected IPowerFailureServer PowerFailureServer { get; private set; }

        public async Task InitialisePowerFailAsync(IPowerFailureServer powerFailureServer)
        {
            PowerFailureServer = powerFailureServer;
            // A null server gives a completed task, so nothing is registered and no error is
            // raised.
            await (PowerFailureServer?.RegisterPowerFailureCallbackAsync(this) ?? Task.CompletedTask).ConfigureAwait(false);
        }

        protected override void OnDisposeManaged()
        {
            // Unregisters from the server set in InitialisePowerFailAsync, if one was set.
            PowerFailureServer?.UnregisterPowerFailureCallbackAsync(this);
            base.OnDisposeManaged();
        }

        /// <summary>
        /// Recomputed on every access from the derived handler's GetFileExtension.
        /// </summary>
        public string FileExtension => GetFileExtension();

        /// <summary>
        /// The extension with a leading dot trimmed, so "db" and ".db" both give "db".
        /// </summary>
        private string FileExtensionWithoutDot => FileExtension?.TrimStart('.');

        public string Name => GetName();

        public string ServerName { get; }

        public Task<Uri> GetUrlAsync()
        {
            // A null or empty directory gives a null Uri instead of an exception.
            var directoryFullName = DirectoryFullName;
            return string.IsNullOrEmpty(directoryFullName)
                ? Task.FromResult<Uri>(null)
                : Task.FromResult(new Uri(directoryFullName));
        }

        protected string DirectoryFullName
        {
            get
            {
                lock (directoryLock)
                {
                    return directory;
                }
            }
        }

        public IFilePathFactory FilePathFactory => GetIFilePathFactory();

        public Task<RemBackupStorageSuccess> BackupAsync(ExecutingUserInfo userInfo, RemBackupConfiguration configuration)
        {
            // Only file-scheme targets reach OnBackupAsync; any other scheme fails without calling
            // the hook.
            if (configuration.Target.Url.Scheme != Uri.UriSchemeFile)
            {
                return Task.FromResult(RemBackupStorageSuccess.Failed);
            }

            return OnBackupAsync(userInfo, configuration.SourceContextName, configuration.Target.Name, configuration.Target.Url.LocalPath, configuration.OverwriteTarget, configuration.RemoveSource);
        }

        public async Task<RemDeleteStorageSuccess> DeleteContextAsync(ExecutingUserInfo userInfo, string contextName)
        {
            // Resolving the name may pick a suffixed file such as "Plant1.db" when the plain name
            // belongs to another context.
            var filePath = await GetAbsoluteFilePathAsync(contextName, false).ConfigureAwait(false);

            return await OnDeleteAsync(userInfo, contextName, filePath).ConfigureAwait(false);
        }

        public Task<string[]> GetContextNamesAsync()
        {
            return OnGetFileNamesAsync(DirectoryFullName);
        }

        public Task<bool> IsContextExistingAsync(string contextName)
        {
            // Task.Run unwraps the async lambda, so the caller gets a Task<bool> and not a nested
            // task.
            return Task.Run(new Func<Task<bool>>(async () => File.Exists(await GetAbsoluteFilePathAsync(contextName, false).ConfigureAwait(false))));
        }

        public async Task<RemRenameStorageSuccess> RenameAsync(ExecutingUserInfo userInfo, string fileName, string newFileName)
        {
            var fullFileName = await GetAbsoluteFilePathAsync(fileName, false).ConfigureAwait(false);
            // The target name is resolved the same way: if a file with that name already stores
            // the same context name, OnRenameAsync reports TargetStorageExists; otherwise a free
            // suffixed name is chosen.
            var newPathName = await GetAbsoluteFilePathAsync(newFileName, true).ConfigureAwait(false);

            return await OnRenameAsync(userInfo, (fullFileName, fileName), (newPathName, newFileName)).ConfigureAwait(false);
        }

        public Task<RemRestoreStorageSuccess> RestoreAsync(ExecutingUserInfo userInfo, RemRestoreConfiguration configuration)
        {
            // Non-file sources fail without calling OnRestoreAsync, whose base version throws
            // NotImplementedException.
            if (configuration.Source.Url.Scheme != Uri.UriSchemeFile)
            {
                return Task.FromResult(RemRestoreStorageSuccess.Failed);
            }

            return Task.Run(() => OnRestoreAsync(userInfo,
                configuration.Source.Name, configuration.TargetContextName, configuration.Source.Url.LocalPath, configuration.RemoveSource));
        }

        /// <summary>
        /// Every character from Path.GetInvalidFileNameChars becomes '_', so "a/b" turns into
        /// "a_b".
        /// </summary>
        private static string ReplaceInvalidFileNameChars(string originalName)
        {
            return Path.GetInvalidFileNameChars()
                .Aggregate(originalName, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }

        /// <summary>
        /// Unlike ConvertToFileNameAsync, this never checks whether the file belongs to another
        /// context.
        /// </summary>
        protected string ConvertToValidAbsoluteFilePath(string originalName)
        {
            var replacedName = ReplaceInvalidFileNameChars(originalName);

            return GetAbsoluteFilePathInternal(replacedName);
        }

        /// <summary>
        /// Finds the file name for a context name. For "Plant" with extension "db": if Plant.db is
        /// missing, or it stores the name "Plant" or an empty name, the result is "Plant". If not,
        /// any Plant*.db whose stored name matches is used; failing that, the first free name from
        /// "Plant1" onward.
        /// </summary>
        protected virtual async Task<string> ConvertToFileNameAsync(string originalName)
        {
            var replacedName = ReplaceInvalidFileNameChars(originalName);

            var filePath = GetAbsoluteFilePathInternal(replacedName);
            if (!File.Exists(filePath))
            {
                return replacedName;
            }

            // An exception while opening counts as a match here, so an unreadable file at the
            // exact name is reused; a file that opens but fails validation does not match.
            if (await CheckFilePathMatchesAsync(filePath, storage => storage.Name == originalName || storage.Name == string.Empty, true).ConfigureAwait(false))
            {
                return replacedName;
            }

            var absoluteDirectoryPath = FilePathFactory.GetAbsoluteDirectoryPath(Name, DirectoryFullName);
            // Gives, for example, "Plant*.db", which also matches Plant.db itself and names like
            // PlantB.db, so each candidate is checked by its stored name.
            var searchPattern = $"{replacedName}*.{FileExtensionWithoutDot}";
            var pathsWithSameBaseName = Directory.GetFiles(absoluteDirectoryPath, searchPattern);
            foreach (var potentialFilePath in pathsWithSameBaseName)
            {
                // Here exceptions count as no match, so unreadable candidates are skipped.
                if (await CheckFilePathMatchesAsync(potentialFilePath, storage => storage.Name == originalName || storage.Name == string.Empty, false).ConfigureAwait(false))
                {
                    return Path.GetFileNameWithoutExtension(potentialFilePath);
                }
            }

            return FindUniqueFileName(replacedName);
        }

        /// <summary>
        /// The files are opened read-only; a file that opens but fails validation gives false, the
        /// default of bool.
        /// </summary>
        private async Task<bool> CheckFilePathMatchesAsync(string path, Func<IFileStorage, bool> conditionFunc, bool resultOnException)
        {
            try
            {
                return await InvokeOnExistingFileAsync(path, fileStorage => Task.FromResult(conditionFunc(fileStorage)), true, true).ConfigureAwait(false);
            }
            catch
            {
                return resultOnException;
            }
        }

        /// <summary>
        /// Counts up from 1 and never returns the base name itself: "Plant" gives "Plant1", or
        /// "Plant2" if Plant1.db exists, and so on.
        /// </summary>
        private string FindUniqueFileName(string baseFileName)
        {
            var index = 1;
            string fileName;
            do
            {
                fileName = baseFileName + index++;
            }
            while (File.Exists(GetAbsoluteFilePathInternal(fileName)));

            return fileName;
        }

        private string GetAbsoluteFilePathInternal(string fileName)
        {
            // The extension is appended unless it is empty or the name already ends with it:
            // "Plant" gives "<dir>/Plant.db", and "Plant.db" stays as it is.
            return Path.Combine(FilePathFactory.GetAbsoluteDirectoryPath(Name, DirectoryFullName),
                string.IsNullOrEmpty(FileExtension) || fileName.EndsWith("." + FileExtensionWithoutDot)
                ? fileName
                : $"{fileName}.{FileExtensionWithoutDot}"
            );
        }

        /// <summary>
        /// Virtual so that derived handlers can resolve names differently; the base version always
        /// runs the collision check in ConvertToFileNameAsync.
        /// </summary>
        protected virtual async Task<string> GetAbsoluteFilePathAsync(string name, bool formatedName)
        {
            var calculatedName = await ConvertToFileNameAsync(name).ConfigureAwait(false);

            return GetAbsoluteFilePathInternal(calculatedName);
        }

        /// <summary>
        /// Opens read-write and lets open errors propagate; the action is skipped for an invalid
        /// file, and the file is disposed either way.
        /// </summary>
        protected async Task InvokeOnExistingFileAsync(string filePath, Func<IFileStorage, Task> action)
        {
            safeStateCancellation.Token.ThrowIfCancellationRequested();
            using (var file = await OnOpenFileAsync(filePath, false, true).ConfigureAwait(false))
            {
                if (await OnValidateFileAsync(file).ConfigureAwait(false))
                {
                    await action.Invoke(file).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Returns default when validation fails; with throwFileExceptions false an open failure
        /// gives a null file, which also fails validation and gives default.
        /// </summary>
        protected async Task<TRes> InvokeOnExistingFileAsync<TRes>(string filePath, Func<IFileStorage, Task<TRes>> action, bool readOnly = false, bool throwFileExceptions = true)
        {
            safeStateCancellation.Token.ThrowIfCancellationRequested();
            using (var file = await OnOpenFileAsync(filePath, readOnly, throwFileExceptions).ConfigureAwait(false))
            {
                if (await OnValidateFileAsync(file).ConfigureAwait(false))
                {
                    return await action.Invoke(file).ConfigureAwait(false);
                }

                return default;
            }
        }

        protected Task InvokeWithPowerDownCancellation(Func<CancellationToken, Task> func, CancellationToken cancellationToken = default)
        {
            // Adapts a plain Task function to the generic overload by returning null.
            return InvokeWithPowerDownCancellation<object>(async ct =>
            {
                await func(ct);
                return null;

            }, cancellationToken);
        }

        protected async Task<TRes> InvokeWithPowerDownCancellation<TRes>(Func<CancellationToken, Task<TRes>> func, CancellationToken cancellationToken = default)
        {
            // With no caller token only the power-down token is passed; otherwise a linked token
            // cancels on either one.
            if (cancellationToken == default)
            {
                return await func(this.safeStateCancellation.Token);
            }

            // The linked source is disposed only after func finishes, because the token it hands
            // out stays valid until then.
            using (var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(this.safeStateCancellation.Token, cancellationToken))
            {
                return await func(linkedCts.Token);
            }
        }

        protected virtual Task<RemBackupStorageSuccess> OnBackupAsync(ExecutingUserInfo userInfo, string sourceFileName, string targetFileName, string targetDirectory, bool overwriteTarget, bool removeSource)
        {
            throw new NotImplementedException();
        }

        protected virtual Task<RemChangeDirectorySuccess> OnChangeDirectoryPathAsync(ExecutingUserInfo userInfo, string previousDirectory, string newDirectory)
        {
            // Any result other than Succeeded is returned with the directory unchanged and no
            // event.
            var result = FilePathFactory.CheckPath(newDirectory, null);
            if (result != RemChangeDirectorySuccess.Succeeded)
            {
                return Task.FromResult(result);
            }

            // The lock makes readers of DirectoryFullName see either the old path or the new one.
            lock (directoryLock)
            {
                directory = newDirectory;
            }
            // ToUrl gives null for an empty or unparsable path, so the event can carry null URLs.
            OnStorageChanged(RemChangeStorageAction.UrlChanged, userInfo,
                new RemContextInfo() { Url = newDirectory.ToUrl() },
                new RemContextInfo() { Url = previousDirectory.ToUrl() });

            return Task.FromResult(result);
        }

        protected virtual Task<RemDeleteStorageSuccess> OnDeleteAsync(ExecutingUserInfo userInfo, string contextName, string filePath)
        {
            // The method is not async, so a cancelled token throws straight to the caller instead
            // of faulting the returned task.
            safeStateCancellation.Token.ThrowIfCancellationRequested();
            return Task.Run(async () =>
            {
                if (!File.Exists(filePath))
                {
                    return RemDeleteStorageSuccess.StorageNotFound;
                }

                // Up to three attempts, after waits of 0, 10 and 35 ms (45 ms at most), because
                // the file may still be held open briefly.
                var waitFor = new[] { 0, 10, 35 };
                foreach (var wait in waitFor)
                {
                    try
                    {
                        await Task.Delay(wait).ConfigureAwait(false);

                        File.Delete(filePath);

                        DebugTrace.WriteLine(DebugTraceLevel.Operational, RuntimeTraceGroupNames.FileManager, $"Context deleted : '{contextName}' (Storage handler: {Name})");

                        OnStorageChanged(RemChangeStorageAction.ContextRemoved, userInfo, new RemContextInfo() { Name = contextName, Url = filePath.ToUrl() }, null);
                        return RemDeleteStorageSuccess.Succeeded;
                    }
                    catch
                    {

                    }
                }

                // Reached only when all three attempts threw.
                return RemDeleteStorageSuccess.Failed;
            });
        }

        protected virtual Task<string[]> OnGetFileNamesAsync(string directoryFullName)
        {
            safeStateCancellation.Token.ThrowIfCancellationRequested();
            return Task.Run(async () =>
            {
                // Gives, for example, "*.db".
                var searchPattern = "*." + FileExtensionWithoutDot;
                if (!Directory.Exists(directoryFullName))
                {
                    // A missing directory gives an empty list, not an exception.
                    return new string[] { };
                }
                var list = Directory.GetFiles(directoryFullName, searchPattern);
                // Files are opened read-only and in parallel with open exceptions suppressed;
                // unreadable or invalid files give null names, which are dropped. The result lists
                // stored context names, not file names.
                var names = await Task.WhenAll(list.Select(fileName => InvokeOnExistingFileAsync(Path.Combine(directoryFullName, fileName), file => Task.FromResult(file.Name), true, false))).ConfigureAwait(false);
                return names.Where(x => x != null).ToArray();
            });
        }

        public async Task<T> OpenFileAsync(string contextName)
        {
            // A null or empty name gives default, which is null for a reference-type T.
            if (string.IsNullOrEmpty(contextName))
            {
                return default;
            }

            safeStateCancellation.Token.ThrowIfCancellationRequested();
            var absolutDirectory = FilePathFactory.GetAbsoluteDirectoryPath(Name, DirectoryFullName);
            var unformattedName = await FilePathFactory.FormatFileNameAsync(contextName, null).ConfigureAwait(false);
            // The name is first formatted by the path factory and then resolved for collisions, so
            // it names the same file that the delete and rename operations would use.
            unformattedName = await ConvertToFileNameAsync(unformattedName).ConfigureAwait(false);

            if (!Directory.Exists(absolutDirectory))
            {
                return default;
            }

            // The extension is appended the same way the other operations append it.
            var filePath = GetAbsoluteFilePathInternal(unformattedName);
            if (!File.Exists(filePath))
            {
                return default;
            }

            // Opened read-write with exceptions thrown; the caller must dispose the returned file.
            return await OnOpenFileAsync(filePath, false).ConfigureAwait(false);
        }

        protected virtual async Task<T> OnOpenFileAsync(string filePath, bool readOnly, bool throwExceptions = true)
        {
            safeStateCancellation.Token.ThrowIfCancellationRequested();
            return await Task.Run(() =>
            {
                try
                {
                    var file = new T();
                    ((IFileStorage)file).OpenAsync(this.PowerFailureServer, filePath, readOnly).GetAwaiter().GetResult();
                    return file;
                }
                catch
                {
                    // When throwExceptions is false, any failure gives default, which callers see
                    // as an invalid file.
                    if (throwExceptions)
                    {
                        throw;
                    }
                }

                return default;
            }).ConfigureAwait(false);
        }

        protected virtual async Task<RemRenameStorageSuccess> OnRenameAsync(ExecutingUserInfo userInfo, (string path, string fileName) previousFile, (string path, string fileName) newFile)
        {
            safeStateCancellation.Token.ThrowIfCancellationRequested();
            // The checks run in order, source and then target, so a missing source is reported
            // even if the target exists.
            if (!File.Exists(previousFile.path))
            {
                return RemRenameStorageSuccess.SourceFileNotFound;
            }

            if (File.Exists(newFile.path))
            {
                return RemRenameStorageSuccess.TargetStorageExists;
            }

            try
            {
                File.Move(previousFile.path, newFile.path);

                // Writes the new context name into the file so that later lookups by stored name
                // find it; if this throws after the move, the result is Failed but the file keeps
                // its new path.
                await InvokeOnExistingFileAsync(newFile.path, file => file.ChangeMetaDataAsync("Name", newFile.fileName)).ConfigureAwait(false);

                OnStorageChanged(RemChangeStorageAction.ContextChanged, userInfo, newFile.ToContextInfo(), previousFile.ToContextInfo());
            }
            catch
            {
                return RemRenameStorageSuccess.Failed;
            }

            return RemRenameStorageSuccess.Succeeded;
        }

        protected virtual Task<RemRestoreStorageSuccess> OnRestoreAsync(ExecutingUserInfo userInfo, string sourceFileName, string targetFileName, string sourceDirectory, bool removeSource)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A null file from a failed open counts as invalid.
        /// </summary>
        protected virtual Task<bool> OnValidateFileAsync(T file)
        {
            return Task.FromResult(file != null && file.IsValid());
        }

        /// <summary>
        /// Same value as Name; it is sent as StorageHandlerName in events.
        /// </summary>
        public string ModuleName => GetName();

        public virtual Task OnStoreCachedDataAsync(StoreCachedDataCause cause)
        {
            return Task.CompletedTask;
        }

        public virtual Task OnQuickPowerDownAsync()
        {
            // The source is never reset and OnLeaveSafeStateAsync leaves it alone, so after this
            // every guarded operation throws OperationCanceledException for as long as the handler
            // exists.
            safeStateCancellation.Cancel();
            return Task.CompletedTask;
        }

        public virtual Task OnLeaveSafeStateAsync()
        {
            return Task.CompletedTask;
        }

        public virtual Task OnShutdownRequest(ShutDownRequestCause cause)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Shared by every operation of this handler; cancelled only in OnQuickPowerDownAsync.
        /// </summary>
        private readonly CancellationTokenSource safeStateCancellation = new CancellationTokenSource();
        private readonly object directoryLock = new object();

        public event EventHandler<RemStorageChangedEventArgs> StorageChanged;

        protected virtual void OnStorageChanged(RemChangeStorageAction action, ExecutingUserInfo userInfo, RemContextInfo current, RemContextInfo previous)
        {
            // userInfo is read directly, so it must not be null.
            StorageChanged?.Invoke(this, new RemStorageChangedEventArgs()
            {
                Action = action,
                MachineName = userInfo.MachineName,
                UserName = userInfo.UserName,
                Current = current,
                Previous = previous,
                ServerName = ServerName,
                StorageHandlerName = this.ModuleName
            });
        }

        /// <summary>
        /// May return the extension with or without a leading dot, and null or empty means file
        /// names get no extension.
        /// </summary>
        abstract protected string GetFileExtension();

        abstract protected string GetName();

        /// <summary>
        /// Supplies the absolute directory, name formatting and path checks used throughout.
        /// </summary>
        abstract protected IFilePathFactory GetIFilePathFactory();
    }
}
