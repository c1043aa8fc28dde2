namespace RaldeRen.Runtime.StorageHandler
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;
	using RaldeRen.RemoteService;
	using RaldeRen.Runtime.LanguageServer;
	using RaldeRen.Runtime.SqlFileStorage;
	using RaldeRen.Runtime.StorageServer;
	using RaldeRen.Runtime.TrendServer;
	using Task = System.Threading.Tasks.Task;

	/// <summary>
	/// Reads trend sample archive files; trend definitions in each file are mapped to trend server
	/// indexes before samples are flattened.
	/// </summary>
	internal class HistoricalTrendDataFileStorageHandler : HistoricalFileStorageHandler<StoredTrendSamplesFile, RemSampleExt>, IHistoricalTrendDataStorageHandler
	{
		private readonly IFilePathFactory filePathFactory;
		private readonly string name;
		private readonly ITrendServer trendServer;

		public HistoricalTrendDataFileStorageHandler(IFilePathFactory filePathFactory, string name, string currentUrl, ILanguageServer languageServer, ITrendServer trendServer) : base(RemRaldeRenServers.rvsTrendServer, currentUrl, languageServer)
		{
			this.filePathFactory = filePathFactory;
			this.name = name;
			this.trendServer = trendServer;
		}

		protected override string GetFileExtension()
		{
			return ".vwa";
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
			return "TrendFiles.idx";
		}

		/// <summary>
		/// maxData is not passed on: this file type's read takes only the clauses, so the limit is
		/// not applied at this level.
		/// </summary>
		protected override async Task<RemSampleExt[]> OnGetInternalEntriesFromFileAsync(StoredTrendSamplesFile file, int maxData, System.Collections.Generic.IEnumerable<IClause> dataClauses)
		{
			var storedData = await file.GetStoredEntriesAsync(dataClauses, this.LanguageServer.GetServerTextId).ConfigureAwait(false);
			// A file with no readable data yields an empty array, never null.
			if (storedData == null)
			{
				return Array.Empty<RemSampleExt>();
			}

			storedData.StorageInfo = file.ToRemHistoricalStorage(this);
			// Indexes are resolved through the trend server by this handler's name, so the flat
			// samples refer to the trend server's current definitions rather than the file's own
			// list.
			var trendDefinitionIndexes = await StorableTrendSampleExtension.GetTrendDefinitionIndexesAsync(trendServer, Name, storedData.TrendDefinitions).ConfigureAwait(false);

			return storedData.ToFlatTrendSamples(trendDefinitionIndexes).ToArray();
		}
	}
}
