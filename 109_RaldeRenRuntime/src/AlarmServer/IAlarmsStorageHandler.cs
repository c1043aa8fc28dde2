using System.Threading.Tasks;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.AlarmServer
{
    /// <summary>
    /// This interface defines a storage server component for a <see cref="IAlarmServer"/>.
    /// </summary>
    public interface IAlarmsStorageHandler : ICurrentContextStorageHandler, IHistoricalAlarmsStorageHandler, IHistoricalStorageHandler<RemStoredAlarm>
    {
        /// <summary>
        /// This method handles the storage of a new alarm information. This method will be
        /// called on the server side.
        /// </summary>
        /// <param name="alarmToStore">The alarm state info which should be saved.</param>
        void PostSaveAlarm(StorableAlarmState alarmToStore);

        /// <summary>
        /// This method handles the storage of a new alarm information. This method will be
        /// called on the server side.
        /// </summary>
        /// <param name="alarmToStore">The alarm state info which should be saved.</param>
        /// <param name="noteText">A user note for this alarm.</param>
        /// <returns>False if the alarm is not completly saved, i.e. the alarm groups still miss.</returns>
        Task<bool> SaveAlarmAsync(StorableAlarmState alarmToStore, string noteText = null);
    }
}
