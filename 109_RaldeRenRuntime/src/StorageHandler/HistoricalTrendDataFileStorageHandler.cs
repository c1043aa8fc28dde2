/*
 * Reads trend samples from the files of one historical location, using
 * TrendDataFileStorageHandler's extension and index file, so it finds the files that handler
 * writes. Per-file reads flatten stored samples with trend definition indexes fetched from the
 * trend server. GetSamplesOutsideIntervallAsync merges, across files, each trend's samples just
 * outside a time range. The custom settings members all throw NotImplementedException.
 */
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

	internal class HistoricalTrendDataFileStorageHandler : HistoricalFileStorageHandler<StoredTrendSamplesFile, RemSampleExt>, IHistoricalTrendDataStorageHandler
	{
		private readonly IFilePathFactory filePathFactory;
		private readonly string name;
		private readonly ITrendServer trendServer;

		/// <summary>
		/// currentUrl is passed to the base class as the location the files are read from.
		/// </summary>
		public HistoricalTrendDataFileStorageHandler(IFilePathFactory filePathFactory, string name, string currentUrl, ILanguageServer languageServer, ITrendServer trendServer) : base(RemRaldeRenServers.TrendServer, currentUrl, languageServer)
		{
			this.filePathFactory = filePathFactory;
			this.name = name;
			this.trendServer = trendServer;
		}

		protected override string GetFileExtension()
		{
			return TrendDataFileStorageHandler.Constants.FILE_EXTENSION;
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
			return TrendDataFileStorageHandler.Constants.TREND_INDEX_FILE;
		}

		protected override async Task<RemSampleExt[]> OnGetInternalEntriesFromFileAsync(StoredTrendSamplesFile file, int maxData, System.Collections.Generic.IEnumerable<IClause> dataClauses)
		{
			var storedData = await file.GetStoredEntriesAsync(dataClauses, this.LanguageServer.GetServerTextId).ConfigureAwait(false);
			if (storedData == null)
			{
				return Array.Empty<RemSampleExt>();
			}

			storedData.StorageInfo = file.ToRemHistoricalStorage(this);
			// Stored trend definitions are mapped to the indexes the trend server uses, for this
			// handler's Name, before the samples are flattened.
			var trendDefinitionIndexes = await StorableTrendSampleExtension.GetTrendDefinitionIndexesAsync(trendServer, Name, storedData.TrendDefinitions).ConfigureAwait(false);

			return storedData.ToFlatTrendSamples(trendDefinitionIndexes).ToArray();
		}

		/// <summary>
		/// For each trend, the latest sample before fromTime and the earliest sample after toTime in
		/// the files of this location (all files, or those named fileName), for the trends the
		/// trend server knows.
		/// </summary>
		public async Task<(uint index, RemSample previousSample, RemSample nextSample)[]> GetSamplesOutsideIntervallAsync(string fileName, string[] trendNames, DateTime xFrom, DateTime xTo)
		{
			// Keyed by store name, and holds the sample before and the sample after the interval
			// found so far.
			var sampleTuples = new System.Collections.Concurrent.ConcurrentDictionary<string, (RemSample beforeIntervall, RemSample afterIntervall)>();
			// Fetched before the lock is taken, and used at the end to drop trends the trend
			// server does not know.
			var trendNameIndexes = await this.trendServer.GetTrendDefinitionIndexesAsync(this.Name, trendNames).ConfigureAwait(false);

			// HistoricalFilesLock is held while the files are listed and read.
			using (await this.HistoricalFilesLock.LockAsync().ConfigureAwait(false))
			{
				// A null fileName selects every file; otherwise only files with that exact name
				// are read.
				foreach (var indexFile in await this.OnGetFilesAsync(f => fileName == null || f.Name == fileName).ConfigureAwait(false))
				{
					// Each file is disposed once its samples are read.
					using (indexFile)
					{
						foreach (var soi in await indexFile.GetSamplesOutsideIntervallAsync(trendNames, xFrom, xTo).ConfigureAwait(false))
						{
							// The first result for a store name is stored as it is. Results for
							// the same name from later files are combined with the stored tuple by
							// UpdateIntervall.
							sampleTuples.AddOrUpdate(soi.storeName, s => (soi.lastValue, soi.nextValue), (s, tuple) => soi.UpdateIntervall(tuple));
						}
					}
				}
			}

			// Only names found in trendNameIndexes are kept, and each is returned under its index.
			// E.g. if the files yield "T1" and "T2" but only "T1" maps to index 3, the result is
			// one tuple (3, before, after).
			return sampleTuples.Where(st => trendNameIndexes.ContainsKey(st.Key)).Select(st => (trendNameIndexes[st.Key], st.Value.beforeIntervall, st.Value.afterIntervall)).ToArray();
		}

		#region CustomSettings

		// As in TrendDataFileStorageHandler, the archive settings are not kept in the files.
		public Task<bool> DeleteEntryAsync(string contextName, string section, string entryName)
		{
			throw new NotImplementedException();
		}

		public Task<bool> DeleteSectionAsync(string contextName, string section)
		{
			throw new NotImplementedException();
		}

		public Task<RemArchiveConfigEntry[]> GetEntriesAsync(string contextName, string section)
		{
			throw new NotImplementedException();
		}

		public Task<string[]> GetSectionsAsync(string contextName)
		{
			throw new NotImplementedException();
		}

		public Task<bool> WriteEntryAsync(string contextName, string section, string entryName, object value)
		{
			throw new NotImplementedException();
		}

		public Task<object> ReadEntryAsync(string contextName, string section, string entryName, object defaultValue)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
