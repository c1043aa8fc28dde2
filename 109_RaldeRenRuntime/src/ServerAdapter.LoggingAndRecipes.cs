/*
 * Exposes the adapter's logging and recipe operations to remote clients by handing each request to
 * one of the adapter's backing servers: logging for log activations, entries, history and notes;
 * recipeLock for per-class locks; recipeServer for recipe values, files, classes and change
 * records; recipeNotes for recipe notes. Almost every public method is a single call through a
 * shared helper such as CallRuntimeFunctionAsync, CallHistoricalStorageHandlerFunction or
 * CallNotesStorageHandlerFunction, with a lambda that runs against the chosen server and the
 * method's own name as a label. The caller's identity reaches the servers either as user info
 * built by ToExecutingUserInfo with userManager or as the raw ClientId. Events raised by the
 * logging and recipe-lock servers are re-raised to the adapter's subscribers through ForwardEvent.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RaldeRen.Collections;
using RaldeRen.Communication.NetCommand;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.AlarmServer;
using RaldeRen.Runtime.LoggingServer;
using RaldeRen.Runtime.RecipeServer;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.Runtime.UserManagerServer;
using RaldeRen.RuntimeHost;
using RaldeRen.RuntimeManagement;
using RaldeRen.RuntimeManagement.Diagnostics;

namespace RaldeRen.Runtime
{
	public sealed partial class ServerAdapter : IServerAdapter, IProjectAdapter, IStorageHandlerManagerAdapter, IVariablesAdapter, ILanguageAdapter, IAlarmAdapter, ITrendAdapter, IRecipeAdapter, IUserManagementAdapter, ILoggingAdapter, IAdapterProjectDataBase, IRuntimeControlExecution, ILocalServerAdapter, IDisposable, IServerAdapterDebugTrace, IServerProjectDiagnostics, IVariablesDiagnostics, IDataAccessDiagnostics, IAlarmDiagnostics, IDeviceDriverDiagnostics, IServerProjectDiagnosticsAsync, IVariablesDiagnosticsAsync, IDataAccessDiagnosticsAsync, IAlarmDiagnosticsAsync, IDeviceDriverDiagnosticsAsync
	{
		#region Logging View

		

		public Task<RemCategoryActivation> GetLogCategoryActivationAsync(RemClientInformation clientInfo, string categoryFullName)
		{
			// Looks up the activation of one logging category by its full name on the logging
			// server and returns that result directly.
			return CallRuntimeFunctionAsync(logging, (runtime) => runtime.GetCategoryActivationAsync(categoryFullName), nameof(GetLogCategoryActivationAsync));
		}

		public async Task<bool> SetLogActivationsAsync(RemClientInformation clientInfo, RemLogActivation[] activations, bool store)
		{
			// Starts one SetLoggingActivationsAsync call per activation, all running at once under
			// Task.WhenAll, then reduces the returned flags with All. The result is true only if
			// every call reported true: flags [true, false, true] give false. An empty activations
			// array gives true, because All over no elements is true. Each call carries the same
			// executing user and store flag.
			return (await CallRuntimeFunctionAsync(logging, (runtime) => Task.WhenAll(activations.Select(activation => runtime.SetLoggingActivationsAsync(clientInfo.ToExecutingUserInfo(userManager), activation, store))), nameof(SetLogActivationsAsync))).All(a => a);
		}

		public Task<RemLogSuccess[]> LogAsync(RemClientInformation clientInfo, RemLoggingEntry[] logEntries)
		{
			// Sends the whole batch of entries in one call along with the executing user, and
			// returns the per-entry success array that the logging server produces.
			return CallRuntimeFunctionAsync(logging, (runtime) => runtime.LogAsync(clientInfo.ToExecutingUserInfo(userManager), logEntries), nameof(LogAsync));
		}

		public Task<IDynamicReadOnlyStream<RemHistoricalLoggingEntry>> GetHistoricalLogDataAsync(RemClientInformation clientInfo, RemClause[] filter)
		{
			// Queries the logging server's historical storage handler for stored entries that
			// match the filter clauses. The handler also receives -1, a comparer for
			// RemHistoricalLoggingEntry from runtimeHost, and CancellationToken.None, so the query
			// cannot be cancelled from here. The result is a dynamic read-only stream, not an
			// array.
			return CallHistoricalStorageHandlerFunction<ILoggingServer, IHistoricalLoggingStorageHandler, IDynamicReadOnlyStream<RemHistoricalLoggingEntry>>(logging, null, clientInfo, (storageHandler) => storageHandler.GetStoredEntriesAsync(-1, filter, runtimeHost.GetComparer<RemHistoricalLoggingEntry>(), CancellationToken.None), nameof(GetHistoricalLogDataAsync));
		}

		public Task<RemHistoricalNote[]> GetLogNotesAsync(RemClientInformation clientInfo, RemStorage logFile, RemClause[] dataFilter)
		{
			// Notes are addressed by the storage's Name, so the RemStorage object counts here only
			// through that string.
			return CallNotesStorageHandlerFunction(logging, (runtime) => runtime.GetNotesAsync(logFile.Name, dataFilter), nameof(GetLogNotesAsync));
		}
		public Task<int> AddLogNoteAsync(RemClientInformation clientInfo, RemStorage logFile, int historicalLogId, DateTimeOffset timestamp, string noteText)
		{
			// Builds the note from the client-supplied CurrentUser and MachineName, not from user
			// info resolved through userManager. The int returned by AddNoteAsync is passed back
			// unchanged.
			return CallNotesStorageHandlerFunction(logging, (runtime) => runtime.AddNoteAsync(logFile.Name, new StorableNote
			{
				HistoricalId = historicalLogId,
				UserName = clientInfo.CurrentUser,
				MachineName = clientInfo.MachineName,
				Timestamp = timestamp,
				Text = noteText
			}), nameof(AddLogNoteAsync));
		}

		public Task<bool> ChangeLogNoteAsync(RemClientInformation clientInfo, RemStorage logFile, int noteId, string noteText)
		{
			// Replaces the text of the note identified by noteId in the named log storage.
			return CallNotesStorageHandlerFunction(logging, (runtime) => runtime.ChangeNoteAsync(logFile.Name, noteId, noteText), nameof(ChangeLogNoteAsync));
		}
		public Task<bool> RemoveLogNoteAsync(RemClientInformation clientInfo, RemStorage logFile, int noteId)
		{
			// Removes the note identified by noteId from the named log storage and returns the
			// storage handler's success flag.
			return CallNotesStorageHandlerFunction(logging, (runtime) => runtime.RemoveNoteAsync(logFile.Name, noteId), nameof(RemoveLogNoteAsync));
		}

		/// <summary>
		/// Raised only through logging_LoggingEventsModified below, which passes on the logging
		/// server's event arguments.
		/// </summary>
		public event EventHandler<RemLoggingEventsModifiedEventArgs> LoggingEventsModified;
		public event EventHandler<RemLoggingCategoryModifiedEventArgs> LoggingCategoriesModified;

		/// <summary>
		/// Re-raises the logging server's category change on LoggingCategoriesModified. The lambda
		/// returns the original args object, so subscribers get the same instance.
		/// </summary>
		private void logging_LoggingCategoryModified(object sender, RemLoggingCategoryModifiedEventArgs e)
		{
			ForwardEvent<RemLoggingCategoryModifiedEventArgs>(LoggingCategoriesModified, () => e, nameof(logging_LoggingCategoryModified));
		}

		private void logging_LoggingEventsModified(object sender, RemLoggingEventsModifiedEventArgs e)
		{
			// Same forwarding as above, for changes to logging events.
			ForwardEvent<RemLoggingEventsModifiedEventArgs>(LoggingEventsModified, () => e, nameof(logging_LoggingEventsModified));
		}

		#endregion

		#region Recipe



		public Task<bool> TryLockRecipeAsync(RemClientInformation clientInfo, string className)
		{
			// Recipe locks are keyed by class name and clientInfo.ClientId, so two requests with
			// the same ClientId count as the same lock holder.
			return CallRuntimeFunctionAsync(recipeLock, (runtime) => runtime.TryLockRecipeAsync(className, clientInfo.ClientId), nameof(TryLockRecipeAsync));
		}

		public Task<RemRecipeLock> LockRecipeAsync(RemClientInformation clientInfo, string className, TimeSpan timeOut)
		{
			// Passes the wait limit timeOut through unchanged to the lock server and returns its
			// RemRecipeLock result.
			return CallRuntimeFunctionAsync(recipeLock, (runtime) => runtime.LockRecipeAsync(className, clientInfo.ClientId, timeOut), nameof(LockRecipeAsync));
		}
		public Task<bool> UnlockRecipeAsync(RemClientInformation clientInfo, string className, bool bForceUnlock)
		{
			// bForceUnlock is forwarded as-is; whether a lock held by another client may be
			// released is decided by the lock server.
			return CallRuntimeFunctionAsync(recipeLock, (runtime) => runtime.UnlockRecipeAsync(className, clientInfo.ClientId, bForceUnlock), nameof(UnlockRecipeAsync));
		}

		public Task<bool> UnlockAllRecipesAsync(RemClientInformation clientInfo)
		{
			// Releases every recipe lock recorded under this ClientId, whatever the class.
			return CallRuntimeFunctionAsync(recipeLock, (runtime) => runtime.UnlockAllRecipesAsync(clientInfo.ClientId), nameof(UnlockAllRecipesAsync));
		}
		public Task<RemRecipeLockInfo> GetRecipeLockStateAsync(RemClientInformation clientInfo, string className)
		{
			// The state query also carries the ClientId, so the returned lock info can depend on
			// which client asks.
			return CallRuntimeFunctionAsync(recipeLock, (runtime) => runtime.GetStateAsync(className,clientInfo.ClientId), nameof(GetRecipeLockStateAsync));
		}

		#region File

		public Task<RemRecipeActionAsyncResult> LoadValuesFromFileAsync(RemClientInformation clientInfo, string className, string fileName, bool normalized)
		{
			// Loads the named recipe file for the class as the executing user; the recipe server
			// returns the action result.
			return CallRuntimeFunctionAsync(recipeServer, (runtime) => runtime.LoadRecipeAsync(clientInfo.ToExecutingUserInfo(userManager), className, fileName),nameof(LoadValuesFromFileAsync));
		}


		public Task<RemRecipeActionAsyncResult> SaveValuesToFileAsync(RemClientInformation clientInfo, string className, string fileName, string description, bool forceReplace, bool normalized)
		{
			// description and forceReplace go to the recipe server together with the target file
			// name.
			return CallRuntimeFunctionAsync(recipeServer, (runtime) => runtime.SaveRecipeAsync(clientInfo.ToExecutingUserInfo(userManager), className, fileName, description, forceReplace), nameof(SaveValuesToFileAsync));
		}


		public Task<RemRecipeActionAsyncResult> SendFileValuesToProcessAsync(RemClientInformation clientInfo, string className, string fileName, bool normalized)
		{
			// Sends the values stored in the named file for the class to the process, running as
			// the executing user.
			return CallRuntimeFunctionAsync(recipeServer, (runtime) => runtime.SendRecipeAsync(clientInfo.ToExecutingUserInfo(userManager), className, fileName), nameof(SendFileValuesToProcessAsync));
		}

		#endregion

		#region VariablesArray
		public Task<RemRecipeActionAsyncResult> WriteValuesToProcessAsync(RemClientInformation clientInfo, string className)
		{
			// Writes the class's current recipe values to the process.
			return CallRuntimeFunctionAsync(recipeServer, (runtime) => runtime.SetRecipeAsync(clientInfo.ToExecutingUserInfo(userManager), className), nameof(WriteValuesToProcessAsync));
		}
		public Task<RemRecipeActionAsyncResult> ReadValuesFromProcessAsync(RemClientInformation clientInfo, string className)
		{
			// Reads the class's values back from the process into the recipe.
			return CallRuntimeFunctionAsync(recipeServer, (runtime) => runtime.GetRecipeAsync(clientInfo.ToExecutingUserInfo(userManager), className), nameof(ReadValuesFromProcessAsync));
		}

		public Task<RemRecipeActionAsyncResult> SetRecipeValuesAsync(RemClientInformation clientInfo, string className, string[] variableNames, object[] values)
		{
			// Rejects null arrays and arrays of different lengths before contacting the server.
			// For example, 3 names with 2 values give an InvalidParameter result for this class
			// without any server call.
			if (variableNames == null || values == null || variableNames.Length != values.Length)
			{
				return Task.FromResult(new RemRecipeActionAsyncResult
				{
					Data = new RemRecipeResultData { Class = className, Error = RemRecipeActionSuccess.InvalidParameter },
				});
			}
			// Zip pairs names and values by position into tuples: names ["A","B"] with values
			// [1,2] give [("A",1),("B",2)]. The length check above ensures no entry is dropped.
			return CallRuntimeFunctionAsync(recipeServer, (runtime) => runtime.SetRecipeValuesAsync(clientInfo.ToExecutingUserInfo(userManager), className,
				Enumerable.Zip(variableNames, values, (n, o) => (n, o)).ToArray()
				), nameof(SetRecipeValuesAsync));
		}
		public Task<RemRecipeValue[]> GetRecipeValuesAsync(RemClientInformation clientInfo, string className, string[] variableNames)
		{
			// Reads the named variables of the class as the executing user.
			return CallRuntimeFunctionAsync(recipeServer, (runtime) => runtime.GetRecipeValuesAsync(clientInfo.ToExecutingUserInfo(userManager), className, variableNames), nameof(GetRecipeValuesAsync));
		}

		public Task<RemRecipeValue[]> GetRecipeValuesFromFileAsync(RemClientInformation clientInfo, string className, string fileName, string[] variableNames, bool normalized)
		{
			// Unlike the other value reads, this request passes no user info; only the class, file
			// and variable names reach the server.
			return CallRuntimeFunctionAsync(recipeServer, (runtime) => runtime.GetRecipeValuesFromFileAsync(className, fileName, variableNames), nameof(GetRecipeValuesFromFileAsync));
		}

		public Task<RemRecipeActionAsyncResult> SetDefaultValuesAsync(RemClientInformation clientInfo, string className, RemRecipeDefaultValueSource defaultValueSource, bool recursive)
		{
			// defaultValueSource and recursive are passed unchanged, together with the executing
			// user.
			return CallRuntimeFunctionAsync(recipeServer, (runtime) => runtime.SetDefaultValuesAsync(clientInfo.ToExecutingUserInfo(userManager), className, defaultValueSource, recursive), nameof(SetDefaultValuesAsync));
		}

		#endregion
		#region RuntimeManagement
		public Task<RemRecipeClassDefinition[]> GetRecipeClassDefinitionsAsync(RemClientInformation clientInfo, string[] classNames)
		{
			// Returns the class definitions for the requested class names.
			return CallRuntimeFunctionAsync(recipeServer, (runtime) => runtime.GetRecipeClassDefinitionsAsync(classNames), nameof(GetRecipeClassDefinitionsAsync));
		}
		public Task<string[]> GetRecipeClassesAsync(RemClientInformation clientInfo)
		{
			// The type arguments are written out explicitly here, unlike in the neighbouring
			// calls.
			return CallRuntimeFunctionAsync<IRecipeServer, string[]>(recipeServer, (runtime) => runtime.GetRecipeClassesAsync(), nameof(GetRecipeClassesAsync));
		}
		public Task<RemRecipeFileInfo[]> GetRecipeFileInfosAsync(RemClientInformation clientInfo, string className, string[] strFiles)
		{
			// Returns file info for the given file names of the class.
			return CallRuntimeFunctionAsync(recipeServer, (runtime) => runtime.GetRecipeInfosAsync(className, strFiles), nameof(GetRecipeFileInfosAsync));
		}

		#endregion

		#region Notes
		public Task<int> AddRecipeNoteAsync(RemClientInformation clientInfo, string className, System.DateTimeOffset dtTimestamp, string strNote)
		{
			// Recipe notes go to the separate recipeNotes server; the note carries the executing
			// user, the caller's timestamp and the text, and the new note's int is returned.
			return CallRuntimeFunctionAsync(recipeNotes, (runtime) => runtime.AddRecipeNoteAsync(clientInfo.ToExecutingUserInfo(userManager), className, dtTimestamp, strNote), nameof(AddRecipeNoteAsync));
		}

		public Task<bool> RemoveRecipeNoteAsync(RemClientInformation clientInfo, string className, int nNoteID)
		{
			// Removes the note with id nNoteID from the class.
			return CallRuntimeFunctionAsync(recipeNotes, (runtime) => runtime.RemoveRecipeNoteAsync(clientInfo.ToExecutingUserInfo(userManager), className, nNoteID), nameof(RemoveRecipeNoteAsync));
		}

		public Task<bool> ClearRecipeNotesAsync(RemClientInformation clientInfo, string className)
		{
			// Clears all notes of the class as the executing user.
			return CallRuntimeFunctionAsync(recipeNotes, (runtime) => runtime.ClearRecipeNotesAsync(clientInfo.ToExecutingUserInfo(userManager), className), nameof(ClearRecipeNotesAsync));
		}

		public Task<RemRecipeNote[]> GetRecipeNotesAsync(RemClientInformation clientInfo, string className, string fileName, RemClause[] filterClauses)
		{			
			// Reads notes from the named recipe file, filtered by the clauses.
			return CallRuntimeFunctionAsync(recipeNotes, (runtime) => runtime.GetRecipeNotesFromFileAsync(clientInfo.ToExecutingUserInfo(userManager), className, fileName, filterClauses), nameof(GetRecipeNotesAsync));
		}
		#endregion

		#region Ändeungen
		public Task<bool> ClearRecipeChangesAsync(RemClientInformation clientInfo, string className)
		{
			// Recipe change records are kept by recipeServer, not recipeNotes; this clears them
			// for the class.
			return CallRuntimeFunctionAsync(recipeServer, (runtime) => runtime.ClearRecipeChangesAsync(clientInfo.ToExecutingUserInfo(userManager), className), nameof(ClearRecipeChangesAsync));
		}
		public Task<RemRecipeChange[]> GetRecipeChangesAsync(RemClientInformation clientInfo, string className, string strFile, RemClause[] filterClauses)
		{
			// Returns the change records for the class and file that match the filter clauses.
			return CallRuntimeFunctionAsync(recipeServer, (runtime) => runtime.GetRecipeChangesAsync(clientInfo.ToExecutingUserInfo(userManager), className, strFile, filterClauses), nameof(GetRecipeChangesAsync));
		}
		#endregion

		/// <summary>
		/// Re-raises lock-state changes from the recipe-lock server on RecipeLockChanged, passing
		/// on the original args.
		/// </summary>
		private void recipeLock_StateChanged(object sender, RemRecipeLockChangedEventArgs e)
		{
			ForwardEvent(RecipeLockChanged, () => e, nameof(recipeLock_StateChanged));
		}

		/// <summary>
		/// Raised only through recipeLock_StateChanged above.
		/// </summary>
		public event EventHandler<RemRecipeLockChangedEventArgs> RecipeLockChanged;

		#region Recipe Management Rest

		/// <summary>
		/// Returns info for the requested recipe classes.
		/// </summary>
		public Task<RemRecipeClassInfo[]> GetRecipeClassInfosAsync(RemClientInformation clientInfo, string[] recipeClasses)
		{
			return CallRuntimeFunctionAsync(recipeServer, (runtime) => runtime.GetRecipeClassInfosAsync(recipeClasses), nameof(GetRecipeClassInfosAsync));
		}

		#endregion
		#region Recipe Buffer
		public async Task<bool> RegisterRecipeBufferCallbackHandler(RemClientInformation clientInfo, Action<RemRecipeCallbackData[]> recipeBufferChangedAction)
		{
			// Registers a buffer-change handler under the caller's ClientId. Each callback is
			// wrapped in SafeInvokeAction with the label "RecipeBufferCallback" instead of calling
			// the client's action directly.
			await CallRuntimeActionAsync(recipeServer, (server) => server.RegisterBufferChangedHandlerAsync(clientInfo.ClientId, (vvc) => SafeInvokeAction(vvc, recipeBufferChangedAction, "RecipeBufferCallback")), nameof(RegisterRecipeBufferCallbackHandler));
			// The returned true carries no value from the server; it only means the registration
			// call was awaited without throwing.
			return true;
		}
		#endregion
		#endregion
	}

}
