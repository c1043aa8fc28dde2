/*
 * Opens and closes a single device connection. ConnectDeviceAsync runs the open on a thread-pool
 * task through ConnectDevice. ConnectDevice creates the TCPConnection on first use, keeps it when
 * the open succeeds and drops it when the open fails. DisconnectDevice closes the connection and
 * clears it.
 */
using System;
using MelveLor.DeviceManager;
using System.Threading.Tasks;

namespace MelveLor.DeviceCommunicator.Tcpip
{
    public class TCPCommunicator : IDeviceCommunicator
    {
        private TCPConnection _connection;
        public string Name
        {
            get
            {
                return "RemoteAccessManager";
            }
        }

        public Task<IDeviceConnection> ConnectDeviceAsync(IConnectionInfo connectionInfo)
        {
            return Task.Run(new Func<IDeviceConnection>(() =>
            {
                return ConnectDevice((TCPConnection connection) => 
                {
                    return _connection.TCPOpen(connectionInfo.HostName, connectionInfo.Port, connectionInfo.Timeout);
                });
            }));
        }

        /// <summary>
        /// The callback receives the stored connection. When it returns false, the field is
        /// cleared, so the next connect builds a new TCPConnection.
        /// </summary>
        public IDeviceConnection ConnectDevice(Func<TCPConnection, bool> tcpOpen)
        {
            if(_connection == null)
            {
                _connection = new TCPConnection();
            }
            if(tcpOpen(_connection))
            {
                return _connection;
            }
            _connection = null;
            return null;

        }

        public void DisconnectDevice()
        {
            if (this._connection != null)
            {
                this._connection.TCPClose();
            }
            _connection = null;
        }
    }
}
