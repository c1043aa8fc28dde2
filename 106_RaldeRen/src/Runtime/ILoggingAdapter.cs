namespace RaldeRen.Runtime
{
	using System;
	using System.Threading.Tasks;
	using RaldeRen.Communication.NetCommand;
	using RaldeRen.RemoteService;
	using RaldeRen.RuntimeManagement;

	/// <summary>
	/// Defines the adapter for the logging service.
	/// </summary>
	public interface ILoggingAdapter
	{
		/// <summary>
		/// Gets the log category full names asynchronously.
		///
		/// If the logging service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<string[]> GetLogCategoryFullNamesAsync(RemClientInformation clientInfo);

		/// <summary>
		/// Gets the log event names asynchronously.
		///
		/// If the logging service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<string[]> GetLogEventNamesAsync(RemClientInformation clientInfo, string categoryFullName);

		/// <summary>
		/// Gets the log categories from the specified server asynchronously.
		///
		/// If the logging service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemLoggingCategory[]> GetLogCategoriesAsync(RemClientInformation clientInfo, string[] categoryFullNames);

		/// <summary>
		/// Gets a <see cref="RemEventCollection"/> for the given log events from the specified server
		/// asynchronously.
		///
		/// If the name doesn't exist an exception will be thrown.
		/// If the logging service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemEventCollection> GetLogEventsAsync(RemClientInformation clientInfo, string categoryFullName, string[] eventNames);

		/// <summary>
		/// Adds a log category to the specified server asynchronously. If a category with the same name exists,
		/// it will be replaced. If <paramref name="store"/> is true, store the defined category.
		/// The data will continue to be present after a restart of the server.
		/// If <paramref name="store"/> is false, the category is only valid for the duration of the server run.\n\n
		///
		/// If the logging service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> AddLogCategoryAsync(RemClientInformation clientInfo, RemLoggingCategoryDefinition logCategory, bool store);

		/// <summary>
		/// Adds a set of log events to the specified server asynchronously.
		/// Note that categories have to be added first for an event to be used.
		/// Therefore the events should be added after the categories.
		/// Any existing event with the same name will be replaced in its position, un-stored events will
		/// not be changed.
		/// If <paramref name="store"/> is true, store the defined events. The data will continue to be
		/// present after a restart of the server.
		/// If <paramref name="store"/> is false, the data is only valid for the duration of the server run.
		///
		/// If the logging service was closed the returned Task will end in RemoteServiceClosedException.\n\n
		/// </summary>
		Task<bool> AddLogEventsAsync(RemClientInformation clientInfo, RemEventCollection logEvents, bool store);

		/// <summary>
		/// Gets a structure, which contains the activation properties for the category from the specified server asynchronously.
		///
		/// If the logging service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemCategoryActivation> GetLogCategoryActivationAsync(RemClientInformation clientInfo, string categoryFullName);

		/// <summary>
		/// Gets a collection, which contains the activation properties of the given log events from the specified
		/// server asynchronously.
		///
		/// If the name of an event doesn't exist it will be ignored.
		/// If the logging service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemEventActivationCollection> GetLogEventActivationsAsync(RemClientInformation clientInfo, string categoryFullName, string[] eventNames);

		/// <summary>
		/// Sets the log activation properties of categories or events on the specified server asynchronously.
		/// If <paramref name="store"/> is true, store the defined log categories and events.
		/// The data will continue to be present after a restart of the server.
		/// If <paramref name="store"/> is false, the data is only valid for the duration of the server run.
		///
		/// If the logging service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> SetLogActivationsAsync(RemClientInformation clientInfo, RemLogActivation[] activations, bool store);

		/// <summary>
		/// Notifies of modifications to a logging event.
		/// </summary>
		event EventHandler<RemLoggingEventsModifiedEventArgs> LoggingEventsModified;

		/// <summary>
		/// Notifies of modifications to a logging category.
		/// </summary>
		event EventHandler<RemLoggingCategoryModifiedEventArgs> LoggingCategoriesModified;

		/// <summary>
		/// Logs the specified array of log events on the specified server. If the name of a category or event doesn't
		/// exist, the event will be ignored and its appropriate member of the returned structure will be false.
		///
		/// If the logging service was closed the returned Task will not end in RemoteServiceClosedException.
		/// </summary>
		Task<RemLogSuccess[]> LogAsync(RemClientInformation clientInfo, RemLoggingEntry[] logEntries);

		/// <summary>
		/// Gets an array of logged events from the specified server. The returned array is sorted
		/// ascending by receptiontimestamp respectively in the order the log entries were logged.
		///
		/// If the logging service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<IDynamicReadOnlyStream<RemHistoricalLoggingEntry>> GetHistoricalLogDataAsync(RemClientInformation clientInfo, RemClause[] filter);

		/// <summary>
		/// Gets the notes of the specified log file filtered by the specified filter asynchronously.
		///
		/// If the logging service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<RemHistoricalNote[]> GetLogNotesAsync(RemClientInformation clientInfo, RemStorage logFile, RemClause[] filter);

		/// <summary>
		/// Adds a new note to the log specified by the Historical log file name <paramref name="logFile"/> and
		/// the Historical log id <paramref name="historicalLogId"/> asynchronously and returns the id of the log note.
		///
		/// If the logging service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<int> AddLogNoteAsync(RemClientInformation clientInfo, RemStorage logFile, int historicalLogId, DateTimeOffset timestamp, string noteText);

		/// <summary>
		/// Changes the text of the log note specified by the Historical log file name <paramref name="logFile"/> and
		/// the ID of the note <paramref name="noteId"/> asynchronously.
		///
		/// If the logging service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> ChangeLogNoteAsync(RemClientInformation clientInfo, RemStorage logFile, int noteId, string noteText);

		/// <summary>
		/// Removes the log note specified by the Historical log file name and the ID of the note
		/// asynchronously.
		///
		/// If the logging service was closed the returned Task will end in RemoteServiceClosedException.
		/// </summary>
		Task<bool> RemoveLogNoteAsync(RemClientInformation clientInfo, RemStorage logFile, int noteId);
	}
}
