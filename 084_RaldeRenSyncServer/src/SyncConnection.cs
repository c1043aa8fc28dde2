/*
 * Serves as the remoting endpoint that BackendConnectionManager registers as a singleton under
 * "Redundancy.rem", forwarding each client call to the backend connection stored by Initialize.
 * When no backend is set, or the backend call throws, each method returns a default (0, false or
 * nothing), so a caller cannot tell a failure from a real zero or false result.
 */
using System;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Security.Principal;
using System.Runtime.Remoting;

namespace RaldeRen.SyncServer
{
    /// <summary>
    /// Remoteable class to be used as endpoint for sync client connections
    /// </summary>
    [Serializable]
    public class SyncConnection : MarshalByRefObject, ISyncConnection
    {
        /// <summary>
        /// Returning null gives this object no lease, so the remoting runtime never disconnects the
        /// singleton because it sat idle.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        #region ISyncConnection
        public int RedGetSystemState()
        {
            // The backend is read again inside the try, so if Terminate clears it between the
            // check and the call, the resulting exception is caught and 0 is returned.
            if (BackendConnectionManager.BackendConnection == null) return 0;
            try
            {
                return BackendConnectionManager.BackendConnection.RedGetSystemState();
            }
            catch
            {
            }
            return 0;
        }

        public bool RedSetValue(int varNo, object value, DateTime timeStamp)
        {
            if (BackendConnectionManager.BackendConnection == null) return false;

            try
            {
                return BackendConnectionManager.BackendConnection.RedSetValue(varNo, value, timeStamp);
            }
            catch
            {
            }
            return false;
        }

        public int RedGetVarNo(string varName)
        {
            if (BackendConnectionManager.BackendConnection == null) return 0;

            try
            {
                return BackendConnectionManager.BackendConnection.RedGetVarNo(varName);
            }
            catch
            {
            }
            return 0;
        }

        public bool RedAcknowledgeAlarm(int alarmNo, DateTime timeStamp)
        {
            if (BackendConnectionManager.BackendConnection == null) return false;

            try
            {
                return BackendConnectionManager.BackendConnection.RedAcknowledgeAlarm(alarmNo, timeStamp);
            }
            catch
            {
            }
            return false;

        }

        /// <summary>
        /// Exceptions from the backend are discarded, so the caller never learns that a shutdown
        /// request failed.
        /// </summary>
        public void ShutDown(int param)
        {
            if (BackendConnectionManager.BackendConnection == null) return;
            try
            {
                BackendConnectionManager.BackendConnection.ShutDown(param);
            }
            catch
            {
            }
        }

        #endregion
    }
}
