/*
 * Runtime server that exposes recipe classes to clients and moves recipe values between buffers,
 * storage and process variables. The lifecycle runs in three steps. OnCreateAsync registers the
 * server interfaces and a shared recipe lock. OnInitAsync resolves the storage, variable server
 * and connection manager services, creates one storage handler per recipe, records which classes
 * are server-side, and wires trigger variables to recipe actions. OnActivateAsync restores the
 * last recipe names sent to the process, loads and sets initial recipes, and attaches buffers to
 * variables. Set and Get go through recipeDataManager under recipeLock and then repeat for sub
 * recipes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Runtime;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.Runtime.VariableServer;
using RaldeRen.RemoteService;
using RaldeRen.RuntimeManagement;
using RaldeRen.SystemLogging;

namespace RaldeRen.Runtime.RecipeServer
{
    public partial class RecipeServer : RuntimeServerWithLogAsync<RecipeSystem, RecipeSystemTraceGroups, RecipesLoggingEventManager>, IRecipeServer, IRecipeNotes, IClientDisconnectedCallback
    {
        #region private Members
        /// <summary>
        /// Keyed by recipe class name. OnActivateAsync fills it with the last recipe name read from
        /// the process, and TryAdd keeps the first entry for a name.
        /// </summary>
        private readonly ConcurrentDictionary<string, RemRecipeClassInfo> recipeClassInfos = new  ConcurrentDictionary<string, RemRecipeClassInfo>();
        private readonly RecipeDataManager recipeDataManager;

        /// <summary>
        /// Created in OnCreateAsync, so it is null until then. SetRecipeAsync and GetRecipeAsync
        /// dereference it without a check and need creation to have run first.
        /// </summary>
        private RecipeLock recipeLock;
        private readonly ConcurrentDictionary<Guid, Action<RemRecipeCallbackData[]>> recipeBufferChangedHandlers = new ConcurrentDictionary<Guid, Action<RemRecipeCallbackData[]>>();
        private readonly ConcurrentDictionary<Guid, Action<RemRecipeNotesChange[]>> recipeNotesChangedHandlers = new ConcurrentDictionary<Guid, Action<RemRecipeNotesChange[]>>();

        /// <summary>
        /// Pending change items tagged with the client id they belong to. The concurrent queue
        /// allows producers and the throttled sender to work on separate threads.
        /// </summary>
        private readonly ConcurrentQueue<(Guid clientId, RemRecipeCallbackData changedItem)> recipeCallbackData = new ConcurrentQueue<(Guid clientId, RemRecipeCallbackData changedItem)>();

        private readonly RecipeActionFromVariableCollection recipeActionsFromVariable;
        private readonly ThrottledTaskHandler fireRecipeBufferChangeTask;
        private IVariableConnectionManager variableConnectionManager;
        private IVariableServer variableServer;
        private IStorageHandlerManager storageHandlerManager;
        /// <summary>
        /// A plain HashSet, not thread-safe. It is written only during OnInitAsync and only read
        /// afterwards by IsServerSideRecipe and GetDataOwner. It holds configured server-side
        /// classes, their sub recipe classes, and any class that has at least one trigger variable.
        /// </summary>
        private readonly HashSet<string> serverSideRecipes = new HashSet<string>();
        /// <summary>
        /// One throttled save handler per Recipe instance, keyed by reference to the configuration
        /// object rather than by name.
        /// </summary>
        private readonly ConcurrentDictionary<Recipe, ThrottledTaskHandler<(ExecutingUserInfo, Recipe)>> throttledSaveHandlers = new ConcurrentDictionary<Recipe, ThrottledTaskHandler<(ExecutingUserInfo, Recipe)>>();
        #endregion private Members

        public RecipeServer() : base(RemRaldeRenServers.RecipeServer, "SybeRen Recipe Server", new Version(major: 2, minor: 0))
        {
            // The data manager gets this server instance, so buffer operations can call back into
            // it.
            recipeDataManager = new RecipeDataManager(this);
            recipeActionsFromVariable = new RecipeActionFromVariableCollection();
            // InvokeRecipeDataCallbacks is the throttled callback used to deliver queued buffer
            // changes.
            fireRecipeBufferChangeTask = new ThrottledTaskHandler(InvokeRecipeDataCallbacks, 0, 10);
        }

        protected async override Task<RemServerRuntimeStatus> OnCreateAsync()
        {
            ObjectService.RegisterObject(this as IRecipeServer);
            ObjectService.RegisterObject(this as IRecipeNotes);

            // The lock covers every configured recipe and is registered as IRecipeLock, so other
            // components share this same instance.
            recipeLock = new RecipeLock(System.Recipes);
            ObjectService.RegisterObject<IRecipeLock>(recipeLock);

            return RemServerRuntimeStatus.Loaded;
        }

        protected async override Task<RemServerRuntimeStatus> OnInitAsync()
        {
            // These services are looked up here rather than in OnCreateAsync. Only
            // storageHandlerManager is null-checked: without it, no storage handlers are created
            // but initialization continues.
            storageHandlerManager = ObjectService.GetObject<IStorageHandlerManager>();
            variableServer = ObjectService.GetObject<IVariableServer>();
            variableConnectionManager = ObjectService.GetObject<IVariableConnectionManager>();

            if (storageHandlerManager != null)
            {
                foreach (Recipe recipe in System.Recipes)
                {
                    if (recipe.StorageHandlerConfiguration is RecipeFileStorageHandlerConfiguration fileConfiguraton)
                    {
                        // ensure that a valid file format is set
                        // if no value is specified in the configuraton,
                        // the default value is taken from the value set in the system configuration
                        if (fileConfiguraton.FileFormat is null)
                        {
                            fileConfiguraton.FileFormat = System.Config.DefaultFileFormat;
                        }
                    }
                    // Handlers are created one recipe at a time with this server as owner. The
                    // file format default above must be applied before creation so the handler
                    // sees a non-null format.
                    await storageHandlerManager.CreateStorageHandlerAsync<IRecipeStorageHandler>(this, recipe.StorageHandlerConfiguration).ConfigureAwait(false);
                }
            }

            // Data manager services are initialized only after every storage handler has been
            // created.
            recipeDataManager.InitializeServices(ObjectService);

            foreach (Recipe recipe in System.Recipes)
            {
                if (recipe.IsServerSideRecipe)
                {
                    // register subrecipes also
                    foreach (string subRecipeClass in recipe.GetClassNames())
                    {
                        serverSideRecipes.Add(subRecipeClass);
                    }
                }

                // Items are sorted in place once here, so every later consumer sees them in the
                // sorted order.
                recipe.Items.Sort();

                // This can also add the recipe to serverSideRecipes, if any trigger variable is
                // configured for it.
                await InitializeVariableControlAsync(recipe).ConfigureAwait(false);
            }

            return RemServerRuntimeStatus.Started;
        }

        /// <summary>
        /// Builds up to five variable-triggered actions (set, get, load, save, send) for one
        /// recipe. Each gets the same handle tuple and a callback that runs the matching public
        /// method as the server-side user. Any exception is traced and swallowed, so the actions
        /// created before the failure stay registered. In that case the recipe is not added to
        /// serverSideRecipes, and initialization of the other recipes continues.
        /// </summary>
        private async Task InitializeVariableControlAsync(Recipe recipe)
        {
            (uint? setRecipeValue, uint? getRecipeValue, uint? loadRecipeValue, uint? saveRecipeValue, uint? sendRecipeValue) = ArrayExtensions.GetRecipeInfoVariableHandles(variableServer, recipe);

            try
            {
                bool isServerSideRecipe = false;
                RecipeActionFromVariable recipeAction;

                if (!string.IsNullOrEmpty(recipe.SetVariableFullName))
                {
                    // The set and get callbacks ignore the fileName and desc passed by the
                    // trigger; load, save and send forward them.
                    recipeAction = await RecipeActionFromVariable.CreateAsync(
                        recipe.SetVariableFullName,
                        recipe,
                        (setRecipeValue, getRecipeValue, loadRecipeValue, saveRecipeValue, sendRecipeValue),
                        variableConnectionManager,
                        (re, fileName, desc) => SetRecipeAsync(ServerSideConstants.UserInfo, re.Name)).ConfigureAwait(false);
                    recipeActionsFromVariable.Add(recipeAction);
                    // Any configured trigger makes the recipe server-side, because the trigger
                    // runs as the server user and needs the shared buffer.
                    isServerSideRecipe = true;
                }

                if (!string.IsNullOrEmpty(recipe.GetVariableFullName))
                {
                    recipeAction = await RecipeActionFromVariable.CreateAsync(
                        recipe.GetVariableFullName,
                        recipe,
                        (setRecipeValue, getRecipeValue, loadRecipeValue, saveRecipeValue, sendRecipeValue),
                        variableConnectionManager,
                        async (re, fileName, desc) => await GetRecipeAsync(ServerSideConstants.UserInfo, re.Name)).ConfigureAwait(false);
                    recipeActionsFromVariable.Add(recipeAction);
                    isServerSideRecipe = true;
                }

                if (!string.IsNullOrEmpty(recipe.LoadVariableFullName))
                {
                    recipeAction = await RecipeActionFromVariable.CreateAsync(
                        recipe.LoadVariableFullName,
                        recipe,
                        (setRecipeValue, getRecipeValue, loadRecipeValue, saveRecipeValue, sendRecipeValue),
                        variableConnectionManager,
                        async (re, fileName, desc) => await LoadRecipeAsync(ServerSideConstants.UserInfo, re.Name, fileName)).ConfigureAwait(false);
                    recipeActionsFromVariable.Add(recipeAction);
                    isServerSideRecipe = true;
                }

                if (!string.IsNullOrEmpty(recipe.SaveVariableFullName))
                {
                    recipeAction = await RecipeActionFromVariable.CreateAsync(
                        recipe.SaveVariableFullName,
                        recipe,
                        (setRecipeValue, getRecipeValue, loadRecipeValue, saveRecipeValue, sendRecipeValue),
                        variableConnectionManager,
                        async (re, fileName, desc) => await SaveRecipeAsync(ServerSideConstants.UserInfo, re.Name, fileName, desc, true)).ConfigureAwait(false);
                    recipeActionsFromVariable.Add(recipeAction);
                    isServerSideRecipe = true;
                }

                if (!string.IsNullOrEmpty(recipe.SendVariableFullName))
                {
                    recipeAction = await RecipeActionFromVariable.CreateAsync(
                        recipe.SendVariableFullName,
                        recipe,
                        (setRecipeValue, getRecipeValue, loadRecipeValue, saveRecipeValue, sendRecipeValue),
                        variableConnectionManager,
                        async (re, fileName, desc) => await SendRecipeAsync(ServerSideConstants.UserInfo, re.Name, fileName)).ConfigureAwait(false);
                    recipeActionsFromVariable.Add(recipeAction);
                    isServerSideRecipe = true;
                }

                if (isServerSideRecipe)
                {
                    serverSideRecipes.Add(recipe.Name);
                }
            }
            catch (Exception ex)
            {
                TraceSource.WriteLine(DebugTraceLevel.Error, RecipeSystemTraceGroups.Configuration,
                    $"Exception occurred while initializing recipe actions: {ex}");
            }
        }

        /// <summary>
        /// Processes recipes in configuration order and checks cancellation before each step. A
        /// cancellation therefore stops between recipes or around a load, never in the middle of an
        /// awaited call it cannot observe.
        /// </summary>
        protected async override Task<RemServerRuntimeStatus> OnActivateAsync(CancellationToken cancellation)
        {
            foreach (Recipe recipe in System.Recipes)
            {
                cancellation.ThrowIfCancellationRequested();

                if (!string.IsNullOrEmpty(recipe.NameInPlcVariableFullName))
                {
                    // The stored name is taken only when the read succeeded, the quality is good
                    // and the value is non-null. Otherwise no entry is made for the class.
                    VariableValue nameInPlcVariableValue = await variableConnectionManager.GetVariableValueAsync(recipe.NameInPlcVariableFullName, true).ConfigureAwait(false);
                    if (nameInPlcVariableValue.Error == RemVariableValueErrorCode.Succeeded &&
                        nameInPlcVariableValue.Quality.IsGood &&
                        nameInPlcVariableValue.Value != null)
                    {
                        recipeClassInfos.TryAdd(recipe.Name, new RemRecipeClassInfo { LastRecipeSentToProcess = nameInPlcVariableValue.Value.FromValue() });
                    }
                }

                if (recipe.LoadOnStartup)
                {
                    if (!string.IsNullOrEmpty(recipe.InitialRecipeName))
                    {
                        TraceSource.TraceInformation($"Loading recipe '{recipe.InitialRecipeName}' of class '{recipe.Name}'.");
                        cancellation.ThrowIfCancellationRequested();

                        // A successful load fills the buffer. The following SetRecipeAsync then
                        // writes those values to the process. Both run as the server user.
                        RemRecipeActionAsyncResult result = await LoadRecipeAsync(ServerSideConstants.UserInfo, recipe.Name, recipe.InitialRecipeName).ConfigureAwait(false);

                        cancellation.ThrowIfCancellationRequested();

                        // If the load failed outright, a server-owned buffer is still created.
                        // That way later Set and Get calls on this class find data to work with.
                        if (result.Data.Error != RemRecipeActionSuccess.Succeeded &&
                            result.Data.Error != RemRecipeActionSuccess.HasMemberErrors)
                        {
                            // in OPCLib the data is loaded but Storage doesn't contain anything.
                            // Another variant: The client doesn't exist (OPCLib has no connection and Variables are unknown).
                            recipeDataManager.GetOrAddRecipeData(ServerSideConstants.ClientId, recipe);
                            if (result.Data.Error != RemRecipeActionSuccess.HasMemberErrors)
                            {
                                TraceSource.TraceError(RecipeSystemTraceGroups.Initialization, $"Load recipe '{recipe.Name}' on startup Failed: {result.Data.Error}");
                            }
                        }
                        else
                        {
                            // This branch runs for Succeeded and for HasMemberErrors, so partially
                            // loaded recipes are still written to the process.
                            result = await SetRecipeAsync(ServerSideConstants.UserInfo, recipe.Name);
                            // Of all member results, only datatype conversion errors are reported
                            // here, and they are logged as a communication failure.
                            if (result.GetAllMemeberResults().Any(mr => mr.ErrorCode == RemRecipeMemberErrorCode.DatatypeConversionError))
                            {
                                TraceSource.TraceError(RecipeSystemTraceGroups.Initialization, $"Load recipe '{recipe.Name}' on startup Failed: CommunicationError");
                            }
                        }
                    }
                    else
                    {
                        TraceSource.TraceInformation($"Cannot load initial recipe of class '{recipe.Name}'. Initial recipe name is not set.");
                    }
                }
                if (recipe.GetValuesFromProcessOnChange)
                {
                    cancellation.ThrowIfCancellationRequested();
                    // The buffer is owned by the server client id. The server itself is passed as
                    // the receiver when attaching, so process changes reach this single shared
                    // buffer.
                    RecipeData recipeData = recipeDataManager.GetOrAddRecipeData(ServerSideConstants.ClientId, recipe);
                    await recipeData.AttachToVariablesAsync(this, variableConnectionManager).ConfigureAwait(false);
                }
            }

            return RemServerRuntimeStatus.Started;
        }

        protected async override Task<RemServerRuntimeStatus> OnDeactivateAsync()
        {
            return await base.OnDeactivateAsync();
        }

        protected async override Task<RemServerRuntimeStatus> OnExitAsync()
        {
            return RemServerRuntimeStatus.OnExit;
        }

        /// <summary>
        /// Only enabled recipes are listed, in configuration order.
        /// </summary>
        public Task<string[]> GetRecipeClassesAsync()
        {
            return Task.FromResult(System.Recipes.Where(recipe => recipe.Enabled).Select(recipe => recipe.Name).ToArray());
        }

        /// <summary>
        /// The output array runs parallel to classNames. A null name, an unknown class or a
        /// disabled class each yields a null slot. Example: ["A", null, "Off"] with A enabled and
        /// Off disabled gives [definition of A, null, null]. A null input array returns null.
        /// </summary>
        public Task<RemRecipeClassDefinition[]> GetRecipeClassDefinitionsAsync(string[] classNames)
        {
            if (classNames is null)
            {
                return Task.FromResult((RemRecipeClassDefinition[])null);
            }
            return Task.FromResult(classNames.Select(className =>
            {
                if (className == null)
                {
                    return null;
                }

                Recipe recipe = System.Recipes.GetValueOrDefault(className);

                if (recipe == null || !recipe.Enabled)
                {
                    return null;
                }

                RemRecipeClassDefinition result = new RemRecipeClassDefinition
                {
                    Name = className,
                    MemberDefinitions = recipe.Items?
                            .Where(i => i.Enabled)
                            .Select(item => new RemRecipeMemberDefinition
                            {
                                VariableFullName = item.Name,
                                SortIndex = item.SortIndex,
                                Comment = item.Comment,
                                LocalizableText = item.NameTextId,
                                DefaultValue = item.DefaultValue
                            }).ToArray()
                };

                result.IncludeSubRecipesInStorage = recipe.IncludeSubRecipesInFile;

                // Same rule for sub recipes: disabled entries are dropped, and a null list gives
                // null SubClasses.
                result.SubClasses = recipe.SubRecipes?
                    .Where(s => s.Enabled)
                    .Select(sr => new RemRecipeSubClassDefinition
                    {
                        Name = sr.RecipeName,
                        RecipeFileNameVariableFullName = sr.RecipeFileNameVariableFullName,
                        SortIndex = sr.SortIndex,
                        Comment = sr.Comment
                    }).ToArray();

                result.LocalizableText = recipe.NameTextId;
                result.Comment = recipe.Comment;

                // This reports the runtime set built in OnInitAsync, which also counts classes
                // with trigger variables or a server-side parent, not just the recipe's own flag.
                result.IsServerSideRecipe = IsServerSideRecipe(recipe);
                result.SaveRecipeValueChanges = recipe.SaveRecipeValueChanges;
                result.ReadValuesOnProcessChange = recipe.GetValuesFromProcessOnChange;
                result.SaveRecipeValuesOnChange = recipe.SaveRecipeValuesOnChange;
                result.InitialRecipeDescription = recipe.InitialRecipeDescription;
                result.LoadOnStartup = recipe.LoadOnStartup;
                result.SetRecipeValuesToProcessOnChange = recipe.SetRecipeValuesToProcessOnChange;
                result.LoggingCategoryName = recipe.LoggingCategoryName;
                return result;
            }).ToArray());
        }

        /// <summary>
        /// This returns false for every recipe until OnInitAsync has filled serverSideRecipes.
        /// </summary>
        public bool IsServerSideRecipe(Recipe recipe)
        {
             return serverSideRecipes.Contains(recipe.Name);
        }

        /// <summary>
        /// Picks whose buffer an operation uses. Server-side classes share one buffer under
        /// ServerSideConstants.ClientId, while all other classes use the calling client's id.
        /// Example: two clients calling on a server-side class reach the same buffer.
        /// </summary>
        internal Guid GetDataOwner(string recipeClassName, ExecutingUserInfo executingUserInfo)
        {
            if (serverSideRecipes.Contains(recipeClassName))
            {
                return ServerSideConstants.ClientId;
            }
            return executingUserInfo.ClientId;
        }

        /// <summary>
        /// Builds a failure result carrying only the class name and error; SubRecipesData stays
        /// unset. The overload below does the same from a Recipe.
        /// </summary>
        private static RemRecipeActionAsyncResult RecipeActionAsyncResultError(string className, RemRecipeActionSuccess result)
        {
            return new RemRecipeActionAsyncResult
            {
                Data = new RemRecipeResultData
                {
                    Class = className,
                    Error = result,
                },
            };
        }

        private static RemRecipeActionAsyncResult RecipeActionAsyncResultError(Recipe recipe, RemRecipeActionSuccess result)
        {
            return new RemRecipeActionAsyncResult
            {
                Data = new RemRecipeResultData
                {
                    Class = recipe.Name,
                    Error = result,
                },
            };
        }

        /// <summary>
        /// Runs the whole set under recipeLock for the calling client. If the lock cannot be taken,
        /// Locked is returned and nothing is written. An unresolved class returns NoRecipeClass
        /// before any lock is attempted.
        /// </summary>
        public async Task<RemRecipeActionAsyncResult> SetRecipeAsync(ExecutingUserInfo executingUserInfo, string className)
        {
            using (TraceSource.GetTracker(RecipeSystemTraceGroups.FunctionCalls, $"{nameof(RecipeServer)}.{nameof(SetRecipeAsync)}"))
            {
                if (!TryGetInternalRecipeDefinition(className, out Recipe recipe, true))
                {
                    return RecipeActionAsyncResultError(className, RemRecipeActionSuccess.NoRecipeClass);
                }

                (bool success, RemRecipeActionAsyncResult result) = await recipeLock.TryInvokeLockedAsync(
                    recipe, executingUserInfo.ClientId, () => SetRecipeInternalAsync(executingUserInfo, recipe)).ConfigureAwait(false);
                if (!success)
                {
                    return RecipeActionAsyncResultError(className, RemRecipeActionSuccess.Locked);
                }

                return result;
            }
        }

        /// <summary>
        /// recipeDataManager.SetAsync returns the buffer used plus per-member errors. A null buffer
        /// means there is nothing to write and gives NoBufferedValues. The main result is built
        /// first and the sub recipes are handled after it, all using the same buffer.
        /// </summary>
        private async Task<RemRecipeActionAsyncResult> SetRecipeInternalAsync(ExecutingUserInfo executingUserInfo, Recipe recipe)
        {
            try
            {
                (RecipeData recipeInfo, RemRecipeMemberResult[] errors) = await recipeDataManager.SetAsync(executingUserInfo, recipe.Name).ConfigureAwait(false);

                if (recipeInfo is null)
                {
                    return RecipeActionAsyncResultError(recipe, RemRecipeActionSuccess.NoBufferedValues);
                }

                var result = new RemRecipeActionAsyncResult
                {
                    Data = await OnRecipeSetToProcessAsync(executingUserInfo, recipeInfo.GetBufferInfo(), recipe, errors).ConfigureAwait(false)
                };

                // Sub recipes are visited only when the list has entries, so a recipe without sub
                // recipes returns with SubRecipesData unset.
                if (recipe.SubRecipes.IsNotNullOrEmpty())
                {
                    result.SubRecipesData = await CallInSubRecipesAsync(
                        executingUserInfo,
                        recipe.SubRecipes,
                        recipeInfo,
                        (re, su, ri) => SetRecipeInSubRecipeAsync(executingUserInfo, ri, re, su)).ConfigureAwait(false);
                }

                return result;
            }
            catch (ArgumentException)
            {
                return RecipeActionAsyncResultError(recipe, RemRecipeActionSuccess.UnknownError);
            }
            catch (Exception ex)
            {
                TraceSource.LogUnknownException(ex, RecipeSystemTraceGroups.Set);
                return RecipeActionAsyncResultError(recipe, RemRecipeActionSuccess.UnknownError);
            }
        }

        /// <summary>
        /// The result starts as UnknownError, so any path that does not overwrite it reports that
        /// value. Unlike Set, the lock is taken only for server-side classes, because only those
        /// share a buffer between clients.
        /// </summary>
        public async Task<RemRecipeActionAsyncResult> GetRecipeAsync(ExecutingUserInfo executingUserInfo, string className)
        {
            RemRecipeActionAsyncResult result = new RemRecipeActionAsyncResult
            {
                Data = new RemRecipeResultData
                {
                    Class = className,
                    Error = RemRecipeActionSuccess.UnknownError
                },
            };
            if (!TryGetInternalRecipeDefinition(className, out Recipe recipe, true))
            {
                result.Data.Error = RemRecipeActionSuccess.NoRecipeClass;
                return result;
            }

            bool isServerSideRecipe = IsServerSideRecipe(recipe);
            if (isServerSideRecipe)
            {
                // The lock is taken by the caller's client id, and the finally block below
                // releases it with the same id.
                if(!await recipeLock.TryLockRecipeAsync(recipe, executingUserInfo.ClientId).ConfigureAwait(false))
                {
                    result.Data.Error = RemRecipeActionSuccess.Locked;
                    return result;
                }
            }
            try
            {
                 (RecipeData bufferInfo, RemRecipeMemberResult[] errors) = await recipeDataManager.GetAsync(executingUserInfo, recipe).ConfigureAwait(false);

                // This replaces result.Data. If a later step throws, the catch blocks set the
                // error on this new data object.
                result.Data = await OnRecipeGetToBufferAsync(executingUserInfo, bufferInfo.GetBufferInfo(), recipe, errors).ConfigureAwait(false);
                result.SubRecipesData = await CallInSubRecipesAsync(
                    executingUserInfo,
                    recipe.SubRecipes,
                    bufferInfo,
                    (re, su, ri) => GetRecipeInSubRecipeAsync(executingUserInfo, ri, re, su)).ConfigureAwait(false);
            }
            catch (ArgumentException)
            {
                result.Data.Error = RemRecipeActionSuccess.UnknownError;
            }
            catch (Exception ex)
            {
                TraceSource.LogUnknownException(ex, RecipeSystemTraceGroups.Get);
                result.Data.Error = RemRecipeActionSuccess.UnknownError;
            }
            finally
            {
                // serverSideRecipes does not change after initialization, so this check gives the
                // same answer as the one used when locking. A taken lock is always released here.
                if (IsServerSideRecipe(recipe))
                {
                    await recipeLock.UnlockRecipeAsync(className, executingUserInfo.ClientId, false).ConfigureAwait(false);
                }
            }
            // This is reached for every attempt that got past the class lookup and lock, whether
            // it succeeded or not. The early NoRecipeClass and Locked returns are not logged.
            Log.Invoke(recipe?.LoggingCategoryName, manager => manager.RecipeReadFromPLC(executingUserInfo.MachineName, executingUserInfo.UserName,
                executingUserInfo.ClientId.ToString(), className, recipe?.LocalizableName, result.Data.Error.ToString()));
            return result;
        }
    }
}
