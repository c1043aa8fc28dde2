using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.RecipeServer;
using RaldeRen.Runtime.UserManagerServer;
using RaldeRen.RuntimeManagement;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.Runtime.TrendServer;

namespace RaldeRen.Runtime
{
    /// <summary>
    /// Wrapper class calling legacy runtime dlls.
    /// </summary>
    public sealed partial class ServerAdapter : IServerAdapter, IProjectAdapter,
                                                    IStorageHandlerManagerAdapter, IVariablesAdapter,
                                                    ILanguageAdapter, IAlarmAdapter,
                                                    ITrendAdapter, IRecipeAdapter, IUserManagementAdapter, ILoggingAdapter,
                                                    IAdapterProjectDataBase,
                                                    RaldeRen.RuntimeManagement.IRuntimeControlExecution, ILocalServerAdapter,
                                                    IDisposable, IServerAdapterDebugTrace,
                                                    RaldeRen.RuntimeManagement.Diagnostics.IServerProjectDiagnostics,
                                                    RaldeRen.RuntimeManagement.Diagnostics.IVariablesDiagnostics,
                                                    RaldeRen.RuntimeManagement.Diagnostics.IDataAccessDiagnostics,
                                                    RaldeRen.RuntimeManagement.Diagnostics.IAlarmDiagnostics,
                                                    RaldeRen.RuntimeManagement.Diagnostics.IDeviceDriverDiagnostics,
                                                    RaldeRen.RuntimeManagement.Diagnostics.IServerProjectDiagnosticsAsync,
                                                    RaldeRen.RuntimeManagement.Diagnostics.IVariablesDiagnosticsAsync,
                                                    RaldeRen.RuntimeManagement.Diagnostics.IDataAccessDiagnosticsAsync,
                                                    RaldeRen.RuntimeManagement.Diagnostics.IAlarmDiagnosticsAsync,
                                                    RaldeRen.RuntimeManagement.Diagnostics.IDeviceDriverDiagnosticsAsync
    {
        #region IRecipeAdapter implementation

        /// <summary>Unregister the callbackhandler to recipebuffer changed</summary>
        /// <param name="clientInfo">The Remote Client information.</param>
        /// <returns>Whether the information is successfully unregistered or not.</returns>
        public async Task<bool> UnregisterRecipeBufferCallbackHandler(RemClientInformation clientInfo)
        {
            // Always reports true once the call returns, whatever CallRuntimeActionAsync did.
            await CallRuntimeActionAsync<IRecipeServer>(recipeServer, server => server.UnregisterBufferChangedHandlerAsync(clientInfo.ClientId)).ConfigureAwait(false);
            return true;
        }
        #endregion

        #region IRecipeAdapterAsync Methods

        /// <summary>Register the recipe notes changed callback handler</summary>
        /// <param name="clientInfo">Client information for the Remote Client</param>
        /// <param name="recipeNotesChangedAction">Callback handler method</param>
        /// <returns>Success</returns>
        public async Task<bool> RegisterRecipeNotesChangedHandler(RemClientInformation clientInfo, Action<RemRecipeNotesChange[]> recipeNotesChangedAction)
        {
            // The client callback is wrapped in SafeInvokeAction, which receives the callback and
            // the name "RecipeNotesChanged" with each change set; the registration is keyed by the
            // client id.
            await CallRuntimeActionAsync<IRecipeNotes>(recipeNotes, server => server.RegisterRecipeNotesChangedHandler(clientInfo.ClientId, recipeNotesChanges => SafeInvokeAction(recipeNotesChanges, recipeNotesChangedAction, "RecipeNotesChanged"))).ConfigureAwait(false);
            // Always reports true once the call returns; the result does not depend on the
            // runtime.
            return true;
        }

        /// <summary>Unregister the recipe notes changed callback handler</summary>
        /// <param name="clientInfo">Client information for the Remote Client</param>
        /// <returns>Success</returns>
        public async Task<bool> UnregisterRecipeNotesChangedHandler(RemClientInformation clientInfo)
        {
            // Unregistration is keyed by the client id used when the handler was registered.
            await CallRuntimeActionAsync<IRecipeNotes>(recipeNotes, server => server.UnregisterRecipeNotesChangedHandler(clientInfo.ClientId)).ConfigureAwait(false);
            return true;
        }

        #endregion

        #region IStorageHandlerManagerServerAdapter Implementation

        /// <summary>
        ///     Retrieve (default) storage handler names.
        /// </summary>
        /// <param name="clientInfo">The Remote Client information.</param>
        /// <param name="serverName">The server name.</param>
        /// <returns>String array with storage handler names</returns>
		public Task<String[]> GetStorageHandlerNamesAsync(RemClientInformation clientInfo, string serverName)
		{
			return CallRuntimeFunction<IStorageHandlerManager, String[]>(storageHandlerManager, runtime => runtime.GetStorageHandlerNames(serverName), nameof(GetStorageHandlerNamesAsync));
		}
		#endregion IStorageHandlerManagerServerAdapter implementation

		#region IFileManagerServerAdapter Implementation

		/// <summary>
		///     Retrieve current storage url.
		/// </summary>
		/// <param name="clientInfo">The Remote Client information.</param>
		/// <param name="serverName">The server name.</param>
		/// <param name="fileManagerName">The storage manager name.</param>
		/// <returns>The current storage url.</returns>
		public Task<String> GetCurrentDirectoryAsync(RemClientInformation clientInfo, string serverName, string fileManagerName)
		{
			// The runtime returns a Url; only its LocalPath goes to the client, and a null Url
			// gives null.
			return CallRuntimeFunctionAsync<IStorageServer, String>(storageServer, async runtime => (await runtime.GetCurrentUrlAsync(clientInfo.MachineName, serverName, fileManagerName).ConfigureAwait(false))?.LocalPath);
		}
        
        /// <summary>
        ///     Changes the current storage url.
        /// </summary>
        /// <param name="clientInfo">The Remote Client information omt</param>
        /// <param name="serverName">The server name.</param>
        /// <param name="fileManagerName">The storage manager name.</param>
        /// <param name="newDirectory">The new storage url.</param>
        /// <returns>Url was changed or not.</returns>
        public Task<RemChangeDirectorySuccess> ChangeCurrentDirectoryAsync(RemClientInformation clientInfo, string serverName, string fileManagerName, string newDirectory)
        {
            return CallRuntimeFunctionAsync<IStorageServer, RemChangeDirectorySuccess>(storageServer, async runtime =>
            {
                var (parseResult, newDirectoryUrl) = await TryGetUrlFromDirectoryString(serverName, fileManagerName, newDirectory).ConfigureAwait(false);
                // For the current directory a null Url is rejected as well, so an empty string
                // gives InvalidDirectoryName here.
                if (!parseResult || newDirectoryUrl == null)
                {
                    return RemChangeDirectorySuccess.InvalidDirectory;
                }
                // Changes are made on behalf of the executing user derived from the client, while
                // queries only pass the machine name.
                return await runtime.ChangeCurrentUrlAsync(clientInfo.ToExecutingUserInfo(userManager), serverName, fileManagerName, newDirectoryUrl).ConfigureAwait(false);
            });
        }
        #endregion IFileManagerServerAdapter implementation

        #region IStorageServer Implementation

        /// <summary>Determines whether storage exists for the given exact file name</summary>
        /// <param name="clientInfo">The Remote Client information.</param>
        /// <param name="serverName">The server name</param>
        /// <param name="fileManagerName">The storage handler name</param>
        /// <param name="fileName">The exact file name</param>
        /// <returns>Whether file exists or not</returns>
        public Task<Boolean> StorageExistsAsync(RemClientInformation clientInfo, string serverName, string fileManagerName, string fileName)
        {
            return CallRuntimeFunctionAsync<IStorageServer, bool>(storageServer, runtime => runtime.StorageContextExistsAsync(clientInfo.MachineName, serverName, fileManagerName, fileName));
        }

        /// <summary>Delete storage for given file name</summary>
        /// <param name="clientInfo">The Remote Client information.</param>
        /// <param name="serverName">The server name</param>
        /// <param name="fileManagerName">The storage handler name</param>
        /// <param name="fileName">The exact storage name</param>
        /// <returns>State of delete</returns>
        public Task<RemDeleteStorageSuccess> DeleteStorageAsync(RemClientInformation clientInfo, string serverName, string fileManagerName, string fileName)
        {
            return CallRuntimeFunctionAsync<IStorageServer, RemDeleteStorageSuccess>(storageServer, runtime => runtime.DeleteAsync(clientInfo.ToExecutingUserInfo(userManager), serverName, fileManagerName, fileName));
        }

        /// <summary>Rename storage for given file name</summary>
        /// <param name="clientInfo">The Remote Client information.</param>
        /// <param name="serverName">The server name</param>
        /// <param name="fileManagerName">The storage handler name</param>
        /// <param name="fileName">The exact storage name</param>
        /// <param name="newFileName">The new storage name</param>
        /// <returns>State of rename</returns>
        public Task<RemRenameStorageSuccess> RenameStorageAsync(RemClientInformation clientInfo, string serverName, string fileManagerName, string fileName, string newFileName)
        {
            return CallRuntimeFunctionAsync<IStorageServer, RemRenameStorageSuccess>(storageServer, runtime => runtime.RenameAsync(clientInfo.ToExecutingUserInfo(userManager), serverName, fileManagerName, fileName, newFileName));
        }

        /// <summary>Backup storage</summary>
        /// <param name="clientInfo">The Remote Client information.</param>
        /// <param name="serverName">The server name</param>
        /// <param name="fileManagerName">The storage handler name</param>
        /// <param name="fileName">The exact storage name or <c>null</c> to backup all storages of the given handler.</param>
        /// <param name="newFileName">The new storage name or <c>null</c> to use current storage name.</param>
        /// <param name="targetDirectory">The target directory (relative or absolut path) on backup or <c>null</c> to use handler's backup directory.</param>
        /// <param name="overwriteTarget">Overwrite target storages in backup or raise error if exists?</param>
        /// <param name="removeSource">Removed storages after successful backup?</param>
        /// <returns>State of backup storage</returns>
        public Task<RemBackupStorageSuccess> BackupStorageAsync(RemClientInformation clientInfo, string serverName, string fileManagerName, string fileName, string newFileName, string targetDirectory, bool overwriteTarget, bool removeSource)
        {
            // A null file name backs up every storage of the handler. A null new name keeps each
            // storage's name. A null target directory uses the handler's backup directory.
            return CallRuntimeFunctionAsync<IStorageServer, RemBackupStorageSuccess>(storageServer, runtime => runtime.BackupAsync(clientInfo.ToExecutingUserInfo(userManager), serverName, fileManagerName, fileName, newFileName, targetDirectory, overwriteTarget, removeSource));
        }

        /// <summary>Restore storage from backup</summary>
        /// <param name="clientInfo">The Remote Client information.</param>
        /// <param name="serverName">The server name</param>
        /// <param name="fileManagerName">The storage handler name</param>
        /// <param name="fileName">The exact storage name or <c>null</c> to restore all storages for the given handler</param>
        /// <param name="newFileName">The new storage name or <c>null</c> to use current storage name.</param>
        /// <param name="sourceDirectory">The source directory to get the backups from (relative or absolut path) or <c>null</c> to use handler's backup directory.</param>
        /// <param name="removeSource">Remove restored backup storages?</param>
        /// <returns>State of restore storage</returns>
        public Task<RemRestoreStorageSuccess> RestoreStorageAsync(RemClientInformation clientInfo, string serverName, string fileManagerName, string fileName, string newFileName, string sourceDirectory, bool removeSource)
        {
            // Null arguments fall back the same way as for backup: all storages, the current
            // names, and the handler's backup directory.
            return CallRuntimeFunctionAsync<IStorageServer, RemRestoreStorageSuccess>(storageServer, runtime => runtime.RestoreAsync(clientInfo.ToExecutingUserInfo(userManager), serverName, fileManagerName, fileName, newFileName, sourceDirectory, removeSource));
        }

        /// <summary>Gets the storage info for a storage</summary>
        /// <param name="clientInfo">The Remote Client information.</param>
        /// <param name="serverName">The server name</param>
        /// <param name="fileManagerName">The storage handler name</param>
        /// <param name="fileName">The exact storage name</param>
        /// <returns>Storage infos</returns>
        public Task<RemStorageInfo> GetStorageInfoAsync(RemClientInformation clientInfo, string serverName, string fileManagerName, string fileName)
        {
            return CallRuntimeFunctionAsync<IStorageServer, RemStorageInfo>(storageServer, runtime => runtime.GetStorageInfoAsync(clientInfo.MachineName, serverName, fileManagerName, fileName));
        }
        #endregion

        #region IHistoricalStorageServerAdapter Implementation
        /// <summary>
        /// Gets the current directory for storage historic.
        /// </summary>
        /// <param name="clientInfo">The Remote Client information.</param>
        /// <param name="serverName">The name of the storage server.</param>
        /// <param name="fileManagerName">The name of the storage server.</param>
        /// <returns>The current directory</returns>
		public Task<String> GetHistoricalDirectoryAsync(RemClientInformation clientInfo, string serverName, string fileManagerName)
		{
			// Same reduction as for the current directory: LocalPath of the historical Url, or
			// null.
			return CallRuntimeFunctionAsync<IStorageServer, String>(storageServer, async runtime => (await runtime.GetHistoricalUrlAsync(clientInfo.MachineName, serverName, fileManagerName).ConfigureAwait(false))?.LocalPath);
		}
        
        /// <summary>
        /// Changes the current directory for historical storages.
        /// </summary>
        /// <param name="clientInfo">The Remote Client information.</param>
        /// <param name="serverName">The name of the storage server.</param>
        /// <param name="fileManagerName">The name of the storage server.</param>
        /// <param name="newDirectory">The new directory</param>
        /// <returns>Whether directory has been successfully changed or not</returns>
        public Task<RemChangeDirectorySuccess> ChangeHistoricalDirectoryAsync(RemClientInformation clientInfo, string serverName, string fileManagerName, string newDirectory)
        {
            return CallRuntimeFunctionAsync<IStorageServer, RemChangeDirectorySuccess>(storageServer, async runtime =>
            {
                var (parseResult, newDirectoryUrl) = await TryGetUrlFromDirectoryString(serverName, fileManagerName, newDirectory).ConfigureAwait(false);
                // Unlike the current directory, only a failed parse is rejected; an empty string
                // passes a null Url through to the runtime.
                if (!parseResult)
                {
                    return RemChangeDirectorySuccess.InvalidDirectory;
                }
                return await runtime.ChangeHistoricalUrlAsync(clientInfo.ToExecutingUserInfo(userManager), serverName, fileManagerName, newDirectoryUrl).ConfigureAwait(false);
            });
        }

        // Turns client input into an absolute Uri. An empty or null string parses as success with
        // a null Url; an absolute Uri is taken as is; anything else is resolved against the named
        // storage handler's directory.
        private async Task<(bool parseResult, Uri url)> TryGetUrlFromDirectoryString(string serverName, string fileManagerName, string newDirectory)
        {
            if (string.IsNullOrEmpty(newDirectory))
            {
                // Success with a null Url: the callers decide what an empty directory means.
                return (parseResult: true, url: null);
            }
            if (!Uri.TryCreate(newDirectory, UriKind.Absolute, out Uri newDirectoryUrl))
            {
                // No valid uri try to make an absolute uri from the given directory.
                var storageHandler = await storageHandlerManager.GetStorageHandler<IStorageHandler>(serverName, fileManagerName).ConfigureAwait(false);
                // Resolving a relative path needs both the storage handler and the path factory;
                // without either the input counts as unparsable.
                if (storageHandler == null || filePathFactory == null)
                {
                    return (parseResult: false, url: null);
                }
                var newDir = filePathFactory.GetAbsoluteDirectoryPath(storageHandler.Name, newDirectory);
                // The resolved path must itself form an absolute Uri, otherwise the input is
                // rejected.
                if (!Uri.TryCreate(newDir, UriKind.Absolute, out newDirectoryUrl))
                {
                    return (parseResult: false, url: null);
                }
            }
            return (parseResult: true, url: newDirectoryUrl);
        }
        #endregion

        #region IHistoricalNotesStorageServerAdapter Async Implementation
        /// <summary>
        /// Returns the name of the current storage used by the server.
        /// </summary>
        /// <param name="clientInfo">The Remote Client information.</param>
        /// <param name="serverName">The name of the storage server.</param>
        /// <param name="fileManagerName">The name of the storage server.</param>
        /// <returns>The name of the current storage</returns>
		public Task<String> GetCurrentStorageNameAsync(RemClientInformation clientInfo, string serverName, string fileManagerName)
		{
			return CallRuntimeFunctionAsync<IStorageServer, String>(storageServer, runtime => runtime.GetCurrentContextNameAsync(serverName, fileManagerName));
		}
        
        /// <summary>
        /// Starts a new storage.
        /// </summary>
        /// <param name="clientInfo">The Remote Client information.</param>
        /// <param name="serverName">The name of the storage server.</param>
        /// <param name="fileManagerName">The name of the storage server.</param>
        /// <param name="fileName">Optional new file name</param>
        /// <param name="historicalFileName">Optional historical file name</param>
        /// <returns>Information whether a new storage has been started successfully
        /// If false Messages are logged</returns>
        public Task<RemStartNewStorageSuccess> StartNewStorageAsync(RemClientInformation clientInfo, string serverName, string fileManagerName, string fileName, string historicalFileName)
        {
            return CallRuntimeFunctionAsync<IStorageServer, RemStartNewStorageSuccess>(storageServer, runtime => runtime.StartNewContextAsync(clientInfo.ToExecutingUserInfo(userManager), serverName, fileManagerName, fileName, historicalFileName));
        }

        /// <summary>
        /// Returns the names of the storages used by the server.
        /// </summary>
        /// <param name="clientInfo">The Remote Client information.</param>
        /// <param name="serverName">The name of the storage server.</param>
        /// <param name="fileManagerName">The name of the storage server.</param>
        /// <returns>List of storages</returns>
        public Task<String[]> GetStorageNamesAsync(RemClientInformation clientInfo, string serverName, string fileManagerName)
        {
            return CallRuntimeFunctionAsync<IStorageServer, string[]>(storageServer, runtime => runtime.GetStorageNamesAsync(clientInfo.MachineName, serverName, fileManagerName));
        }

        /// <summary>handle changes in the current storages list</summary>
        public event EventHandler<RemStorageChangedEventArgs> StorageChanged
        {
            // Subscribing while there is no storage server drops the handler silently, and it is
            // not attached later.
            add
            {
                if (storageServer != null)
                {
                    storageServer.StorageChanged += value;
                }
            }
            // Unsubscribing follows the same null rule, so it is a no-op without a storage server.
            remove
            {
                if (storageServer != null)
                {
                    storageServer.StorageChanged -= value;
                }
            }
        }
        #endregion

        #region  HistoricalNotesStorageHandler Calls

        // Wraps a call on the default storage handler. When the handler is not a historical notes
        // handler, the call is skipped and the default of TResult comes back.
        private Task<TResult> CallNotesStorageHandlerFunction<TItf, TResult>(TItf runtimeInterface, Func<IHistoricalNotesStorageHandler, Task<TResult>> functionCall, [CallerMemberName] String methodName = "")
            where TItf : IServerWithStorageHandler
        {
            return CallStorageHandlerFunction<TItf, IStorageHandler, TResult>(runtimeInterface, null, methodName,
                storageHandler => (storageHandler as IHistoricalNotesStorageHandler) is IHistoricalNotesStorageHandler histHandler ? functionCall(histHandler) : Task.FromResult(default(TResult)));
        }

        // Runs a call on a historical storage handler, looked up for the client's machine. An
        // empty handler name falls back to the server's default handler. Exceptions are logged,
        // and the interface error is traced. The default of TResult comes back when the interface
        // is null or the call throws.
        private async Task<TResult> CallHistoricalStorageHandlerFunction<TItf, THistStorageHandler, TResult>(TItf runtimeInterface, string storageHandlerName, RemClientInformation clientInfo,
            Func<THistStorageHandler, Task<TResult>> functionCall, [CallerMemberName] String methodName = "")
            where THistStorageHandler : class, IHistoricalStorageHandler
            where TItf : IServerWithStorageHandler
        {
            using (TraceSource.GetMethodTracker<TItf>(methodName))
            {
                if (runtimeInterface != null)
                {
                    try
                    {
                        if (String.IsNullOrEmpty(storageHandlerName))
                        {
                            storageHandlerName = runtimeInterface.GetDefaultStorageHandlerName();
                        }

                        var storageHandler = await storageHandlerManager.GetHistoricalStorageHandler<THistStorageHandler>(runtimeInterface.Name, storageHandlerName, clientInfo.MachineName).ConfigureAwait(false);
                        // This await has no ConfigureAwait(false), unlike the lookup above it.
                        return await functionCall(storageHandler);
                    }
                    catch (Exception e)
                    {
                        DebugTrace.Write(DebugTraceLevel.Errors, "RuntimeAdapter", "{0} - {1}", new object[] { methodName, e.ToString() });
                    }
                }
                // Reached only when no value was returned above, that is when the interface is
                // null or the call threw.
                await this.TraceInterfaceErrorAsync<TItf>();
                return default(TResult);
            }
        }

        // Overload that always uses the server's default storage handler.
        private Task<TResult> CallStorageHandlerFunction<TItf, TSh, TResult>(TItf runtimeInterface, string methodName, Func<TSh, Task<TResult>> functionCall)
            where TItf : IServerWithStorageHandler
            where TSh : IStorageHandler
        {
            return CallStorageHandlerFunction(runtimeInterface, null, methodName, functionCall);
        }

        // Runs a call on a storage handler of the given type. It needs both the server interface
        // and the storage handler manager. An empty name means the server's default handler. On
        // any failure it logs, traces the interface error and returns the default of TResult.
        private async Task<TResult> CallStorageHandlerFunction<TItf, TSh, TResult>(TItf runtimeInterface, string storageHandlerName, string methodName, Func<TSh, Task<TResult>> functionCall)
            where TItf : IServerWithStorageHandler
            where TSh : IStorageHandler
        {
            using (TraceSource.GetMethodTracker<TItf>(methodName))
            {
                if (runtimeInterface != null && storageHandlerManager != null)
                {
                    try
                    {
                        if (String.IsNullOrEmpty(storageHandlerName))
                        {
                            storageHandlerName = runtimeInterface.GetDefaultStorageHandlerName();
                        }

                        var storageHandler = await storageHandlerManager.GetStorageHandler<TSh>(runtimeInterface.Name, storageHandlerName).ConfigureAwait(false);
                        var result = await functionCall(storageHandler);
                        return result;
                    }
                    catch (Exception e)
                    {
                        DebugTrace.Write(DebugTraceLevel.Errors, "RuntimeAdapter", "{0} - {1}", new object[] { methodName, e.ToString() });
                    }
                }
                // Reached only on the failure paths: a null interface or manager, or an exception
                // that was logged above.
                await this.TraceInterfaceErrorAsync<TItf>();
                return default;
            }
        }
        #endregion

        #region ITrendAdapter Members
        /// <summary>
        /// Start recording the selected archive.
        /// </summary>
        /// <param name="clientInfo">The Remote Client information, that should start logging on the server.</param>
        /// <param name="strArchive">The archive which is to archive.</param>
        /// <returns> Success or failure.</returns>
        public Task<Boolean> StartArchiveAsync(RemClientInformation clientInfo, string strArchive)
        {
            // The trend recording calls build the user info with ExecutingUserInfo.Create, not
            // through the user manager as the storage calls do.
            return CallRuntimeFunctionAsync<ITrendDataRecording, bool>(trendDataRecording, runtime => runtime.StartArchiveAsync(ExecutingUserInfo.Create(clientInfo), strArchive));
        }

        /// <summary>
        /// Stops the recording of the selected archive.
        /// </summary>
        /// <param name="clientInfo">The Remote Client information.</param>
        /// <param name="strArchive">The name of the archive for which the recording should be stopped.</param>
        /// <returns>Success or failure.</returns>
        public Task<Boolean> StopArchiveAsync(RemClientInformation clientInfo, string strArchive)
        {
            return CallRuntimeFunctionAsync<ITrendDataRecording, bool>(trendDataRecording, runtime => runtime.StopArchiveAsync(ExecutingUserInfo.Create(clientInfo), strArchive));
        }

        /// <summary>
        /// Resets the selected archive.
        /// </summary>
        /// <param name="clientInfo">The Remote Client information.</param>
        /// <param name="strArchive">The archive that is to be reset.</param>
        /// <returns> Success or failure.</returns>
        public Task<Boolean> ResetArchiveAsync(RemClientInformation clientInfo, string strArchive)
        {
            return CallRuntimeFunctionAsync<ITrendDataRecording, bool>(trendDataRecording, runtime => runtime.ResetArchiveAsync(ExecutingUserInfo.Create(clientInfo), strArchive));
        }

        /// <summary>
        /// Returns the directory to which the data are written.
        /// </summary>
        /// <param name="clientInfo">The Remote Client information.</param>
        /// <param name="strArchive">The archive (history).</param>
        /// <returns>The directory for the selected archive.</returns>
        public async Task<String> GetArchivePathAsync(RemClientInformation clientInfo, string strArchive)
        {
            // The handler's Url is reduced to its LocalPath, so the client gets a file system
            // path; a null Url gives null.
            return (await CallHistoricalStorageHandlerFunction<ITrendDataRecording, IHistoricalStorageHandler, Uri>(trendDataRecording, strArchive, clientInfo, storageHandler => storageHandler.GetUrlAsync()).ConfigureAwait(false))?.LocalPath;
        }

        /// <summary>
        /// Sets the directory to which the data are written.
        /// </summary>
        /// <param name="clientInfo">The Remote Client information.</param>
        /// <param name="strArchive">The name of the selected archive (history).</param>
        /// <param name="strNewPath">The new directory for the selected archive.</param>
        /// <returns>true on success, false otherwise.</returns>
        public async Task<Boolean> SetArchivePathAsync(RemClientInformation clientInfo, string strArchive, string strNewPath)
        {
            // The new path is turned into a Uri before the handler is called; the call reports
            // true only for DirectoryChanged, so every other outcome, including the default value
            // on failure, becomes false.
            var result = await CallHistoricalStorageHandlerFunction<ITrendDataRecording, IHistoricalStorageHandler, RemChangeDirectorySuccess>(trendDataRecording, strArchive, clientInfo, storageHandler => storageHandler.SetUrlAsync(ExecutingUserInfo.Create(clientInfo), new System.Uri(strNewPath))).ConfigureAwait(false);
            return RemChangeDirectorySuccess.Succeeded == result;
        }

        /// <summary>
        /// Sets the Trendstate which is defined in the specified XML File.
        /// </summary>
        /// <param name="clientInfo">The Remote Client information.</param>
        /// <param name="strArchive">The archive name.</param>
        /// <param name="strTrends">Name of the trend</param>
        /// <param name="bOnline">Set the state of the trend to online or offline (true for online).</param>
        /// <returns>True on system, false otherwise.</returns>
        public async Task<Boolean> SetTrendStateAsync(RemClientInformation clientInfo, string strArchive, string[] strTrends, bool bOnline)
        {
            // Trend state is set per client id rather than per executing user; each requested
            // trend yields its own result.
            var results = await CallRuntimeFunctionAsync<ITrendDataRecording, RemSetTrendStateResult>(trendDataRecording, runtime => runtime.SetTrendStateAsync(clientInfo.ClientId, strArchive, strTrends, bOnline)).ConfigureAwait(false);
            // Every per-trend result must be Ok; the first result that is not Ok makes the whole
            // call report false.
            foreach (var r in results.Results)
            {
                if (RemSetTrendStateSuccess.Succeeded != r)
                {
                    return false;
                }
            }
            // An empty result list counts as success.
            return true;
        }
        
        /// <summary>
        /// Setsthe duration of the data collection in the buffer.
        /// </summary>
        /// <param name="clientInfo">The Remote Client information.</param>
        /// <param name="strArchive">The archive.</param>
        /// <param name="nScantime">The time in seconds, after which the buffer is to be emptied..</param>
        /// <param name="bSaveSettings">save setings persistently if set to true</param>
        /// <returns>true on success, false otherwise.</returns>
        public async Task<Boolean> SetArchiveScantimeAsync(RemClientInformation clientInfo, string strArchive, int nScantime, bool bSaveSettings)
        {
            // bSaveSettings decides whether the new scan time is also stored persistently.
            return await CallRuntimeFunctionAsync<ITrendServer, bool>(trendServer, runtime => runtime.SetArchiveScanTimeAsync(ExecutingUserInfo.Create(clientInfo), strArchive, nScantime, bSaveSettings)).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the name of the current archive file, including the complete path.
        /// </summary>
        /// <param name="clientInfo">The Remote Client information.</param>
        /// <param name="strArchive">The archive.</param>
        /// <returns>The path and the filename of the currently active archive file.</returns>
        public async Task<String> GetCurrentArchiveFileAsync(RemClientInformation clientInfo, string strArchive)
        {
            // Same lookup as the archive path: the handler's Url reduced to its LocalPath, or null
            // when no Url comes back.
            return (await CallHistoricalStorageHandlerFunction<ITrendDataRecording, IHistoricalStorageHandler, Uri>(trendDataRecording, strArchive, clientInfo, storageHandler => storageHandler.GetUrlAsync()).ConfigureAwait(false))?.LocalPath;
        }

        /// <summary>
        /// Determines all names of the currently known archives.
        /// </summary>
        /// <param name="clientInfo">The Remote Client information.</param>
        /// <returns>Archive definitions</returns>
        public async Task<String[]> GetArchivesAsync(RemClientInformation clientInfo)
        {
            return await CallRuntimeFunctionAsync<ITrendServer, string[]>(trendServer, runtime => runtime.GetArchiveNamesAsync()).ConfigureAwait(false);
        }

        /// <summary>
        /// Determines all names of the trends available in the selected archive.
        /// </summary>
        /// <param name="clientInfo">The Remote Client information.</param>
        /// <param name="strArchive">The archive for which the trend names are to be determined.</param>
        /// <returns>Definition</returns>
        public async Task<String[]> GetTrendsAsync(RemClientInformation clientInfo, string strArchive)
        {
            // The archive names are fetched first so an unknown archive is rejected with
            // ArgumentException instead of querying definitions; the lookup blocks on the task
            // result before the awaited definitions call.
            var archiveNames = GetArchivesAsync(clientInfo);
            if (archiveNames.Result.Contains(strArchive))
            {
                // SingleOrDefault expects at most one definition with the requested name; the
                // definitions requested are those of every known archive, and the matching one
                // supplies the trend names.
                return (await CallRuntimeFunctionAsync<ITrendServer, RemArchiveDefinition[]>(trendServer, runtime => runtime.GetArchiveDefinitionsAsync(archiveNames.Result)).ConfigureAwait(false)).SingleOrDefault(archive => archive.Name == strArchive).TrendNames;
            }
            // Reached only when the archive name is not among the known archive names, including a
            // null name.
            throw new ArgumentException();
        }
        #endregion
    }
}
