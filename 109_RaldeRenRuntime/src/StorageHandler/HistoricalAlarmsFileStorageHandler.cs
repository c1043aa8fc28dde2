/*
 * Supplies the alarm-specific parts of the generic historical file storage handler. The name and
 * path factory come from the constructor, and the file extension and index file name come from the
 * alarm storage constants. Each opened alarm file is read into flat stored-alarm records, whose
 * texts are resolved through the language server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RaldeRen.Runtime.AlarmServer;
using RaldeRen.Runtime.LanguageServer;
using RaldeRen.Runtime.SqlFileStorage;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.StorageHandler
{
    public class HistoricalAlarmsFileStorageHandler : HistoricalFileStorageHandler<StoredAlarmEntriesFile, RemStoredAlarm>, IHistoricalAlarmsStorageHandler
    {
        private readonly IFilePathFactory pathFactory;
        private readonly string storageName;

        public HistoricalAlarmsFileStorageHandler(IFilePathFactory pathFactory, string storageName, string directory, ILanguageServer languageServer)
            : base(RemRaldeRenServers.AlarmServer, directory, languageServer)
        {
            this.pathFactory = pathFactory;
            this.storageName = storageName;
        }

        protected override string GetFileExtension()
        {
            return AlarmsFileStorageHandler.Constants.FILE_EXTENSION;
        }

        protected override IFilePathFactory GetIFilePathFactory()
        {
            return pathFactory;
        }

        protected override string GetName()
        {
            return storageName;
        }

        protected override string GetIndexFileName()
        {
            return AlarmsFileStorageHandler.Constants.ALARM_INDEX_FILE;
        }

        /// <summary>
        /// Reads at most maxData entries that match the data clauses, resolving server text ids
        /// through the language server.
        /// </summary>
        protected override async Task<RemStoredAlarm[]> OnGetInternalEntriesFromFileAsync(StoredAlarmEntriesFile file, int maxData, IEnumerable<IClause> dataClauses)
        {
            var entries = await file.GetStoredEntriesAsync(maxData, dataClauses, LanguageServer.GetServerTextId).ConfigureAwait(false);
            // A null result becomes an empty array because the base reading loop reads
            // entries.Length and publishes the array directly.
            if (entries == null)
            {
                return Array.Empty<RemStoredAlarm>();
            }

            // Stamps the entries with this handler's server and name and the file's context name
            // and time span before flattening them.
            entries.StorageInfo = file.ToRemHistoricalStorage(this);
            return entries.ToFlatStoredAlarms(LanguageServer).ToArray();
        }
    }
}
