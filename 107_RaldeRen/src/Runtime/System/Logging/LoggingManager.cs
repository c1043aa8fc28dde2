/*
 * Client-side logging access that forwards each request to the server's logging adapter through
 * the runtime client. The two events relay adapter notifications: the adapter is subscribed when
 * the first local handler is added and unsubscribed when the last one is removed. Historical
 * entries can be requested with a HistoricalLoggingFilter, which is converted into clauses, or
 * with raw clauses. The remote stream is read completely, and then every record is wrapped and
 * localized concurrently. The stream variant loads everything first and serves it from memory.
 * Category trees are flattened into definitions with dotted full names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.RemoteService;
using RaldeRen.RuntimeManagement;
using RaldeRen.RuntimeManagement.RemRemoteServices;
using RaldeRen.Runtime.Parameter;
using RaldeRen.Runtime.System.Language;
using RaldeRen.Communication.NetCommand;
using RaldeRen.NetCommands;
namespace RaldeRen.Runtime.System.Logging
{
	internal class LoggingManager : ILoggingManager
	{
		private readonly IServerRuntimeClient serverRuntimeClient;		// Server runtime client for communicating with the remote server runtime

		/// <summary>
		/// Static and therefore shared by all instances; used here to time historical log queries.
		/// </summary>
		internal static DebugTraceSource<LoggingManagerDebugFlags> TraceSource = new DebugTraceSource<LoggingManagerDebugFlags>("LoggingManager");

		/// <summary>
		/// Backing delegate for the relayed event. Null means there are no local subscribers, and
		/// therefore no subscription on the adapter.
		/// </summary>
		private EventHandler<RemLoggingEventsModifiedEventArgs> loggingEventsModified;

		private EventHandler<RemLoggingCategoryModifiedEventArgs> loggingCategoryModified;

		public event EventHandler<RemLoggingEventsModifiedEventArgs> LoggingEventsModified
		{
			// The handler is attached to the adapter for the first subscriber only; remove
			// detaches it when the last subscriber leaves.
			add
			{
				if (loggingEventsModified == null)
				{
					serverRuntimeClient.ExecuteServerAdapterAction(delegate (IServerAdapter adapter, RemClientInformation clientInfo)
					{
						((ILoggingAdapter)adapter).LoggingEventsModified += HandleLoggingEventsModified;
					});
				}
				loggingEventsModified += value;
			}
			remove
			{
				loggingEventsModified -= value;
				if (loggingEventsModified == null)
				{
					serverRuntimeClient.ExecuteServerAdapterAction(delegate (IServerAdapter adapter, RemClientInformation clientInfo)
					{
						((ILoggingAdapter)adapter).LoggingEventsModified -= HandleLoggingEventsModified;
					});
				}
			}
		}

		public event EventHandler<RemLoggingCategoryModifiedEventArgs> LoggingCategoryModified
		{
			add
			{
				// The null check happens before the handler is added, so only the first subscriber
				// triggers the adapter subscription.
				if (loggingCategoryModified == null)
				{
					serverRuntimeClient.ExecuteServerAdapterAction(delegate (IServerAdapter adapter, RemClientInformation clientInfo)
					{
						((ILoggingAdapter)adapter).LoggingCategoriesModified += HandleLoggingCategoriesModified;
					});
				}
				loggingCategoryModified += value;
			}
			remove
			{
				loggingCategoryModified -= value;
				if (loggingCategoryModified == null)
				{
					serverRuntimeClient.ExecuteServerAdapterAction(delegate (IServerAdapter adapter, RemClientInformation clientInfo)
					{
						((ILoggingAdapter)adapter).LoggingCategoriesModified -= HandleLoggingCategoriesModified;
					});
				}
			}
		}



		public LoggingManager(IServerRuntimeClient serverRuntimeClient)
		{
			this.serverRuntimeClient = serverRuntimeClient;
		}

		/// <summary>
		/// Re-raises the adapter notification to the local subscribers with the original sender and
		/// arguments.
		/// </summary>
		private void HandleLoggingEventsModified(object sender, RemLoggingEventsModifiedEventArgs e)
		{
			loggingEventsModified?.Invoke(sender, e);
		}

		private void HandleLoggingCategoriesModified(object sender, RemLoggingCategoryModifiedEventArgs e)
		{
			loggingCategoryModified?.Invoke(sender, e);
		}



		/// <summary>
		/// Retrieves a serverruntime's complete historic logging entry base.
		/// </summary>
		/// <returns>Eine Liste des historischen Logbuchs.</returns>
		public Task<IEnumerable<HistoricalLoggingEntry>> GetHistoricalLoggingEntriesAsync(HistoricalLoggingFilter filter = null)
		{
			// Without a filter an empty clause array is passed on, which means no restriction.
			RemClause[] clauses = Array.Empty<RemClause>();
			if (filter != null)
			{
				// Lists are copied to arrays, and null lists stay null, which makes BuildClauses
				// skip them.
				string[] categoryNames = filter.CategoryNames?.ToArray();
				string[] clientMachines = filter.ClientMachines?.ToArray();
				string[] eventNames = filter.EventNames?.ToArray();
				string[] fileNames = filter.FileNames?.ToArray();
				DateTime? maxTime = filter.MaxTime;
				DateTime? minTime = filter.MinTime;
				string[] users = filter.Users?.ToArray();
				// maxTime is passed before minTime to match the parameter order of BuildClauses.
				clauses = LogFilterClauseBuilder.BuildClauses(categoryNames, clientMachines, eventNames, fileNames, maxTime, minTime, users);
			}
			return GetHistoricalLoggingEntriesAsync(clauses);
		}

		/// <summary>
		/// Retrieves a serverruntime's complete historic logging entry base, filtered by <see cref="RemClause"/>.
		/// </summary>
		/// <param name="filter">Der Filter in form von <see cref="RemClause"/>-Stellvertretern.</param>
		/// <returns>Eine Liste des gefilterten historischen Logbuchs.</returns>
		public async Task<IEnumerable<HistoricalLoggingEntry>> GetHistoricalLoggingEntriesAsync(RemClause[] filter)
		{
            using (TraceSource.GetDurationTracker(LoggingManagerDebugFlags.General, "LoggingManager.GetHistoricalLoggingEntriesAsync"))
            {
                // A null filter is replaced with an empty array before the lambda captures it.
                filter = (filter ?? Array.Empty<RemClause>());
                RemHistoricalLoggingEntry[] remLoggingEntries;

                using (IDynamicReadOnlyStream<RemHistoricalLoggingEntry> loggingEntriesStream = await serverRuntimeClient.ExecuteServerAdapterFunction(delegate (IServerAdapter adapter, RemClientInformation clientInfo)
                {
                    return ((ILoggingAdapter)adapter).GetHistoricalLogDataAsync(clientInfo, filter);
                }).ConfigureAwait(continueOnCapturedContext: false))
                {
                    // Waits for the server stream to complete before reading all records, then
                    // closes it. The using block disposes it afterward.
                    await loggingEntriesStream.Completion.ConfigureAwait(continueOnCapturedContext: false);
                    remLoggingEntries = await loggingEntriesStream.ReadToEndAsync(1000);
                    await loggingEntriesStream.CloseAsync().ConfigureAwait(continueOnCapturedContext: false);
                }

                // Each record is wrapped with an empty server name, and each one localizes itself
                // in its own task. Task.WhenAll keeps the input order in its result array and
                // throws if any creation fails.
                IEnumerable<Task<HistoricalLoggingEntry>> tasks = remLoggingEntries.Select((RemHistoricalLoggingEntry entry) => HistoricalLoggingEntry.CreateAsync("", entry, serverRuntimeClient));
                return await Task.WhenAll(tasks).ConfigureAwait(continueOnCapturedContext: false);
            }
        }

		/// <summary>
		/// Retrieves a serverruntime's complete historic logging entry base, filtered by <see cref="RemClause"/>.
		/// </summary>
		/// <param name="filter">Der Filter in form von <see cref="RemClause"/>-Stellvertretern.</param>
		/// <returns>Eine Liste des gefilterten historischen Logbuchs.</returns>
		public async Task<IReadOnlyStream<HistoricalLoggingEntry>> GetHistoricalLoggingEntriesStreamAsync(RemClause[] filter)
		{
			// All entries are loaded and localized before the stream exists, so reads from it
			// never contact the server.
			return new HistoricalLoggingEntryStream(await GetHistoricalLoggingEntriesAsync(filter).ConfigureAwait(continueOnCapturedContext: false));
		}

		/// <summary>
		/// Stores logText as the text parameter, stamps the entry with local time and sends it to
		/// the adapter as a batch of one.
		/// </summary>
		public async Task<RemLogSuccess> LogAsync(string categoryName, string eventName, string logText)
		{
            LocalizationValuesService localizationValuesService = new LocalizationValuesService();
            localizationValuesService.Initialize(serverRuntimeClient.LanguageManager, serverRuntimeClient.VariableManager);
            RemParameterValueCollection remParameterValueCollection = new RemParameterValueCollection(localizationValuesService);

            await remParameterValueCollection.SetTextParameterValueAsync(logText).ConfigureAwait(continueOnCapturedContext: false);
            RemLoggingEntry loggingEntry = new RemLoggingEntry
            {
                CategoryFullName = categoryName,
                EventName = eventName,
                Timestamp = DateTime.Now,
                ParameterValues = remParameterValueCollection.ToArray()
            };
            RemLogSuccess[] results = await serverRuntimeClient.ExecuteServerAdapterFunction((IServerAdapter adapter, RemClientInformation clientInfo) => ((ILoggingAdapter)adapter).LogAsync(clientInfo, new RemLoggingEntry[] { loggingEntry })).ConfigureAwait(continueOnCapturedContext: false);
			// The first result belongs to the only entry that was sent.
			return results[0];
		}

		public Task<string[]> GetLogCategoryFullNamesAsync()
		{
			return serverRuntimeClient.ExecuteServerAdapterFunction((IServerAdapter adapter, RemClientInformation clientInfo) => ((ILoggingAdapter)adapter).GetLogCategoryFullNamesAsync(clientInfo));
		}

		/// <summary>
		/// Depth-first and lazy, with each parent yielded before its children. For example,
		/// category Plant with child Pump, which has child Motor, yields Plant, Plant.Pump and
		/// Plant.Pump.Motor. A null collection yields nothing, and a null or empty parentNames
		/// leaves the category's name without a prefix.
		/// </summary>
		private static IEnumerable<RemLoggingCategoryDefinition> GetRemLoggingCategoryDefinitions(IEnumerable<RemLoggingCategory> categories, string parentNames)
		{
			if (categories == null)
			{
				yield break;
			}
			foreach (RemLoggingCategory category in categories)
			{
				string currentName = ((!string.IsNullOrEmpty(parentNames)) ? (parentNames + "." + category.Name) : category.Name);
				yield return new RemLoggingCategoryDefinition
				{
					FullName = currentName,
					AttachedParameters = category.AttachedParameters,
					Enabled = category.Enabled,
					LocalizableName = category.LocalizableName,
					StorageHandlerNames = category.StorageHandlerNames
				};
				if (!category.Categories.IsNullOrEmpty())
				{
					foreach (RemLoggingCategoryDefinition remLoggingCategoryDefinition in GetRemLoggingCategoryDefinitions(category.Categories, currentName))
					{
						yield return remLoggingCategoryDefinition;
					}
				}
			}
		}

		public async Task<RemLoggingCategoryDefinition[]> GetFlattenLogCategoriesAsync()
		{
			RemLoggingCategory[] categories = await serverRuntimeClient.ExecuteServerAdapterFunction((IServerAdapter adapter, RemClientInformation clientInfo) => ((ILoggingAdapter)adapter).GetLogCategoriesAsync(clientInfo, (string[])null)).ConfigureAwait(continueOnCapturedContext: false);
			// Flattening starts without a parent prefix, so top-level categories keep their bare
			// names.
			return GetRemLoggingCategoryDefinitions(categories, null).ToArray();
		}

		public async Task<RemLoggingCategory> GetLogCategoryAsync(string categoryFullName)
		{
			RemLoggingCategory[] categories = await serverRuntimeClient.ExecuteServerAdapterFunction((IServerAdapter adapter, RemClientInformation clientInfo) => ((ILoggingAdapter)adapter).GetLogCategoriesAsync(clientInfo, new string[] { categoryFullName })).ConfigureAwait(continueOnCapturedContext: false);
			// Matched on Name against the full name or its last segment: the project runtime names a
			// category by its own name, the MDB runtime by its full name.
			string shortName = categoryFullName?.Substring(categoryFullName.LastIndexOf('.') + 1);
			// Returns null when the adapter returns no array or no category matches.
			return categories?.FirstOrDefault((RemLoggingCategory cat) => cat.Name == categoryFullName || cat.Name == shortName);
		}

		public async Task<RemLoggingEvent[]> GetLogEventsAsync(string categoryFullName)
		{
			return (await serverRuntimeClient.ExecuteServerAdapterFunction((IServerAdapter adapter, RemClientInformation clientInfo) => ((ILoggingAdapter)adapter).GetLogEventsAsync(clientInfo, categoryFullName, (string[])null)).ConfigureAwait(continueOnCapturedContext: false)).Events;
		}

		public async Task<RemLoggingEvent> GetLogEventAsync(string eventFullName)
		{
			// A name without a dot cannot be split into category and event, so null is returned
			// without a server call.
			if (string.IsNullOrEmpty(eventFullName) || !eventFullName.Contains('.'))
			{
				return null;
			}
			// The split happens at the last dot: "Plant.Pump.Start" gives category "Plant.Pump"
			// and event "Start".
			int index = eventFullName.LastIndexOf('.');
			string categoryFullName = eventFullName.Substring(0, index);
			string eventName = eventFullName.Substring(index + 1);
			// The response is filtered by event name again, and null is returned if no event
			// matches.
			return (await serverRuntimeClient.ExecuteServerAdapterFunction((IServerAdapter adapter, RemClientInformation clientInfo) => ((ILoggingAdapter)adapter).GetLogEventsAsync(clientInfo, categoryFullName, new string[] { eventName })).ConfigureAwait(continueOnCapturedContext: false)).Events.FirstOrDefault((RemLoggingEvent evt) => evt.Name == eventName);
		}

		/// <summary>
		/// Starts one lookup per name at once. The result array follows the input order and holds
		/// null for names that cannot be split or that match nothing. A null input returns null
		/// instead of a task.
		/// </summary>
		public Task<RemLoggingEvent[]> GetLogEventsAsync(IEnumerable<string> eventFullNames)
		{
			if (eventFullNames == null)
			{
				return null;
			}
			return Task.WhenAll(eventFullNames.Select(GetLogEventAsync));
		}

		public Task<string[]> GetLogEventNamesAsync(string categoryFullName)
		{
			// A null or empty category returns a completed task with null, without a server call.
			if (string.IsNullOrEmpty(categoryFullName))
			{
				return Task.FromResult<string[]>(null);
			}
			return serverRuntimeClient.ExecuteServerAdapterFunction((IServerAdapter adapter, RemClientInformation clientInfo) => ((ILoggingAdapter)adapter).GetLogEventNamesAsync(clientInfo, categoryFullName));
		}

	}


}
