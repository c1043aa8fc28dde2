/*
 * Provides the shared startup, directory switching and file open/create logic for file-based
 * storage handlers driven by a static configuration. InitializeAsync must run first. It resolves
 * the handler manager and path factory from the object service and sets up power-fail handling. It
 * then stores the configuration and switches to the absolute directory built from it, and only
 * after that calls the OnInitializeAsync hook. Afterwards, GetFileAsync opens an existing file and
 * returns default when the file is missing. CreateFileAsync formats the name, clears or rejects an
 * existing file, ensures the directory exists and delegates to the overridable OnCreateFileAsync.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.ProjectFileModel;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Internals.Extensions;
using RaldeRen.Runtime.PowerFail;
using RaldeRen.Runtime.Shared;
using RaldeRen.Runtime.SqlFileStorage;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.RemoteService;
using static RaldeRen.Runtime.Internals.RuntimeServerAsync<RaldeRen.ProjectFileModel.ProjectSystem, RaldeRen.Runtime.StorageServer.StorageManagerTraceGroups>;

namespace RaldeRen.Runtime.StorageHandler
{
    public abstract class StaticFileStorageHandler<T> : FileStorageHandler<T>,
        IStorageHandler,
        IHistoricalStorageHandler
        where T : IFileStorage, IDisposable, new()
    {
        /// <summary>
        /// Assigned only in InitializeAsync and handed out by GetIFilePathFactory, so it is null
        /// until initialization has run.
        /// </summary>
        private IFilePathFactory filePathFactory;

        /// <summary>
        /// GetName, GetFileExtension, GetConfiguration and GetOriginalFileNameAsync all dereference
        /// this, so each needs InitializeAsync to have set it first.
        /// </summary>
        protected StaticFileStorageHandlerConfiguration ArchiveConfiguration { get; private set; }

        protected IStorageHandlerManager ArchiveManager { get; private set; }

        protected StaticFileStorageHandler(RemRaldeRenServers server)
            : base(server) { }

        protected override string GetName() { return this.ArchiveConfiguration.GetName(); }

        protected override IFilePathFactory GetIFilePathFactory() { return filePathFactory; }

        public RemStorageHandlerConfiguration GetConfiguration()
        {
            // Directory is the configured value, not the absolute path resolved during
            // initialization, and each attached parameter is converted with a null argument.
            return new RemStorageHandlerConfiguration
                {
                    AttachedParameters = this.ArchiveConfiguration.AttachedParameters.Select(p => p.ToRemParameter(null)).ToArray(),
                    Directory = this.ArchiveConfiguration.Directory,
                    StorageName = this.Name
                };
        }

        /// <summary>
        /// Returns false when the directory switch does not succeed or path resolution throws
        /// ArgumentException. Guard exceptions propagate to the caller, and OnInitializeAsync runs
        /// only on the success path.
        /// </summary>
        public async Task<bool> InitializeAsync(IObjectService objectService, IStorageHandlerConfiguration archiveConfiguration)
        {
            this.ArchiveManager = objectService.GetObject<IStorageHandlerManager>();
            this.filePathFactory = objectService.GetObject<IFilePathFactory>();

            // Power-fail setup happens before any guard runs, so it takes place even if a later
            // guard throws.
            await this.InitialisePowerFailAsync(objectService.GetObject<IPowerFailureServer>()).ConfigureAwait(false);

            Guard.ThrowIfReferenceNull("this.StorageHandlerManager", this.ArchiveManager);
            Guard.ThrowIfReferenceNull("this.FilePathInformation", this.FilePathFactory);

            // The "as" cast yields null for any other configuration type, and the guard below then
            // throws.
            ArchiveConfiguration = archiveConfiguration as StaticFileStorageHandlerConfiguration;

            Guard.ThrowIfReferenceNull("this.ArchiveConfiguration", this.ArchiveConfiguration);

            var archiveConfig = this.ArchiveConfiguration;
            if (archiveConfig != null)
            {
                try
                {
                    // An ArgumentException raised here or during the directory change is traced
                    // together with the name and configured directory, and reported as false.
                    var fullPath = this.filePathFactory.GetAbsoluteDirectoryPath(this.Name, archiveConfig.Directory);

                    // A null previous directory is passed at startup, whereas SetUrlAsync passes
                    // the current DirectoryFullName.
                    if (await this.OnChangeDirectoryPathAsync(ServerSideConstants.UserInfo, null, fullPath).ConfigureAwait(false) !=
                        RemChangeDirectorySuccess.Succeeded)
                    {
                        return false;
                    }
                }
                catch (ArgumentException exc)
                {
                    TraceSource.TraceError(Runtime.StorageServer.StorageManagerTraceGroups.Initialize,
                        $"{exc.Message} Name: {this.Name}, directory: {archiveConfig.Directory}");
                    return false;
                }
            }

            await this.OnInitializeAsync(objectService).ConfigureAwait(false);

            return true;
        }

        protected override string GetFileExtension() { return this.ArchiveConfiguration.Extension; }

        public Task StartAsync() { return this.OnStartAsync(); }

        public Task StopAsync() { return this.OnStopAsync(); }

        public async Task<RemChangeDirectorySuccess> SetUrlAsync(ExecutingUserInfo userInfo, Uri newUrl)
        {
            // Only file URIs are accepted; an http URL, for example, returns InvalidDrive without
            // touching the directory. LocalPath turns the URI into a plain file-system path.
            if (newUrl.Scheme != Uri.UriSchemeFile) return RemChangeDirectorySuccess.InvalidDrive;

            return await this.OnChangeDirectoryPathAsync(userInfo, this.DirectoryFullName, newUrl.LocalPath).ConfigureAwait(false);
        }

        public void Shutdown() { this.OnShutdown(); }

        /// <summary>
        /// Yields default(T) when the file does not exist, so callers must handle null, as
        /// GetContextTimeSpanAsync does.
        /// </summary>
        protected async Task<T> GetFileAsync(string fileName, bool readOnly)
        {
            var originalFilePath = await this.GetAbsoluteFilePathAsync(fileName, false).ConfigureAwait(false);

            if (!File.Exists(originalFilePath))
                return default;

            return await this.OnOpenFileAsync(originalFilePath, readOnly, true).ConfigureAwait(false);
        }

        protected Task<T> CreateFileAsync(string fileName, bool overwriteExisting)
        {
            // The whole creation sequence runs on the thread pool, including the synchronous
            // File.Exists and File.Delete calls.
            return Task.Run(async () =>
            {
                var originalName = await this.GetOriginalFileNameAsync(fileName).ConfigureAwait(false);
                var originalFilePath = await this.GetAbsoluteFilePathAsync(originalName, true).ConfigureAwait(false);

                if (File.Exists(originalFilePath))
                {
                    // With overwrite the old file is deleted; otherwise the IOException surfaces
                    // through the returned task.
                    if (overwriteExisting)
                    {
                        File.Delete(originalFilePath);
                    }
                    else
                    {
                        throw new IOException("File " + originalFilePath + " already Exists!");
                    }
                }

                Guard.ThrowIfStringIsNullOrWhitspace("filePath", originalFilePath);

                //Alle Pfade müssen vor dem anlegen unserer Datenbank existieren. Wenn ein Unterpfad nicht angelegt ist legt SQL die Datei nicht an!
                originalFilePath.EnsureDirectoryExists();

                return await this.OnCreateFileAsync(originalFilePath, originalName).ConfigureAwait(false);
            });
        }

        /// <summary>
        /// The default creation constructs T, passes the power-failure server, path and original
        /// name, and returns the file to the caller, who then owns its disposal.
        /// </summary>
        protected virtual async Task<T> OnCreateFileAsync(string filePath, string originalName)
        {
            var file = new T();

            await file.CreateAsync(
                this.PowerFailureServer,
                filePath,
                originalName,
                null).ConfigureAwait(false);

            return file;
        }

        protected virtual Task OnInitializeAsync(IObjectService objectService) { return Task.CompletedTask; }

        protected virtual Task OnStartAsync() { return Task.CompletedTask; }
        protected virtual Task OnStopAsync() { return Task.CompletedTask; }

        protected virtual void OnShutdown() { }

        /// <summary>
        /// A null or empty name falls back to DefaultFilename before it is formatted with the
        /// configuration parameters.
        /// </summary>
        protected virtual Task<string> GetOriginalFileNameAsync(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                fileName = this.ArchiveConfiguration.DefaultFilename;
            }

            return this.FilePathFactory.FormatFileNameAsync(fileName, this.ArchiveConfiguration.GetParameters());
        }

        /// <summary>
        /// For a missing file the result echoes contextName with DateTimeOffset.MinValue; a using
        /// statement over a null reference is allowed in C#.
        /// </summary>
        public async Task<RemStorageInfo> GetContextTimeSpanAsync(string contextName)
        {
            using (var file = await this.GetFileAsync(contextName, true).ConfigureAwait(false))
            {
                return new RemStorageInfo
                {
                    ContextName = file?.Name ?? contextName,
                    TimestampFrom = file?.Timestamp ?? DateTimeOffset.MinValue
                };
            }
        }
    }
}
