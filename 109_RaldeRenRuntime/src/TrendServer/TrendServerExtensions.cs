using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
using RaldeRen.Runtime.Database;
using RaldeRen.Runtime.Internals;
using RaldeRen.Runtime.Shared;
using RaldeRen.RemoteService;


namespace RaldeRen.Runtime.TrendServer
{
	internal static class TrendServerExtensions
	{
		public static RemSample ToRemTrendSample(this StorableTrendSample storableTrendSample)
		{
			return new RemSample
			{
				Timestamp = storableTrendSample.Timestamp,
				Value =  storableTrendSample.Value,
				State = storableTrendSample.State,
				DataQuality = storableTrendSample.DataQuality
			};
		}

		public static RemTrendHysteresisDefinition ToRemHysteresis(this TrendHysteresisConfiguration trendHysteresisConfiguration)
		{
			if (trendHysteresisConfiguration == null)
			{
				return null;
			}
			return new RemTrendHysteresisDefinition
			{
				Mode =  (RemHysteresisModes)trendHysteresisConfiguration.Mode,
				Value = ParseConfigurationNumber(trendHysteresisConfiguration.Value),
				Min = ParseConfigurationNumber(trendHysteresisConfiguration.Minimum),
				Max = ParseConfigurationNumber(trendHysteresisConfiguration.Maximum)
			};
		}

		/// <summary>
		/// Numbers in the configuration are stored invariantly; text that is no number gives 0.0.
		/// </summary>
		private static double ParseConfigurationNumber(string text)
		{
			return TryParseConfigurationNumber(text, out var result) ? result : 0.0;
		}

		/// <summary>
		/// Reads a number as the configuration stores it: invariantly.
		/// </summary>
		internal static bool TryParseConfigurationNumber(string text, out double value)
		{
			return double.TryParse(text, global::System.Globalization.NumberStyles.Float | global::System.Globalization.NumberStyles.AllowThousands, global::System.Globalization.CultureInfo.InvariantCulture, out value);
		}

		public static RemTrendFilterDefinition ToRemTrendFilter(this TrendValueFilterConfiguration trendValueFilterConfiguration)
		{
			if (trendValueFilterConfiguration == null)
			{
				return null;
			}
			return new RemTrendFilterDefinition
			{
				Mode =  (RemTrendFilterModes)trendValueFilterConfiguration.Mode,
				Depth = (int)trendValueFilterConfiguration.Depth
			};
		}

		public static RemTrendDefinition ToRemTrendDefinition(this TrendObject trendObject)
		{
			if (trendObject == null)
			{
				return null;
			}
			// The id comes from the trend object, not the definition.
			return trendObject.Definition.ToRemTrendDefinition(trendObject.Id);
		}

		public static RemTrendDefinition ToRemTrendDefinition(this Trend trendDefinition, uint id)
		{
			return new RemTrendDefinition
			{
				Id = (int)id,
				Name = trendDefinition.Name,
				VariableName =  trendDefinition.TrendVariableFullName,
				LocalizableText =  trendDefinition.NameTextId,
				Parameters =  trendDefinition.AttachedParameters.Select((RaldeRen.ProjectFileModel.ParameterBase p) => Internals.IParameterExtensions.ToRemParameter(p, null)).ToArray(),
				Comment =  trendDefinition.Comment,
				Hysteresis = trendDefinition.DataFilters.GetConfigOrDefault<TrendHysteresisConfiguration>().ToRemHysteresis() ?? new RemTrendHysteresisDefinition(),
				Filter = trendDefinition.DataFilters.GetConfigOrDefault<TrendValueFilterConfiguration>().ToRemTrendFilter() ?? new RemTrendFilterDefinition()
			};
		}

