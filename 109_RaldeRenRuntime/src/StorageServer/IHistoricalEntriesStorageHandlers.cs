using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.StorageServer
{
    /// <summary>
    /// The historical alarm storage that a client queries for stored alarms.
    /// </summary>
    public interface IHistoricalAlarmsStorageHandler : IHistoricalStorageHandler<RemStoredAlarm>
    {
    }

    /// <summary>
    /// The historical logging storage that a client queries for stored logging entries.
    /// </summary>
    public interface IHistoricalLoggingStorageHandler : IHistoricalStorageHandler<RemHistoricalLoggingEntry>
    {
    }
}
