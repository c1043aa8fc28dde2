using System.Threading.Tasks;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.RemoteService;
using System;

namespace RaldeRen.Runtime.LoggingServer
{
	/// <summary>
	/// This interface defines the logging server interface.
	/// </summary>
	public interface ILoggingServer : IServerWithStorageHandler
	{
		/// <summary>
		/// This method gets all category full names of the server.
		/// </summary>
		/// <returns>The list of names.</returns>
		Task<string[]> GetCategoryFullNamesAsync();

		/// <summary>
		/// This method gets event names of a category.
		/// </summary>
		/// <param name="categoryFullName">The category full name.</param>
		/// <returns>The list of names.</returns>
		Task<string[]> GetEventNamesAsync(string categoryFullName);

		/// <summary>
		/// This event occurs when category had been changed.
		/// </summary>
        event EventHandler<RemLoggingCategoryModifiedEventArgs> LoggingCategoryModified;

        /// <summary>
        /// This event occurs when events of a category had been changed.
        /// </summary>
        event EventHandler<RemLoggingEventsModifiedEventArgs> LoggingEventsModified;

        /// <summary>
        /// This method reads the categories.
        /// </summary>
        /// <param name="categoryFullNames">The category full names to read.</param>
        /// <returns>The categories.</returns>
        Task<RemLoggingCategory[]> GetCategoriesAsync(string[] categoryFullNames);

        /// <summary>
        /// This method reads the category events.
        /// </summary>
        /// <param name="categoryFullName">The category full names to read.</param>
        /// <param name="eventNames">The event names.</param>
        /// <returns>The events.</returns>
        Task<RemEventCollection> GetEventsAsync(string categoryFullName, string[] eventNames);

        /// <summary>
        /// This method adds a new category.
        /// </summary>
        /// <param name="userInfo">The execution user.</param>
        /// <param name="logCategory">The category to add</param>
        /// <param name="store">True if the category should be saved to the file, false otherwise.</param>
        /// <returns>True if the category was created, false otherwise.</returns>
        Task<bool> AddCategoryAsync(ExecutingUserInfo userInfo, RemLoggingCategoryDefinition logCategory, bool store);

        /// <summary>
        /// This method adds the new events.
        /// </summary>
        /// <param name="userInfo">The execution user.</param>
        /// <param name="categoryFullName">The category full name to add the events.</param>
        /// <param name="logEvents">The category events.</param>
        /// <param name="store">True if the category should be saved to the file, false otherwise.</param>
        /// <returns>True if the events was created, false otherwise.</returns>
        Task<bool> AddEventsAsync(ExecutingUserInfo userInfo, string categoryFullName, RemLoggingEvent[] logEvents, bool store);

        /// <summary>
        /// This method gets the event activations.
        /// </summary>
        /// <param name="categoryFullName">The category full name of events.</param>
        /// <param name="eventNames">The event names.</param>
        /// <returns>The states.</returns>
        Task<RemEventActivationCollection> GetEventActivationsAsync(string categoryFullName, string[] eventNames);

        /// <summary>
        /// This method gets the category activation of specific category.
        /// </summary>
        /// <param name="categoryFullName">The category full name.</param>
        /// <returns>The category activation.</returns>
        Task<RemCategoryActivation> GetCategoryActivationAsync(string categoryFullName);

        /// <summary>
        /// This sets the state of events and categories.
        /// </summary>
        /// <param name="userInfo">The execution user.</param>
        /// <param name="activations">The event and category activation stats.</param>
        /// <param name="store">True if the category should be saved to the file, false otherwise.</param>
        /// <returns>True if the state was changed, false otherwise.</returns>
        Task<bool> SetLoggingActivationsAsync(ExecutingUserInfo userInfo, RemLogActivation activations, bool store);

        /// <summary>
        /// This log the entries.
        /// </summary>
        /// <param name="userInfo">The execution user.</param>
        /// <param name="logEntries">The entries.</param>
        /// <returns>The log success flags.</returns>
        Task<RemLogSuccess[]> LogAsync(ExecutingUserInfo userInfo, RemLoggingEntry[] logEntries);
    }
}