		public static Trend ToTrendDefinition(this RemTrendDefinition remTrendDefinition)
		{
			Trend trend = new Trend
			{
				Name =  remTrendDefinition.Name,
				TrendVariableFullName =  remTrendDefinition.VariableName,
				Comment = remTrendDefinition.Comment
			};
			Trend trendDefinition = trend;
			// The localizable text is stored as an attached parameter under the system NameTextId
			// name, which matches the NameTextId read in ToRemTrendDefinition.
			if (!string.IsNullOrEmpty(remTrendDefinition.LocalizableText))
			{
				trendDefinition.AttachedParameters.Add(new LocalizableTextParameter
				{
					LocalizableText = remTrendDefinition.LocalizableText,
					Name = global::RaldeRen.Runtime.Shared.AttachedSystemParameterNames.NameTextId.ToName()
				});
			}
			if (remTrendDefinition.Filter != null)
			{
				trendDefinition.DataFilters.Add(new TrendValueFilterConfiguration
				{
					Mode = (TrendValueFilterMode)remTrendDefinition.Filter.Mode,
					Depth = (uint)remTrendDefinition.Filter.Depth
				});
			}
			if (remTrendDefinition.Hysteresis != null)
			{
				trendDefinition.DataFilters.Add(new TrendHysteresisConfiguration
				{
					Mode = (TrendHysteresisMode)remTrendDefinition.Hysteresis.Mode,
					Minimum = remTrendDefinition.Hysteresis.Min.ToString(global::System.Globalization.CultureInfo.InvariantCulture),
					Maximum = remTrendDefinition.Hysteresis.Max.ToString(global::System.Globalization.CultureInfo.InvariantCulture),
					Value = remTrendDefinition.Hysteresis.Value.ToString(global::System.Globalization.CultureInfo.InvariantCulture)
				});
			}
			return trendDefinition;
		}

		public static bool IsValid(this RemTrendDefinition remTrendDefinition)
		{
			if (remTrendDefinition != null)
			{
				// A definition is valid only when it is not null and has a non-blank name.
				return  !string.IsNullOrWhiteSpace(remTrendDefinition.Name);
			}
			return false;
		}
	}
}
namespace RaldeRen.Runtime.StorageServer
{
	/// <summary>
	/// Static class for all operations on <see cref="T:RaldeRen.Runtime.Database.ISqlClientFactory" />.
	/// </summary>
	public static class DataBaseClientFactory
	{
		private static ISqlClientFactory sqlClientFactory;

