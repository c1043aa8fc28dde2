/*
 * Writes logging entries for the current context. Its extension and index file name are shared
 * with the historical handler. The base class handles the buffer and the files. The overrides read
 * entries from a file, filter entries still in the buffer, and create a historical handler for a
 * copy location.
 */
namespace RaldeRen.Runtime.StorageHandler
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;
	using RaldeRen.RemoteService;
	using RaldeRen.Runtime.LoggingServer;
	using RaldeRen.Runtime.SqlFileStorage;

	public class LoggingFileStorageHandler : CurrentContextFileStorageHandler<StoredLoggingEntriesFile, StorableLoggingEntry, RemHistoricalLoggingEntry>, ILoggingStorageHandler
	{
		internal class Constants
		{
			/// <summary>
			/// Also read by HistoricalLoggingEntriesFileStorageHandler, so changing these changes
			/// which files both handlers use.
			/// </summary>
			internal const string FILE_EXTENSION = ".vwl";

			internal const string LOGGING_INDEX_FILE = "LogFiles.idx";
		}

		public LoggingFileStorageHandler() : base(RemRaldeRenServers.LoggingServer)
		{
		}

		public event EventHandler<LoggingDataToStoreRequestEventArgs> LoggingDataToStoreRequested;

		protected override string GetFileExtension()
		{
			return Constants.FILE_EXTENSION;
		}
		protected override string GetIndexFileName()
		{
			return Constants.LOGGING_INDEX_FILE;
		}

		protected override async Task<RemHistoricalLoggingEntry[]> OnGetInternalEntriesFromFileAsync(StoredLoggingEntriesFile file, int maxData, IEnumerable<IClause> dataFilter)
		{
			var storedData = await file.GetStoredEntriesAsync(maxData, dataFilter, this.LanguageServer.GetServerTextId).ConfigureAwait(false);
			if (storedData == null)
			{
				return Array.Empty<RemHistoricalLoggingEntry>();
			}

			storedData.StorageInfo = file.ToRemHistoricalStorage(this);
			return storedData.ToFlatHistoricalLoggingEntries(this.LanguageServer).ToArray();
		}

		/// <summary>
		/// Because it is async void, it returns to the caller at the first await in PostEntryAsync
		/// that does not complete at once, and the caller cannot await it.
		/// </summary>
		public async void PostSaveEntry(StorableLoggingEntry entry)
		{
			await this.PostEntryAsync(entry);
		}

		/// <summary>
		/// The new handler gets this handler's name, path factory and language server, so entries
		/// can be read from currentDirectory as a historical location.
		/// </summary>
		protected override HistoricalFileStorageHandler<StoredLoggingEntriesFile, RemHistoricalLoggingEntry> CopyToLocationHandler(string currentDirectory)
		{
			return new HistoricalLoggingEntriesFileStorageHandler(Name, FilePathFactory, currentDirectory, LanguageServer);
		}

		/// <summary>
		/// Buffered entries are filtered in memory with the same clauses. currentReStorage is both
		/// the storage each result reports and the value matched against the StorageHandlerName
		/// column.
		/// </summary>
		protected override RemHistoricalLoggingEntry[] OnSelectBufferedEntries(StorableLoggingEntry[] bufferedValues, IEnumerable<IClause> dataFilter, RemStorage currentReStorage)
		{
			return bufferedValues.SelectRemLoggingEntriesEntries(dataFilter, LanguageServer, currentReStorage).ToArray();
		}
	}
}
