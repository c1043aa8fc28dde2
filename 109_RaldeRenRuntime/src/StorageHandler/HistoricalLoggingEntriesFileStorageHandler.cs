/*
 * Reads logging entries from the files of one historical location. It uses
 * LoggingFileStorageHandler's file extension and index file name, so it finds the same files that
 * handler writes. The base class drives the reading, and these overrides supply the name, path
 * factory, extension, index name and the per-file read.
 */
namespace RaldeRen.Runtime.StorageHandler
{
	using System;
	using System.Linq;
	using System.Threading.Tasks;
	using RaldeRen.RemoteService;
	using RaldeRen.Runtime.LanguageServer;
	using RaldeRen.Runtime.LoggingServer;
	using RaldeRen.Runtime.SqlFileStorage;
	using RaldeRen.Runtime.StorageServer;

	public class HistoricalLoggingEntriesFileStorageHandler : HistoricalFileStorageHandler<StoredLoggingEntriesFile, RemHistoricalLoggingEntry>, IHistoricalLoggingStorageHandler
	{
		private readonly string name;
		private readonly IFilePathFactory filePathFactory;

		public HistoricalLoggingEntriesFileStorageHandler(string name, IFilePathFactory filePathFactory, string directory, ILanguageServer languageServer) : base(RemRaldeRenServers.LoggingServer, directory, languageServer)
		{
			this.filePathFactory = filePathFactory;
			this.name = name;
		}

		protected override string GetFileExtension()
		{
			return LoggingFileStorageHandler.Constants.FILE_EXTENSION;
		}

		protected override string GetName()
		{
			return this.name;
		}

		protected override IFilePathFactory GetIFilePathFactory()
		{
			return this.filePathFactory;
		}

		protected override string GetIndexFileName()
		{
			return LoggingFileStorageHandler.Constants.LOGGING_INDEX_FILE;
		}

		protected override async Task<RemHistoricalLoggingEntry[]> OnGetInternalEntriesFromFileAsync(StoredLoggingEntriesFile file, int maxData, System.Collections.Generic.IEnumerable<IClause> dataFilter)
		{
			// Passes the language server's GetServerTextId as a delegate, so text ids can be
			// resolved while the file is read.
			var storedData = await file.GetStoredEntriesAsync(maxData, dataFilter, this.LanguageServer.GetServerTextId).ConfigureAwait(false);
			// A file that yields no stored data gives an empty array rather than null.
			if (storedData == null)
			{
				return Array.Empty<RemHistoricalLoggingEntry>();
			}

			// Tags the stored data with this file as a historical storage of this handler before
			// it is flattened into entries.
			storedData.StorageInfo = file.ToRemHistoricalStorage(this);
			return storedData.ToFlatHistoricalLoggingEntries(this.LanguageServer).ToArray();
		}
	}
}
