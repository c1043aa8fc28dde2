using System;

namespace RaldeRen.SyncServer
{
    /// <summary>
    /// Interface to endpoint of sync server
    /// </summary>
    public interface ISyncConnection
    {
        /// <summary>
        /// SyncConnection returns 0, false or nothing when the backend is missing or throws.
        /// </summary>
        int RedGetSystemState();
        bool RedSetValue(int varNo, object value, DateTime timeStamp);
        int RedGetVarNo(string varName);
        bool RedAcknowledgeAlarm(int alarmNo, DateTime timeStamp);
        void ShutDown(int param);
    }
}
