/*
 * Gives the rest of the runtime a recipe API. Each call goes to the server through the client's
 * ExecuteServerAdapterFunction or ExecuteServerAdapterAction, with the adapter cast to
 * IRecipeAdapter or IStorageHandlerManagerAdapter. Class names and per-class definitions are held
 * in lazy caches built by Initialize, and ExistsClassAsync and the member-name helpers read those
 * caches before several calls reach the server. StartAsync subscribes to server callbacks and
 * adapter events, and the private handlers filter them and re-raise them as this class's four
 * events. SuspendAsync detaches those handlers, and ResumeAsync rebuilds the caches and subscribes
 * again, so no event fires before StartAsync has run.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Async;
using RaldeRen.Diagnostics;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.System.Shared;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime.System.Recipe
{
    internal class RecipeManager : IRecipeManager, ISystemManager
    {
        /// <summary>
        /// Static, so every instance writes to one trace source; messages are tagged General or
        /// Error from RecipeManagerDebugFlags.
        /// </summary>
        internal static readonly DebugTraceSource<RecipeManagerDebugFlags> TraceSource = new DebugTraceSource<RecipeManagerDebugFlags>(nameof(RecipeManager));

        /// <summary>
        /// The gateway for every server call in this class; it is set only in the constructor.
        /// </summary>
        private readonly IServerRuntimeClient client;

        /// <summary>
        /// Replaced with a new instance by each Initialize call rather than reset, so any caller
        /// still awaiting the old instance keeps the old result.
        /// </summary>
        private AsyncLazy<string[]> classNamesCache;
        /// <summary>
        /// One lazy definition per class name, using the default ordinal string comparer.
        /// ExistsClassAsync counts any key present here as an existing class, even if its lazy
        /// produced null. Entries stay until Initialize clears the dictionary.
        /// </summary>
        private readonly ConcurrentDictionary<string, AsyncLazy<RemRecipeClassDefinition>> classDefinitionsCache = new ConcurrentDictionary<string, AsyncLazy<RemRecipeClassDefinition>>();

        public RecipeManager(IServerRuntimeClient client)
        {
            this.client = client;
            // Builds the caches here so lookups work before StartAsync; ResumeAsync calls
            // Initialize again.
            this.Initialize();
        }

        private void Initialize()
        {
            // Clears first, so definitions loaded before a suspend are requested again from the
            // server after ResumeAsync.
            this.classDefinitionsCache.Clear();
            // The lambda does not run here; the server is first asked for class names when
            // GetRecipeClassNamesAsync awaits this lazy.
            this.classNamesCache = new AsyncLazy<string[]>(async () =>
            {
                var classNames = await this.client.ExecuteServerAdapterFunction<Task<string[]>>(async (adapter, clientInfo) =>
                {
                    return await ((IRecipeAdapter)adapter).GetRecipeClassesAsync(clientInfo);
                }).ConfigureAwait(false);

                // Removes duplicates and turns a null reply into an empty array, so
                // ExistsClassAsync can call Contains without a null check. Example: a reply of
                // "A","B","A" yields "A","B".
                return classNames?.Distinct().ToArray() ?? new string[0];
            });
        }

        /// <summary>
        /// Uses two separate try blocks, so a failure to register callbacks still lets the event
        /// subscription run. Errors are only traced, so the returned task completes normally. The
        /// token only reaches Task.Run.
        /// </summary>
        public async Task StartAsync(CancellationToken cancellationToken)
        {
            // register callbacks
            try
            {
                // Registers both callbacks in one adapter call; the notes handler is registered
                // only if the buffer handler registration did not throw.
                await this.client.ExecuteServerAdapterFunction<Task>(async (adapter, clientInfo) =>
                {
                    await ((IRecipeAdapter)adapter).RegisterRecipeBufferCallbackHandler(clientInfo, this.HandleRecipeBufferCallback).ConfigureAwait(false);
                    await ((IRecipeAdapter)adapter).RegisterRecipeNotesChangedHandler(clientInfo, this.HandleRecipeNotesChanged).ConfigureAwait(false);
                }).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                TraceSource.WriteLine(DebugTraceLevel.Error, RecipeManagerDebugFlags.Error, "Failed to register recipe callback handlers: " + (ex?.ToString() ?? null));
            }

            try
            {
                // ExecuteServerAdapterAction is synchronous, so it runs on the thread pool. If the
                // token is already cancelled, Task.Run never starts it, and the resulting
                // OperationCanceledException falls into the catch below and is traced.
                await Task.Run(() =>
                {
                    // Both events are taken from the same adapter object through two interface
                    // casts. Calling StartAsync again without SuspendAsync adds each handler a
                    // second time, so pair every StartAsync with a SuspendAsync.
                    this.client.ExecuteServerAdapterAction((adapter, clientInfo) =>
                    {
                        ((IRecipeAdapter)adapter).RecipeLockChanged += this.HandleRecipeLockChanged;
                        ((IStorageHandlerManagerAdapter)adapter).StorageChanged += this.HandleStorageChanged;
                    });
                }, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                TraceSource.WriteLine(DebugTraceLevel.Error, RecipeManagerDebugFlags.Error, "Failed to register recipe event handlers: " + (ex?.ToString() ?? null));
            }
        }

        /// <summary>
        /// Turns storage context changes into RecipeFileChanged events. The storage handler name
        /// becomes the class name, because GetRecipeFileNamesAsync uses the class name as the
        /// storage handler name.
        /// </summary>
        private void HandleStorageChanged(object sender, RemStorageChangedEventArgs e)
        {
            switch(e.Action)
            {
                case RemChangeStorageAction.NewContextCreated:
                case RemChangeStorageAction.ContextRemoved:
                    // Storage changes from other servers are ignored; only files of the
                    // recipe server are reported as recipe files. Actions other than Created and
                    // Deleted raise nothing.
                    if (e.ServerName != RemRaldeRenServers.RecipeServer.ToString())
                    {
                        return;
                    }

                    // NewContextCreated maps to FileAction.Created and ContextRemoved maps to
                    // FileAction.Deleted. A null Url gives an empty Directory.
                    this.RecipeFileChanged?.Invoke(this, new RecipeFileChangedEventArgs
                    {
                        ClassName = e.StorageHandlerName,
                        Name = e.Current.Name,
                        Directory = e.Current.Url?.ToString() ?? string.Empty,
                        User = e.UserName,
                        Machine = e.MachineName,
                        FileAction = e.Action == RemChangeStorageAction.NewContextCreated ? FileAction.Created : FileAction.Deleted
                    });
                    break;
            }
        }

        /// <summary>
        /// The work is started but not awaited, and an already completed task is returned. The
        /// detach may still be running when the caller continues, and any exception it throws is
        /// not passed back to the caller.
        /// </summary>
        public Task SuspendAsync()
        {
            _ = Task.Run(() =>
            {
                // Unregisters the two callbacks and removes the two event handlers that StartAsync
                // added, in the same adapter call.
                this.client.ExecuteServerAdapterAction((adapter, clientInfo) =>
                {
                    ((IRecipeAdapter)adapter)?.UnregisterRecipeBufferCallbackHandler(clientInfo);
                    ((IRecipeAdapter)adapter)?.UnregisterRecipeNotesChangedHandler(clientInfo);
                    ((IRecipeAdapter)adapter).RecipeLockChanged -= this.HandleRecipeLockChanged;
                    ((IStorageHandlerManagerAdapter)adapter).StorageChanged -= this.HandleStorageChanged;
                });
            }).ConfigureAwait(false);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Rebuilds the caches before subscribing, so lookups after a resume fetch fresh data.
        /// Resubscription cannot be cancelled because CancellationToken.None is passed.
        /// </summary>
        public Task ResumeAsync()
        {
            this.Initialize();
            return this.StartAsync(CancellationToken.None);
        }

        /// <summary>
        /// A null or empty batch raises nothing. Otherwise the whole batch is raised once as
        /// RecipeBufferChanged, and then each successful save item raises one RecipeFileChanged
        /// with FileAction.Saved. Example: a batch holding one successful save and one other action
        /// raises one RecipeBufferChanged and one RecipeFileChanged.
        /// </summary>
        private void HandleRecipeBufferCallback(RemRecipeCallbackData[] recipeCallbackData)
        {
            if (recipeCallbackData.IsNullOrEmpty())
            {
                return;
            }

            this.RecipeBufferChanged?.Invoke(this, recipeCallbackData);

            foreach (var recipeCallbackItem in recipeCallbackData)
            {
                switch (recipeCallbackItem.Action)
                {
                    case RemRecipeChangedAction.SaveBufferToFile:
                        // Only a plain success and a success that overwrote an existing file
                        // produce a file event; every other result code is skipped. Missing
                        // Details give empty strings rather than nulls.
                        switch (recipeCallbackItem.Result.Error)
                        {
                            case RemRecipeActionSuccess.Succeeded:
                            case RemRecipeActionSuccess.RecipeSuccessSaveFileOverwritten:
                                this.RecipeFileChanged?.Invoke(this, new RecipeFileChangedEventArgs
                                {
                                    ClassName = recipeCallbackItem.Result.Class,
                                    Directory = recipeCallbackItem.Result.Details?.Directory ?? string.Empty,
                                    Name = recipeCallbackItem.Result.Details?.Name ?? string.Empty,
                                    Machine = recipeCallbackItem.Result.Details?.Machine ?? string.Empty,
                                    User = recipeCallbackItem.Result.Details?.User ?? string.Empty,
                                    FileAction = FileAction.Saved,
                                });
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Filters out null or empty batches, so subscribers always receive at least one change.
        /// </summary>
        private void HandleRecipeNotesChanged(RemRecipeNotesChange[] recipeNotesChanges)
        {
            if (recipeNotesChanges.IsNullOrEmpty())
            {
                return;
            }

            this.RecipeNotesChanged?.Invoke(this, recipeNotesChanges);
        }

        private void HandleRecipeLockChanged(object sender, RemRecipeLockChangedEventArgs e)
        {
            // Compares against the string form of this client's ClientInfoId. Any other owner,
            // including null, is replaced with "other". The args object is changed in place before
            // it is re-raised.
            if (e.Owner != this.client.Settings.ClientInfoId.ToString())
            {
                // Don't send the RaldeRen client to the client
                e.Owner = "other";
            }

            this.RecipeLockChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Raised with the raw callback batch, before any per-item file events.
        /// </summary>
        public event EventHandler<RemRecipeCallbackData[]> RecipeBufferChanged;

        /// <summary>
        /// Raised only for non-empty note batches from the server callback.
        /// </summary>
        public event EventHandler<RemRecipeNotesChange[]> RecipeNotesChanged;

        /// <summary>
        /// Raised for Created and Deleted storage changes on the recipe server and for successful
        /// buffer saves.
        /// </summary>
        public event EventHandler<RecipeFileChangedEventArgs> RecipeFileChanged;

        /// <summary>
        /// Raised with the owner already masked as described in HandleRecipeLockChanged.
        /// </summary>
        public event EventHandler<RemRecipeLockChangedEventArgs> RecipeLockChanged;

        public Task<int> AddRecipeNoteAsync(string className, string note, DateTimeOffset timestamp = default(DateTimeOffset))
        {
            // An explicit default(DateTimeOffset) is treated the same as omitting the argument:
            // the local current time is sent.
            timestamp = timestamp == default(DateTimeOffset) ? DateTimeOffset.Now : timestamp;
            return this.client.ExecuteServerAdapterFunction<Task<int>>((adapter, clientInfo) =>
            {
                return ((IRecipeAdapter)adapter).AddRecipeNoteAsync(clientInfo, className, timestamp, note);
            });
        }

        /// <summary>
        /// Forwarded unchanged; the bool comes straight from the adapter and no local cache is
        /// touched.
        /// </summary>
        public Task<bool> ClearRecipeChangesAsync(string className)
        {
            return this.client.ExecuteServerAdapterFunction<Task<bool>>((adapter, clientInfo) =>
            {
                return ((IRecipeAdapter)adapter).ClearRecipeChangesAsync(clientInfo, className);
            });
        }

        /// <summary>
        /// Forwarded unchanged, like ClearRecipeChangesAsync; the note event only follows if the
        /// server sends the callback.
        /// </summary>
        public Task<bool> ClearRecipeNotesAsync(string className)
        {
            return this.client.ExecuteServerAdapterFunction<Task<bool>>((adapter, clientInfo) =>
            {
                return ((IRecipeAdapter)adapter).ClearRecipeNotesAsync(clientInfo, className);
            });
        }

        public async Task<string[]> GetRecipeClassNamesAsync()
        {
            // Awaits whichever lazy the last Initialize call created, so after a resume the names
            // are requested again.
            return await this.classNamesCache;
        }

        public async Task<RemRecipeClassDefinition> GetRecipeClassDefinitionAsync(string className)
        {
            // For quick failure check
            if (className == null)
            {
                return null;
            }

            // A new lazy is built on every call, but only the one stored under the key is awaited.
            // If two callers race, both get the same stored entry.
            return await this.classDefinitionsCache.GetOrAdd(className, new AsyncLazy<RemRecipeClassDefinition>(async () =>
            {
                // Asks for one class and keeps the first result; a null or empty reply gives null.
                var definitions = await this.client.ExecuteServerAdapterFunction<Task<RemRecipeClassDefinition[]>>((adapter, clientInfo) =>
                {
                    return ((IRecipeAdapter)adapter).GetRecipeClassDefinitionsAsync(clientInfo, new[] { className });
                }).ConfigureAwait(false);

                return definitions?.FirstOrDefault();
            }));
        }

        public Task<RemRecipeChange[]> GetRecipeChangesAsync(string className, string fileName, RemClause[] filterClauses = null)
        {
            return this.client.ExecuteServerAdapterFunction<Task<RemRecipeChange[]>>((adapter, clientInfo) =>
            {
                // A null file name is sent as an empty string; a null filter is passed on as is.
                return ((IRecipeAdapter)adapter).GetRecipeChangesAsync(clientInfo, className, fileName ?? string.Empty, filterClauses);
            });
        }

        public async Task<RemRecipeFileInfo> GetRecipeFileInfoAsync(string className, string fileName)
        {
            // Returns null without contacting the server when either argument is null.
            if (className == null || fileName == null)
            {
                return null;
            }

            // An unknown class is traced as an error and gives null, the same value as a missing
            // file.
            if (!await this.ExistsClassAsync(className).ConfigureAwait(false))
            {
                RecipeManager.TraceSource.TraceError(RecipeManagerDebugFlags.General, "Failed to get recipe file info. (recipe class '" + className + "' does not exist)");
                return null;
            }

            var fileInfos = await this.client.ExecuteServerAdapterFunction<Task<RemRecipeFileInfo[]>>((adapter, clientInfo) =>
            {
                return ((IRecipeAdapter)adapter).GetRecipeFileInfosAsync(clientInfo, className, new[] { fileName });
            }).ConfigureAwait(false);

            return fileInfos?.FirstOrDefault();
        }

        public async Task<RemRecipeFileInfo[]> GetRecipeFileInfosAsync(string className, string[] fileNames = null)
        {
            if (className == null)
            {
                return null;
            }

            // A null file list means all files of the class, fetched through
            // GetRecipeFileNamesAsync. Unlike GetRecipeFileInfoAsync, this method does not check
            // that the class exists first.
            fileNames = fileNames ?? await this.GetRecipeFileNamesAsync(className).ConfigureAwait(false);
            if (fileNames == null)
            {
                return null;
            }

            return await this.client.ExecuteServerAdapterFunction<Task<RemRecipeFileInfo[]>>((adapter, clientInfo) =>
            {
                return ((IRecipeAdapter)adapter).GetRecipeFileInfosAsync(clientInfo, className, fileNames);
            }).ConfigureAwait(false);
        }

        public Task<RemRecipeLockInfo> GetRecipeLockStateAsync(string className)
        {
            return this.client.ExecuteServerAdapterFunction<Task<RemRecipeLockInfo>>((adapter, clientInfo) =>
            {
                return ((IRecipeAdapter)adapter).GetRecipeLockStateAsync(clientInfo, className);
            });
        }

        public Task<RemRecipeNote[]> GetRecipeNotesAsync(string className, string fileName, RemClause[] filterClauses = null)
        {
            return this.client.ExecuteServerAdapterFunction<Task<RemRecipeNote[]>>((adapter, clientInfo) =>
            {
                return ((IRecipeAdapter)adapter).GetRecipeNotesAsync(clientInfo, className, fileName ?? string.Empty, filterClauses);
            });
        }

        public async Task<RemRecipeValue[]> GetRecipeValuesAsync(string className, string[] memberNames)
        {
            // Checks the class exists before asking for values, so an unknown name gives null and
            // an error trace.
            if (!await this.ExistsClassAsync(className).ConfigureAwait(false))
            {
                RecipeManager.TraceSource.TraceError(RecipeManagerDebugFlags.General, "Failed get recipe values. (recipe class '" + className + "' does not exist)");
                return null;
            }

            // A null member list means every variable of the class, in definition order.
            memberNames = (memberNames ?? await this.GetRecipeClassVariableNamesAsync(className).ConfigureAwait(false));

            return await this.client.ExecuteServerAdapterFunction<Task<RemRecipeValue[]>>((adapter, clientInfo) =>
            {
                return ((IRecipeAdapter)adapter).GetRecipeValuesAsync(clientInfo, className, memberNames);
            }).ConfigureAwait(false);
        }

        public async Task<RemRecipeValue[]> GetRecipeValuesFromFileAsync(string className, string fileName, string[] memberNames, bool normalized)
        {
            // Uses the same fallback to all variables as GetRecipeValuesAsync, but does not check
            // that the class exists.
            memberNames = memberNames ?? await this.GetRecipeClassVariableNamesAsync(className).ConfigureAwait(false);

            return await this.client.ExecuteServerAdapterFunction<Task<RemRecipeValue[]>>((adapter, clientInfo) =>
            {
                return ((IRecipeAdapter)adapter).GetRecipeValuesFromFileAsync(clientInfo, className, fileName, memberNames, normalized);
            }).ConfigureAwait(false);
        }

        public Task<bool> TryLockRecipeAsync(string className)
        {
            // Forwarded unchanged; the bool from the adapter is the only result.
            return this.client.ExecuteServerAdapterFunction<Task<bool>>((adapter, clientInfo) =>
            {
                return ((IRecipeAdapter)adapter).TryLockRecipeAsync(clientInfo, className);
            });
        }

        public Task<bool> RemoveRecipeNoteAsync(string className, int noteId)
        {
            // The note id is the value returned by AddRecipeNoteAsync.
            return this.client.ExecuteServerAdapterFunction<Task<bool>>((adapter, clientInfo) =>
            {
                return ((IRecipeAdapter)adapter).RemoveRecipeNoteAsync(clientInfo, className, noteId);
            });
        }

        public Task<bool> UnlockAllRecipesAsync()
        {
            // Sends only this client's info, with no class name.
            return this.client.ExecuteServerAdapterFunction<Task<bool>>((adapter, clientInfo) =>
            {
                return ((IRecipeAdapter)adapter).UnlockAllRecipesAsync(clientInfo);
            });
        }

        public Task<bool> UnlockRecipeAsync(string className, bool forceUnlock)
        {
            return this.client.ExecuteServerAdapterFunction<Task<bool>>((adapter, clientInfo) =>
            {
                // forceUnlock is forwarded unchanged.
                return ((IRecipeAdapter)adapter).UnlockRecipeAsync(clientInfo, className, forceUnlock);
            });
        }

        public Task<RemRecipeLock> LockRecipeAsync(string className, TimeSpan timeout)
        {
            // The timeout is forwarded to the adapter; this method applies no local timeout.
            return this.client.ExecuteServerAdapterFunction<Task<RemRecipeLock>>((adapter, clientInfo) =>
            {
                return ((IRecipeAdapter)adapter).LockRecipeAsync(clientInfo, className, timeout);
            });
        }

        public Task<RemRecipeActionAsyncResult> LoadValuesFromFileAsync(string className, string fileName, bool normalized)
        {
            return this.client.ExecuteServerAdapterFunction<Task<RemRecipeActionAsyncResult>>((adapter, clientInfo) =>
            {
                // Forwarded unchanged; the returned action result comes straight from the adapter.
                return ((IRecipeAdapter)adapter).LoadValuesFromFileAsync(clientInfo, className, fileName, normalized);
            });
        }

        public Task<RemRecipeActionAsyncResult> SetRecipeValuesAsync(string className, string[] memberNames, object[] values)
        {
            return this.client.ExecuteServerAdapterFunction<Task<RemRecipeActionAsyncResult>>((adapter, clientInfo) =>
            {
                // memberNames and values are forwarded as given; this method does not check that
                // their counts match.
                return ((IRecipeAdapter)adapter).SetRecipeValuesAsync(clientInfo, className, memberNames, values);
            });
        }

        public Task<RemRecipeActionAsyncResult> SetDefaultValuesAsync(string className, RemRecipeDefaultValueSource defaultValueSource, bool recursive)
        {
            return this.client.ExecuteServerAdapterFunction<Task<RemRecipeActionAsyncResult>>((adapter, clientInfo) =>
            {
                // The default value source and the recursive flag are forwarded unchanged.
                return ((IRecipeAdapter)adapter).SetDefaultValuesAsync(clientInfo, className, defaultValueSource, recursive);
            });
        }

        public Task<RemRecipeActionAsyncResult> SaveValuesToFileAsync(string className, string fileName, string description, bool forceReplace, bool normalized)
        {
            // This method raises no event itself; RecipeFileChanged with Saved comes only through
            // HandleRecipeBufferCallback.
            return this.client.ExecuteServerAdapterFunction<Task<RemRecipeActionAsyncResult>>((adapter, clientInfo) =>
            {
                return ((IRecipeAdapter)adapter).SaveValuesToFileAsync(clientInfo, className, fileName, description, forceReplace, normalized);
            });
        }

        public Task<RemRecipeActionAsyncResult> SendFileValuesToProcessAsync(string className, string fileName, bool normalized)
        {
            return this.client.ExecuteServerAdapterFunction<Task<RemRecipeActionAsyncResult>>((adapter, clientInfo) =>
            {
                // Forwarded unchanged with the normalized flag.
                return ((IRecipeAdapter)adapter).SendFileValuesToProcessAsync(clientInfo, className, fileName, normalized);
            });
        }

        public Task<RemRecipeActionAsyncResult> WriteValuesToProcessAsync(string className)
        {
            return this.client.ExecuteServerAdapterFunction<Task<RemRecipeActionAsyncResult>>((adapter, clientInfo) =>
            {
                // Sends only the class name; no local cache is read or changed.
                return ((IRecipeAdapter)adapter).WriteValuesToProcessAsync(clientInfo, className);
            });
        }

        public Task<RemRecipeActionAsyncResult> ReadValuesFromProcessAsync(string className)
        {
            return this.client.ExecuteServerAdapterFunction<Task<RemRecipeActionAsyncResult>>((adapter, clientInfo) =>
            {
                // Sends only the class name, like WriteValuesToProcessAsync.
                return ((IRecipeAdapter)adapter).ReadValuesFromProcessAsync(clientInfo, className);
            });
        }

        public Task<RemRecipeClassInfo[]> GetRecipeClassInfosAsync(string[] classNames)
        {
            return this.client.ExecuteServerAdapterFunction<Task<RemRecipeClassInfo[]>>((adapter, clientInfo) =>
            {
                // The class names are forwarded as given, with no existence check.
                return ((IRecipeAdapter)adapter).GetRecipeClassInfosAsync(clientInfo, classNames);
            });
        }

        public async Task<RemRecipeClassInfo> GetRecipeClassInfoAsync(string className)
        {
            // Wraps the batch call with a single name; a null or empty reply gives null.
            var recipeClasses = await this.GetRecipeClassInfosAsync(new[] { className }).ConfigureAwait(false);
            return recipeClasses?.FirstOrDefault();
        }

        private async Task<bool> ExistsClassAsync(string className)
        {
            // Null or whitespace names are rejected. A name already in the definitions cache
            // counts as existing without loading the class-name list. Only otherwise is the list
            // awaited, which asks the server the first time after construction or resume. Example:
            // after GetRecipeClassDefinitionAsync("Mixer"), ExistsClassAsync("Mixer") is true even
            // if the list lacks it.
            if (string.IsNullOrWhiteSpace(className)
                || (!this.classDefinitionsCache.ContainsKey(className) && !(await this.GetRecipeClassNamesAsync().ConfigureAwait(false)).Contains(className)))
            {
                return false;
            }

            return true;
        }

        public async Task<string[]> GetRecipeClassVariableNamesAsync(string className)
        {
            // Fills the definitions cache, so a later ExistsClassAsync for this name returns true
            // without the name list.
            var classDefinition = await this.GetRecipeClassDefinitionAsync(className).ConfigureAwait(false);
            if (classDefinition == null)
            {
                TraceSource.WriteLine(DebugTraceLevel.Warning, RecipeManagerDebugFlags.General, "Recipe class '" + className + "' does not exist");
                return null;
            }

            // A missing definition gives null with a warning. A definition without members gives
            // an empty array. Otherwise it gives each member's VariableFullName in definition
            // order.
            return classDefinition.MemberDefinitions?.Select(md => md.VariableFullName).ToArray() ?? new string[0];
		}

        public async Task<RemRecipeMemberDefinition[]> GetRecipeClassMemberDefinitionsAsync(string className)
        {
            var classDefinition = await this.GetRecipeClassDefinitionAsync(className).ConfigureAwait(false);
            if (classDefinition == null)
            {
                TraceSource.WriteLine(DebugTraceLevel.Warning, RecipeManagerDebugFlags.General, "Recipe class '" + className + "' does not exist");
                return null;
            }

            // A missing definition gives null and no members gives an empty array, so callers can
            // tell an unknown class from one with no members.
            return classDefinition.MemberDefinitions ?? new RemRecipeMemberDefinition[0];
        }

        public Task<string[]> GetRecipeFileNamesAsync(string className)
        {
            if (className == null)
            {
                // Returns a completed task holding null without a server call.
                return Task.FromResult((string[])null);
            }

            return this.client.ExecuteServerAdapterFunction<Task<string[]>>((adapter, clientInfo) =>
            {
                // The recipe server name and the class name select the storage handler whose file
                // names are listed.
                return ((IStorageHandlerManagerAdapter)adapter).GetStorageNamesAsync(clientInfo, RemRaldeRenServers.RecipeServer.ToString(), className);
            });
        }

        public async Task<RemRecipeSubClassDefinition[]> GetSubRecipesAsync(string className)
        {
            // Null if the definition is missing or has no SubClasses.
            return (await this.GetRecipeClassDefinitionAsync(className).ConfigureAwait(false))?.SubClasses;
        }

        public async Task<string> GetCurrentRecipePathAsync(string className)
        {
            if (!await this.ExistsClassAsync(className).ConfigureAwait(false))
            {
                RecipeManager.TraceSource.TraceError(RecipeManagerDebugFlags.General, "Recipe class '" + className + "' does not exist");
                return null;
            }

            // Goes through client.StorageHandlerManager rather than the adapter, and uses the
            // class name as the storage handler name.
            return await this.client.StorageHandlerManager.GetCurrentDirectoryAsync(RemRaldeRenServers.RecipeServer.ToString(), className).ConfigureAwait(false);
        }

        public async Task<RemChangeDirectorySuccess> SetCurrentRecipePathAsync(string className, string path)
        {
            if (!await this.ExistsClassAsync(className).ConfigureAwait(false))
            {
                RecipeManager.TraceSource.TraceError(RecipeManagerDebugFlags.General, "Recipe class '" + className + "' does not exist");
                // An unknown class gives Failed without contacting the server.
                return RemChangeDirectorySuccess.Failed;
            }

            return await this.client.StorageHandlerManager.ChangeCurrentDirectoryAsync(RemRaldeRenServers.RecipeServer.ToString(), className, path).ConfigureAwait(false);
        }

        public async Task<bool> IsExistingRecipeFileAsync(string className, string fileName)
        {
            if (!await this.ExistsClassAsync(className).ConfigureAwait(false))
            {
                RecipeManager.TraceSource.TraceError(RecipeManagerDebugFlags.General, "Recipe class '" + className + "' does not exist");
                // An unknown class gives false, the same result as a missing file; only the trace
                // tells the two apart.
                return false;
            }

            return await this.client.StorageHandlerManager.StorageExistsAsync(RemRaldeRenServers.RecipeServer.ToString(), className, fileName).ConfigureAwait(false);
        }

        public async Task<RemDeleteStorageSuccess> DeleteRecipeFileAsync(string className, string fileName)
        {
            // The class is checked before the file name, so an unknown class is reported even when
            // the file name is blank.
            if (!await this.ExistsClassAsync(className).ConfigureAwait(false))
            {
                RecipeManager.TraceSource.TraceError(RecipeManagerDebugFlags.General, "Failed to delete recipe file. (recipe class '" + className + "' does not exist)");
                return RemDeleteStorageSuccess.Failed;
            }

            // A blank file name gives Failed before any server call.
            if (string.IsNullOrWhiteSpace(fileName))
            {
                RecipeManager.TraceSource.TraceError(RecipeManagerDebugFlags.General, "Failed to delete recipe file. (provided file name '" + fileName + "' is null or empty))");
                return RemDeleteStorageSuccess.Failed;
            }

            return await this.client.StorageHandlerManager.DeleteStorageAsync(RemRaldeRenServers.RecipeServer.ToString(), className, fileName).ConfigureAwait(false);
        }
    }
}
