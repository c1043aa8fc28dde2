using System;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.LoggingServer
{
    /// <summary>
    /// This enumeration defines the different reasons why the logging server asks for the DataToStore.
    /// </summary>
    public enum LoggingDataToStoreResults
    {
        /// <summary>
        /// The application has data to store.
        /// </summary>
        DataToSave,

        /// <summary>
        /// The storage handler has data to store.
        /// </summary>
        SaveDataInSystem,

        /// <summary>
        /// No data to store.
        /// </summary>
        DontSaveData,

        /// <summary>
        /// Data was saved.
        /// </summary>
        DataSavedByApplication,
    }

    /// <summary>
    /// This interface defines the logging server interface which should be used within a storage handler.
    /// </summary>
    public interface ILoggingStorageHandler : ICurrentContextStorageHandler, IHistoricalLoggingStorageHandler, IHistoricalStorageHandler<RemHistoricalLoggingEntry>
    {
        /// <summary>
        /// This methods handles the store of a logging entry.
        /// </summary>
        /// <param name="entry">The logging modified base entry.</param>
        void PostSaveEntry(StorableLoggingEntry entry);

        /// <summary>
        /// This event occurs when a logging entry should be stored. A storage server has the chance to
        /// record all events which are logged by a system itself. If this is done, the handler
        /// has to set the result of the event arguments accordingly.
        /// </summary>
        event EventHandler<LoggingDataToStoreRequestEventArgs> LoggingDataToStoreRequested;
    }
}