		/// <summary>
		/// Gets the value of the database client factory.
		/// </summary>
		/// <value>
		/// The instance.
		/// </value>
		public static ISqlClientFactory Instance
		{
			get
			{
				try
				{
					AssertDataBaseFactoryLoaded();
					return sqlClientFactory;
				}
				catch (global::System.Exception exception)
				{
					// Any load failure is traced and the provider is recorded as missing, so
					// callers must handle a null Instance.
					RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource.Write(exception);
					NoDataBaseFactory = true;
					sqlClientFactory = null;
					return sqlClientFactory;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether no database client factory could be loaded
		/// </summary>
		/// <value>
		///   <c>true</c> if [no data base factory]; otherwise, <c>false</c>.
		/// </value>
		public static bool NoDataBaseFactory { get; private set; }

		/// <summary>
		/// Sets the sq client factory.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		public static void SetSqlClientFactory<T>() where T : ISqlClientFactory, new()
		{
			// Sets the provider directly, skipping the configuration lookup, as long as it is
			// called before the first load.
			sqlClientFactory = new T();
		}

		private static void AssertDataBaseFactoryLoaded()
		{
			// Loading is tried only once: after a failure NoDataBaseFactory stays true and
			// Instance returns null from then on, without retrying.
			if (NoDataBaseFactory || sqlClientFactory != null)
			{
				return;
			}
			// The setting must be "type full name, assembly name"; the assembly is loaded as
			// "<name>.dll" from the project's assembly directory.
			string factorySetting = ConfigurationManager.AppSettings["StorageServer.SqlClientFactoryTypeFullName"] ?? "RaldeRen.Runtime.Database.SQLiteClientFactory, SybeRen.SQLiteProviderFactory";
			RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource.TraceInformation(StorageManagerTraceGroups.Start, "Loading database factory '" + factorySetting + "'");
			string[] parts = factorySetting.Split(',');
			// A comma inside either part, such as a version or culture suffix, makes more than two
			// parts and is rejected.
			if (parts.Length != 2)
			{
				throw new global::System.FormatException("SqlClientFactoryTypeFullName must be in format '<fulltypename>, <assemblyname>'");
			}
			string path = Path.Combine(ProjectManager.AssemblyDirectory, parts[1].Trim() + ".dll");
			Assembly assembly = Assembly.LoadFrom(path);
			if (assembly == null)
			{
				throw new global::System.NotSupportedException("Assembly '" + path + "' not found");
			}
			string typeName = parts[0].Trim();
			Type type = assembly.GetType(typeName);
			if (type == null)
			{
				throw new global::System.NotSupportedException(factorySetting + " does not support " + typeof(ISqlClientFactory).FullName);
			}
			// Activator.CreateInstance needs a public parameterless constructor; a type that does
			// not implement ISqlClientFactory gives null here.
			sqlClientFactory = Activator.CreateInstance(type) as ISqlClientFactory;
			if (sqlClientFactory == null)
			{
				throw new global::System.TypeLoadException(factorySetting + " has no implementation of " + typeof(ISqlClientFactory).FullName);
			}
		}
	}
	/// <summary>
	/// Describes a storage source
	/// </summary>
	public class RemStorageContext
	{
		/// <summary>
		/// Gets or sets the name of the storage source
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the URL of the storage source
		/// </summary>
		public global::System.Uri Url { get; set; }
	}

	public class StorableNote
	{
		public DateTimeOffset Timestamp { get; set; }

		public string UserName { get; set; }

		public string MachineName { get; set; }

		public string Text { get; set; }

		public int HistoricalId { get; set; }
	}

	/// <summary>
	/// Rem class for executing the configuration of a backup
	/// </summary>
	/// <seealso cref="T:RaldeRen.RemoteService.IRemStorageManLocalService#StartBackup" />
	public class RemBackupConfiguration
	{
		/// <summary>
		/// Gets or sets the name of the configuration (historical storage handler) which shall be backuped up (the source)
		/// </summary>
		public string SourceContextName { get; set; }

		/// <summary>
		/// Gets or sets the target to which the data of the <see cref="P:RaldeRen.RemoteService.RemBackupConfiguration.SourceContextName" /> shall be written to
		/// </summary>
		public RemStorageContext Target { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the data of the <see cref="P:RaldeRen.RemoteService.RemBackupConfiguration.SourceContextName" /> shall be deleted afterwards
		/// </summary>
		public bool RemoveSource { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the data in the <see cref="P:RaldeRen.RemoteService.RemBackupConfiguration.Target" /> shall be deleted before the data of the <see cref="P:RaldeRen.RemoteService.RemBackupConfiguration.SourceContextName" /> are written
		/// </summary>
		public bool OverwriteTarget { get; set; }
	}

	/// <summary>
	/// Rem class for executing the configuration of a restore
	/// </summary>
	/// <seealso cref="T:RaldeRen.RemoteService.IRemStorageManLocalService#StartRestore" />
	public class RemRestoreConfiguration
	{
		/// <summary>
		/// Gets or sets the source from which data shall be read and written to an existing or new historical storage handler
		/// </summary>
		public RemStorageContext Source { get; set; }

		/// <summary>
		/// Gets or sets the target historical storage handler to which the data shall be written
		/// </summary>
		public string TargetContextName { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the source should be deleted after restore
		/// </summary>
		public bool RemoveSource { get; set; }
	}

	/// <summary>
	/// Event args to indicate that the archive has changed 
	/// </summary>
	public class RemUrlChangedEventArgs : global::System.EventArgs
	{
		/// <summary>
		/// Gets or sets the url before the configuration has changed 
		/// </summary>
		public global::System.Uri PrevoiusUrl { get; set; }

		/// <summary>
		/// Gets or sets the current url
		/// </summary>
		public global::System.Uri CurrentUrl { get; set; } 
	}
}
namespace RaldeRen.Runtime.StorageServer
{
	/// <summary>
	/// Describes a buffer that can hold a number of storage entries for caching purposes (e.g. for batch processing)
	/// </summary>
	/// <typeparam name="TEntry">The type of the storage entries</typeparam>
	public class StorageBuffer<TEntry> : IStorageBuffer
	{
		/// <summary>
		/// Stores a value entry together with its <see cref="T:System.Threading.Tasks.TaskCompletionSource`1" />.
		/// This container is needed to identify an entry when moving entries to current or held back collections.
		/// </summary>
		public class QueueEntry
		{
			public QueueEntry(TEntry entry, TaskCompletionSource<bool> entryWrittenCompletionSource)
			{
				Entry = entry;
				TaskCompletionSource = entryWrittenCompletionSource;
			}

			/// <summary>
			/// Gets the entry.
			/// </summary>
			/// <value>
			/// The entry.
			/// </value>
			public TEntry Entry { get; private set; }

			/// <summary>
			/// Gets or sets the task.
			/// </summary>
			/// <value>
			/// The task.
			/// </value>
			public TaskCompletionSource<bool> TaskCompletionSource { get; set; }
		}

		/// <summary>
		/// Collection of <see cref="T:System.Threading.Tasks.Task" />s that are not completed yet.
		/// </summary>
		private class UncompletedTaskCollection
		{
			private readonly Collection<Task> tasks = new Collection<Task>();

			/// <summary>
			/// Adds an <see cref="T:System.Threading.Tasks.Task" />, which is automatically removed as soon as it completes.
			/// </summary>
			public Task Add(Task task)
			{
				// Null or already completed tasks are not stored, so GetAll holds only pending
				// work.
				if (task == null || task.IsCompleted)
				{
					return task;
				}
				lock (((global::System.Collections.ICollection)tasks).SyncRoot)
				{
					tasks.Add(task);
				}
				// The continuation removes the task after it finishes, so the collection does not
				// grow without bound.
				task.ContinueWith(delegate(Task t)
				{
					lock (((global::System.Collections.ICollection)tasks).SyncRoot)
					{
						tasks.Remove(t);
					}
				});
				return task;
			}

			/// <summary>
			/// Gets all <see cref="T:System.Threading.Tasks.Task" />s currently in the collection.
			/// </summary>
			/// <returns></returns>
			public Task[] GetAll()
			{
				lock (((global::System.Collections.ICollection)tasks).SyncRoot)
				{
					return  tasks.ToArray();
				}
			}
		}

		private readonly object schedulerEventLock = new object();

		private bool running;

		private bool stopped;

		private ScheduleEvent schedulerEvent;

		private readonly UncompletedTaskCollection internalFlushTasks = new UncompletedTaskCollection();

		private readonly Queue<QueueEntry> entryQueue = new Queue<QueueEntry>();

		private readonly List<QueueEntry> heldBackEntries = new List<QueueEntry>();

		private ISchedulerService schedulerService;

		private readonly object entriesLock = new object();

		private Task currentFlushCallbackTask;

		private static readonly global::System.TimeSpan DefaultFlushTimeSpan = global::System.TimeSpan.FromMinutes(10.0);

		/// <summary>
		/// Gets or sets the name of this instance
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Gets or sets the flush buffered data callback which is called when the object is flushed
		/// </summary>
		/// <value>
		/// The flush buffered data callback.
		/// </value>
		public global::System.Func<TEntry[], Task> FlushBufferedDataCallback { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is a ring buffer
		/// </summary>
		/// <value>
		///   <c>true</c> if ringbuffer; otherwise, <c>false</c>.
		/// </value>
		public bool Ringbuffer { get; set; }

		/// <summary>
		/// Gets a value indicating whether this instance uses an buffer to write entries in it
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance use an buffer; otherwise, <c>false</c>.
		/// </value>
		public bool WriteEntriesToCache { get; private set; }

		/// <summary>
		/// Gets the flush time span, i.e. the regular interval for flush operations.
		/// </summary>
		/// <value>
		/// The flush time span.
		/// </value>
		public TimeSpan FlushTimeSpan { get; set; } = DefaultFlushTimeSpan;

		/// <summary>
		/// Gets the maximum cache size, i.e. the maximum number of entries that are buffered until writing them.
		/// </summary>
		/// <value>
		/// The maximum size of the cache.
		/// </value>
		/// <remarks>Defaults to 10</remarks>
		public uint MaxCacheSize { get; set; } = 10u;

		private bool IsMaxCacheSizeArrived
		{
			get
			{
				// A MaxCacheSize of zero means every added entry counts as a full cache and
				// triggers an immediate flush.
				if (MaxCacheSize != 0)
				{
					return entryQueue.Count >=  MaxCacheSize;
				}
				return true;
			}
		}

		/// <summary>
		/// Gets all entries that are currently buffered
		/// </summary>
		/// <returns></returns>
		public Task<TEntry[]> GetEntriesAsync()
		{
			lock (entriesLock)
			{
				return Task.FromResult((from entry in heldBackEntries.Concat(entryQueue)
					select entry.Entry).ToArray());
			}
		}

		/// <summary>
		/// Flushes all buffered entries using the <see cref="P:RaldeRen.Runtime.StorageServer.StorageBuffer`1.FlushBufferedDataCallback" />
		/// </summary>
		/// <param name="force">if set to <c>true</c> [force] even if write operations are still in progress.</param>
		/// <returns></returns>
		public Task FlushAsync(bool force = false)
		{
			return FlushAsync(FlushBufferedDataCallback, force);
		}

		/// <summary>
		/// Flushes the asynchronous.
		/// </summary>
		/// <param name="flushBufferedDataCallback">The flush buffered data callback.</param>
		/// <param name="force">if set to <c>true</c> [force].</param>
		/// <returns></returns>
		public async Task FlushAsync(Func<TEntry[], Task> flushBufferedDataCallback, bool force = false)
		{
			// A ring buffer is never flushed here; it only keeps the newest entries for
			// GetEntriesAsync. It returns early only when both the queue and heldBackEntries are empty.
			if (Ringbuffer || (entryQueue.Count == 0 && heldBackEntries.Count == 0))
			{
				return;
			}
			var taskCompletionSources = new List<TaskCompletionSource<bool>>();
			Task flushCallbackTask;
			lock (entriesLock)
			{
				try
				{
					// Each flush re-arms the periodic timer, so the next timed flush is one
					// FlushTimeSpan after this one, not after the previous timer.
					ScheduleFlushEvent(FlushTimeSpan);
				}
				catch (ObjectDisposedException)
				{
					RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource?.TraceError(StorageManagerTraceGroups.SaveEntry,  "ScheduleFlushEvent failed: Object Disposed!");
				}

				// Checked again under the lock because another flush may have emptied the queue
				// after the unlocked check above.
				if (entryQueue.Count == 0 && heldBackEntries.Count == 0)
				{
					return;
				}
				if (!OnTryGetEntriesToFlush(force, taskCompletionSources, out var entriesToFlush))
				{
					return;
				}
				RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource.TraceVerbose(StorageManagerTraceGroups.SaveEntry, string.Format("FlushBufferedDataCallback with {0} entries", entriesToFlush.Length));
				// currentFlushCallbackTask is set under the lock so a concurrent flush sees it and
				// holds back its entries instead of overlapping this write.
				flushCallbackTask = currentFlushCallbackTask = flushBufferedDataCallback?.Invoke(entriesToFlush);
			}
			try
			{
				if (flushCallbackTask != null)
				{
					var stopwatch = global::System.Diagnostics.Stopwatch.StartNew();
					try
					{
						try
						{
							// A failing callback is traced and rethrown, so the waiting entries
							// receive the exception below.
							await flushCallbackTask.ConfigureAwait(continueOnCapturedContext: false);
						}
						catch (global::System.Exception exception)
						{
							RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource.TraceError(StorageManagerTraceGroups.SaveEntry, string.Format("Exception occured while flushing buffer: {0}", exception));
							throw;
						}
					}
					finally
					{
						stopwatch.Stop();
						RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource.TraceVerbose(StorageManagerTraceGroups.StorageBufferFlushDuration, string.Format("Flush operation in storage buffer '{0}' took {1}ms", Name, stopwatch.ElapsedMilliseconds));
					}
				}
				else
				{
					RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource.TraceError(StorageManagerTraceGroups.SaveEntry,  "FlushBufferedDataCallback returned no Task.");
				}
				// SetResult throws if a source was already completed elsewhere; that lands in the
				// catch, which then tries to fail the remaining sources.
				foreach (TaskCompletionSource<bool> item in taskCompletionSources)
				{
					item.SetResult(result: true);
				}
			}
			catch (global::System.Exception exception)
			{
				foreach (TaskCompletionSource<bool> item2 in taskCompletionSources)
				{
					item2.TrySetException(exception);
				}
			}
		}

		/// <summary>
		/// Called to check if entries can be obtained for a flush operation on the storage buffer
		/// </summary>
		/// <param name="force">if set to <c>true</c> entries shall be obtained even if a previous flush operation has not yet finished.</param>
		/// <param name="taskCompletionSources">Set to the task completion sources (if any) of the objects that are obtained</param>
		/// <param name="entriesToFlush">Set to entries that shall be saved into the storage buffer</param>
		/// <returns>True if the buffer contained any entries, otherwise false</returns>
		protected virtual bool OnTryGetEntriesToFlush(bool force, List<TaskCompletionSource<bool>> taskCompletionSources, out TEntry[] entriesToFlush)
		{
			// While a previous callback task is still running and force is false, entries move to
			// heldBackEntries instead of being flushed, so the next flush sends held-back entries
			// first and keeps the original order.
			if (!force && currentFlushCallbackTask != null && !currentFlushCallbackTask.IsCompleted)
			{
				// Warn once held-back entries reach twice the cache size, e.g. 20 with
				// MaxCacheSize 10; with MaxCacheSize 0 this stays verbose.
				RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource?.WriteLine((heldBackEntries.Count >= 2 * MaxCacheSize && MaxCacheSize > 0) ? DebugTraceLevel.Warning : DebugTraceLevel.Verbose, StorageManagerTraceGroups.SaveEntry, "Previous cache flushing operation has not yet finished: Hold back entries for next flush (total: " + (heldBackEntries.Count + entryQueue.Count) + ")");
				heldBackEntries.AddRange(entryQueue);
				entryQueue.Clear();
				 entriesToFlush = null;
				return false;
			}
			 // Completion sources are collected while the array is built, so only entries actually
			 // handed to the callback are completed by the caller.
			 entriesToFlush = heldBackEntries.Concat(entryQueue).Select(delegate(QueueEntry entry)
			{
				if (entry.TaskCompletionSource != null)
				{
					taskCompletionSources.Add(entry.TaskCompletionSource);
				}
				return entry.Entry;
			}).ToArray();
			heldBackEntries.Clear();
			entryQueue.Clear();
			return true;
		}

		/// <summary>
		/// Initializes the instance from the definition of the historical storage handler.
		/// </summary>
		/// <param name="config">The config of th hostorical storage handler</param>
		/// <param name="scheduler">The scheduler service.</param>
		/// <exception cref="T:System.ArgumentNullException">scheduler</exception>
		public void Initialize(HistoricalStorageHandlerConfigurationBase config, ISchedulerService scheduler)
		{
			// The scheduler is required even with a null config, because flushing always schedules
			// events.
			schedulerService = scheduler ?? throw new global::System.ArgumentNullException("scheduler");
			if (config == null)
			{
				return;
			}
			Name = config.Name;
			Ringbuffer = config is RingBufferStorageHandlerConfiguration;
			// Buffering is enabled only when the config sets a maximum entry count; otherwise
			// MaxCacheSize and FlushTimeSpan keep their defaults (10 entries, 10 minutes).
			WriteEntriesToCache = config?.MaximumBufferedEntriesCount.HasValue ?? false;
			if (WriteEntriesToCache)
			{
				MaxCacheSize = config.MaximumBufferedEntriesCount.GetValueOrDefault();
				// A zero or negative flush time falls back to the ten-minute default.
				FlushTimeSpan = config.BufferFlushTime > TimeSpan.Zero ? config.BufferFlushTime : DefaultFlushTimeSpan;
			}
		}

		/// <summary>
		/// Start writing entries to the storage buffer
		/// </summary>
		public Task StartAsync()
		{
			// A zero FlushTimeSpan disables the periodic flush; only the size limit triggers
			// writes.
			if (FlushTimeSpan != TimeSpan.Zero)
			{
				ScheduleFlushEvent(FlushTimeSpan);
			}
			running = true;
			// Entries added before start may already fill the cache, so a flush is triggered
			// immediately.
			if (IsMaxCacheSizeArrived)
			{
				ScheduleFlushEvent(TimeSpan.Zero);
			}
			return Task.CompletedTask;
		}

		/// <summary>
		/// Suspend writing entries to storage on storageBuffer
		/// </summary>
		public void Suspend()
		{
			running = false;
		}

		/// <summary>
		///  Resume writing entries to storage on storageBuffer
		/// </summary>
		public void Resume()
		{
			running = true;
			if (IsMaxCacheSizeArrived)
			{
				ScheduleFlushEvent(TimeSpan.Zero);
			}
		}

		/// <summary>
		/// Stops the buffer
		/// </summary>
		/// <param name="forceFlush">if set to <c>true</c> any entries still in the buffer are written to the storage.</param>
		public async Task StopAsync(bool forceFlush = false)
		{
			// The timer is removed before marking stopped so no new timed flush starts; tracked
			// flushes are then awaited before the final flush so it does not overlap them.
			if (schedulerEvent != null)
			{
				schedulerService.RemoveEvent(schedulerEvent);
				schedulerEvent = null;
			}
			running = false;
			stopped = true;
			await Task.WhenAll(internalFlushTasks.GetAll()).ConfigureAwait(continueOnCapturedContext: false);
			await FlushAsync(forceFlush).ConfigureAwait(continueOnCapturedContext: false);
		}

		/// <summary>
		/// Wait for all tasks that are still running to complete
		/// </summary>
		/// <returns></returns>
		internal Task AwaitPendingFlushOperationsAsync()
		{
			return Task.WhenAll(internalFlushTasks.GetAll());
		}

		/// <summary>
		/// Adds an entry to the buffer which is written the next time a flush operation is scheduled
		/// </summary>
		/// <param name="entry">The entry.</param>
		/// <param name="entryWrittenCompletionSource"></param>
		/// <returns></returns>
		public Task AddEntryAsync(TEntry entry, TaskCompletionSource<bool> entryWrittenCompletionSource)
		{
			using (RuntimeServerAsync<ProjectSystem, StorageManagerTraceGroups>.TraceSource?.GetTracker(StorageManagerTraceGroups.SaveEntry,  "StorageBuffer.AddEntry"))
			{
				// Once stopped, entries are refused and the waiter receives false rather than
				// being left pending.
				if (stopped)
				{
					entryWrittenCompletionSource?.SetResult(result: false);
					return Task.CompletedTask;
				}
				lock (entriesLock)
				{
					OnAddEntry(entry, entryWrittenCompletionSource);
				}
				// While suspended, entries keep accumulating with no size-triggered flush; Resume
				// checks the size again.
				if (running)
				{
					if (IsMaxCacheSizeArrived)
					{
						ScheduleFlushEvent(TimeSpan.Zero);
					}
				}
			}
			return Task.CompletedTask;
		}

		/// <summary>
		/// Adds the entry to the entry queue
		/// </summary>
		/// <returns>true if the entry was added, otherwise false</returns>
		protected virtual bool OnAddEntry(TEntry entry, TaskCompletionSource<bool> entryWrittenCompletionSource)
		{
			// In ring-buffer mode the oldest entry is dropped to keep the size at MaxCacheSize;
			// its completion source is never completed. With MaxCacheSize 0 and an empty queue,
			// Dequeue would throw.
			if (Ringbuffer && IsMaxCacheSizeArrived)
			{
				entryQueue.Dequeue();
			}
			entryQueue.Enqueue(new QueueEntry(entry, entryWrittenCompletionSource));
			return true;
		}

		private void ScheduleFlushEvent(TimeSpan timeSpanToExecution)
		{
			// The existing event is always removed first, so at most one timed flush is pending at
			// a time.
			lock (schedulerEventLock)
			{
				if (schedulerEvent != null)
				{
					schedulerService.RemoveEvent(schedulerEvent);
					schedulerEvent = null;
				}
			}
			// A zero delay means flush right now on the thread pool; the task is tracked so
			// StopAsync can wait for it.
			if (timeSpanToExecution == global::System.TimeSpan.Zero)
			{
				internalFlushTasks.Add(Task.Run(async () => await FlushAsync()));
				return;
			}
			lock (schedulerEventLock)
			{
				// Timed flushes are tracked too; the async lambda is fire-and-forget for the
				// scheduler, so exceptions do not reach it.
				schedulerEvent = schedulerService.AddEvent(timeSpanToExecution, new Action(async () => await internalFlushTasks.Add(FlushAsync()).ConfigureAwait(continueOnCapturedContext: false)));
			}
		}
	}
	/// <summary>
	/// A collection of <see cref="T:RaldeRen.Runtime.StorageServer.IStorageHandler" /> instances.
	/// </summary>
	public class StorageHandlerCollection : global::System.Collections.ObjectModel.KeyedCollection<string, IStorageHandler>
	{
		public static string GetKey(string serverName, string configurationName)
		{
			// Keys combine server and configuration name, e.g. "srv1:Archive"; a colon inside a
			// name can make two different pairs give the same key.
			return serverName + ":" + configurationName;
		}

		protected override string GetKeyForItem(IStorageHandler item)
		{
			return GetKey(item.ServerName, item.Name);
		}

		public bool TryGetValue(string serverName, string configurationName, out IStorageHandler storageHandler)
		{
			storageHandler = null;
			if (Count < 1)
			{
				return false;
			}
			if (!string.IsNullOrEmpty(configurationName))
			{
				string key = GetKey(serverName, configurationName);
				if (Contains(key))
				{
					storageHandler = this[key];
					return true;
				}
			}
			// Fallback when the name is empty or the composite key is absent: search all handlers
			// of this server.
			IStorageHandler[] source =Enumerable.ToArray(from fm in this
				where fm.ServerName == serverName
				select fm);
			if (!source.Any())
			{
				return false;
			}
			try
			{
				// With several handlers on the server, pick the one whose name matches; duplicate
				// names make SingleOrDefault throw, which is caught below and reported as not
				// found. With exactly one handler it is returned even if configurationName
				// differs.
				storageHandler = ((source.Count() != 1) ? source.Where((IStorageHandler fm) => fm.Name == configurationName).SingleOrDefault() : source.First());
				return storageHandler != null;
			}
			catch (global::System.Exception)
			{
			}
			return false;
		}
	}
}
