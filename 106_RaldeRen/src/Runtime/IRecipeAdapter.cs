namespace RaldeRen.Runtime
{
	using System;
	using System.Threading.Tasks;
	using RaldeRen.RemoteService;
	using RaldeRen.RuntimeManagement;

	/// <summary>
	/// Defines the adapter for the recipe service.
	/// </summary>
	public interface IRecipeAdapter
	{
		/// <summary>
		/// Adds a note to the specified recipe class asynchronously, indicating information about the recipe.\n\n
		///
		/// If the recipe service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<int> AddRecipeNoteAsync(RemClientInformation clientInfo, string strClass, DateTimeOffset dtTimestamp, string strNote);

		/// <summary>
		/// Clears the status of all unconfirmed acknowledgable recipe definition changes on the specified server and specified recipe class
		/// asynchronously.\n
		/// strClass may contain wildcard characters: the asterisk (*) and question mark (?).
		///
		/// If the recipe service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> ClearRecipeChangesAsync(RemClientInformation clientInfo, string strClass);

		/// <summary>
		/// Clears all recipe notes of the specified recipe class on the specified server asynchronously.\n
		/// strClass may contain wildcard characters: the asterisk (*) and question mark (?).
		///
		/// If the recipe service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> ClearRecipeNotesAsync(RemClientInformation clientInfo, string strClass);

		/// <summary>
		/// Registers a handler that is to be called asynchronously each time the note information of a recipe class is changed.
		/// </summary>
		Task<bool> RegisterRecipeNotesChangedHandler(RemClientInformation clientInfo, Action<RemRecipeNotesChange[]> recipeNotesChangedAction);

		/// <summary>
		/// Unregisters a handler that is registered by <see cref="RegisterRecipeNotesChangedHandler"/>.
		/// If the recipe service was shut down the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> UnregisterRecipeNotesChangedHandler(RemClientInformation clientInfo);

		/// <summary>
		/// Gets the names of the recipe classes from the specified server asynchronously.\n\n
		///
		/// If the recipe service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<string[]> GetRecipeClassesAsync(RemClientInformation clientInfo);

		/// <summary>
		/// Gets the infos of the parameters of the specified recipe class names from the specified recipe class
		/// asynchronously.\n\n
		///
		/// If the recipe service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemRecipeClassDefinition[]> GetRecipeClassDefinitionsAsync(RemClientInformation clientInfo, string[] classNames);

		/// <summary>
		/// Gets information about changes that have occurred to the member names of the specified recipe class
		/// from the specified recipe class declaration, member values file filtered by the specified filters
		/// asynchronously.\n\n
		///
		/// If the recipe service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemRecipeChange[]> GetRecipeChangesAsync(RemClientInformation clientInfo, string className, string fileName, RemClause[] filterClauses);

		/// <summary>
		/// Gets A RemRecipeFileInfo structure for each specified value recipe file that is stored for the specified recipe
		/// class from the specified server in date-descended order asynchronously.\n\n
		///
		/// If the recipe service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemRecipeFileInfo[]> GetRecipeFileInfosAsync(RemClientInformation clientInfo, string className, string[] strFile);

		/// <summary>
		/// Gets the locked state of the specified recipe class asynchronously.\n\n
		///
		/// If the recipe service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemRecipeLockInfo> GetRecipeLockStateAsync(RemClientInformation clientInfo, string className);

		/// <summary>
		/// Gets the infos of the specified recipe notes from the specified server asynchronously,
		/// filtered by the specified filter clauses.
		///
		/// If the recipe service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemRecipeNote[]> GetRecipeNotesAsync(RemClientInformation clientInfo, string className, string fileName, RemClause[] filterClauses);

		/// <summary>
		/// Retrieves the infos of the member names of the specified recipe class from the specified server
		/// asynchronously.\n\n
		///
		/// If the recipe service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemRecipeValue[]> GetRecipeValuesAsync(RemClientInformation clientInfo, string className, string[] memberNames);

		/// <summary>
		/// Gets the values of the given members of the given recipe class from the given recipe file
		/// asynchronously.\n
		///
		/// If the recipe service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemRecipeValue[]> GetRecipeValuesFromFileAsync(RemClientInformation clientInfo, string className, string fileName, string[] memberNames, bool normalized);

		/// <summary>
		/// Tries to lock the recipe-class <paramref name="strClass"/> on the indicated server exclusively. An unlocked class can be
		/// locked.
		///
		/// If the recipe service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> TryLockRecipeAsync(RemClientInformation clientInfo, string strClass);

		/// <summary>
		/// Removes the note from the specified note class with the specified note text of the indicated server asynchronously.
		///
		/// If the recipe service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> RemoveRecipeNoteAsync(RemClientInformation clientInfo, string strClass, int nNoteId);

		/// <summary>
		/// Removes all locks that were set by the client on the indicated server asynchronously.\n
		///
		/// If the recipe service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> UnlockAllRecipesAsync(RemClientInformation clientInfo);

		/// <summary>
		/// Unlocks the recipe-class <paramref name="strClass"/> on the indicated server. It has to be locked, and the client
		/// can only unlock its own locks.
		///
		/// If the recipe service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> UnlockRecipeAsync(RemClientInformation clientInfo, string strClass, bool bForceUnlock);

		/// <summary>
		/// Tries to lock a recipe-class for exclusive access and to ensure its accessibility. Method of
		/// active usage of locks and primary object handling.\n
		/// Do note that the object will be locked. To unlock the object use <see cref="UnlockRecipeAsync" />.
		///
		/// If the lock is currently not possible SmartObjectTimeoutException is thrown.
		///
		/// If the recipe service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemRecipeLock> LockRecipeAsync(RemClientInformation clientInfo, string className, TimeSpan timeout);

		/// <summary>
		/// Triggers the asynchronous loading of recipe members values stored in a file via pipeline. (Recipe states: Standby or Process)\n
		/// A recipe action is already running or is planned.
		///
		/// If the recipe service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemRecipeActionAsyncResult> LoadValuesFromFileAsync(RemClientInformation clientInfo, string className, string fileName, bool normalized);

		/// <summary>
		/// Triggers the asynchronous setting of recipe member values via process interface. (Recipe states: Standby or Process)\n
		/// A recipe action is already running or is planned.
		///
		/// If the recipe service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemRecipeActionAsyncResult> SetRecipeValuesAsync(RemClientInformation clientInfo, string className, string[] memberNames, object[] values);

		/// <summary>
		/// Triggers the asynchronous resetting of recipe member values to default. (Recipe states: Standby or Process)\n
		/// A recipe action is already running or is planned.
		///
		/// If the recipe service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemRecipeActionAsyncResult> SetDefaultValuesAsync(RemClientInformation clientInfo, string className, RemRecipeDefaultValueSource defaultValueSource, bool recursive);

		/// <summary>
		/// Triggers the asynchronous saving of recipe member values to a file via pipeline. (Recipe states: Standby or Process)\n
		/// A recipe action is already running or is planned.
		///
		/// If the recipe service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemRecipeActionAsyncResult> SaveValuesToFileAsync(RemClientInformation clientInfo, string className, string fileName, string description, bool forceReplace, bool normalized);

		/// <summary>
		/// Triggers the asynchronous sending of recipe file member values via process interface. (Recipe states: Standby or Process)\n
		/// A recipe action is already running or is planned.
		///
		/// If the recipe service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemRecipeActionAsyncResult> SendFileValuesToProcessAsync(RemClientInformation clientInfo, string className, string fileName, bool normalized);

		/// <summary>
		/// Triggers the asynchronous writing of recipe member values via process interface. (Recipe state: Process)\n
		/// A recipe action is already running or is planned.
		///
		/// If the recipe service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemRecipeActionAsyncResult> WriteValuesToProcessAsync(RemClientInformation clientInfo, string className);

		/// <summary>
		/// Triggers the asynchronous reading of recipe member values via process interface.\n
		/// A recipe action is already running or is planned.
		///
		/// If the recipe service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemRecipeActionAsyncResult> ReadValuesFromProcessAsync(RemClientInformation clientInfo, string className);

		/// <summary>
		/// The event is fired when the lock of a recipe-class has changed.
		/// </summary>
		event EventHandler<RemRecipeLockChangedEventArgs> RecipeLockChanged;

		/// <summary>
		/// Gets the information of recipe classes from the specified server asynchronously.\n\n
		///
		/// If the recipe service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemRecipeClassInfo[]> GetRecipeClassInfosAsync(RemClientInformation clientInfo, string[] recipeClasses);

		/// <summary>
		/// Registers a handler that is to be called each time the recipe buffer of a recipe class is changed.
		/// </summary>
		Task<bool> RegisterRecipeBufferCallbackHandler(RemClientInformation clientInfo, Action<RemRecipeCallbackData[]> recipeBufferChangedAction);

		/// <summary>
		/// Unregisters a handler that is registered by <see cref="RegisterRecipeBufferCallbackHandler"/>.
		/// </summary>
		Task<bool> UnregisterRecipeBufferCallbackHandler(RemClientInformation clientInfo);
	}
}
