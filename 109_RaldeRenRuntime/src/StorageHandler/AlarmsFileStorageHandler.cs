/*
 * Stores alarm states in files and reads them back as remote stored-alarm records. Writes come in
 * two ways: a fire-and-forget post that runs on the thread pool, or an awaited write that can
 * carry a note text. Both wrap the alarm in an AlarmEntryToStore before handing it to the base
 * handler. Queries convert buffered entries and file contents to RemStoredAlarm through the
 * language server. A historical copy of this handler can be made for another directory.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RaldeRen.Extensions;
using RaldeRen.ProjectFileModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.AlarmServer;
using RaldeRen.Runtime.SqlFileStorage;
using RaldeRen.Runtime.StorageServer;

namespace RaldeRen.Runtime.StorageHandler
{
  /// <summary>
  /// Unit written by the base handler: the alarm state plus an optional note.
  /// </summary>
  public class AlarmEntryToStore : IHistoricalFileEntry
  {
    public StorableAlarmState AlarmToStore { get; set; }
    public string NoteText { get; set; }
    public int HistoricalId { get; set; }
  }

  #region AlarmServer
  public class AlarmsFileStorageHandler : CurrentContextFileStorageHandler<StoredAlarmEntriesFile, AlarmEntryToStore, RemStoredAlarm>,
                                          IAlarmsStorageHandler
  {
    internal class Constants
    {
      internal const string FILE_EXTENSION = ".vwa";
      internal const string ALARM_INDEX_FILE = "AlarmFiles.idx";
    }

    public AlarmsFileStorageHandler()
      : base(RemRaldeRenServers.AlarmServer)
    {
    }

    protected override string GetFileExtension()
    {
      return Constants.FILE_EXTENSION;
    }

    protected override string GetIndexFileName()
    {
      return Constants.ALARM_INDEX_FILE;
    }

    protected override HistoricalFileStorageHandler<StoredAlarmEntriesFile, RemStoredAlarm> CopyToLocationHandler(string currentDirectory)
    {
      return new HistoricalAlarmsFileStorageHandler(this.FilePathFactory, this.Name, currentDirectory, this.LanguageServer);
    }

    protected override RemStoredAlarm[] OnSelectBufferedEntries(AlarmEntryToStore[] bufferedValues, IEnumerable<IClause> dataFilter, RemStorage currentReStorage)
    {
      return [.. bufferedValues.SelectRemStoredAlarms(dataFilter, this.LanguageServer, currentReStorage)];
    }

    /// <summary>
    /// Returns at once without waiting for the write. Failures go through HandleErrors and never
    /// reach the caller. No note text is stored.
    /// </summary>
    public void PostSaveAlarm(StorableAlarmState alarmToStore)
    {
      Task.Run(() => PostEntryAsync(new AlarmEntryToStore { AlarmToStore = alarmToStore }).HandleErrors());
    }

    /// <summary>
    /// Awaitable variant; the bool comes from the base class's WriteEntryAsync.
    /// </summary>
    public Task<bool> SaveAlarmAsync(StorableAlarmState alarmToStore, string noteText = null)
    {
      return this.WriteEntryAsync(new AlarmEntryToStore { AlarmToStore = alarmToStore, NoteText = noteText });
    }

    protected override async Task<RemStoredAlarm[]> OnGetInternalEntriesFromFileAsync(StoredAlarmEntriesFile file, int maxData, IEnumerable<IClause> dataClauses)
    {
      RemStoredAlarmEntries entries = await file.GetStoredEntriesAsync(maxData, dataClauses, this.LanguageServer.GetServerTextId).ConfigureAwait(false);
      // If the file yields no entries, the query result is an empty array rather than null.
      if (entries == null)
        return [];

      // The file's storage info is attached before flattening, so the flattened alarms are built
      // from entries that carry it.
      entries.StorageInfo = file.ToRemHistoricalStorage(this);
      return [.. entries.ToFlatStoredAlarms(this.LanguageServer)];
    }
  }
  #endregion
}
