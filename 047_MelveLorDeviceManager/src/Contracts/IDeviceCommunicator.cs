namespace MelveLor.DeviceManager
{
    using System.Threading.Tasks;

    /// <summary>
    /// A way of reaching target devices (TCP/IP, Server Manager, ...). The device manager loads
    /// it by assembly and class name and connects through it.
    /// </summary>
    public interface IDeviceCommunicator
    {
        string Name { get; }

        /// <summary>
        /// Gives the open connection, or null when the device can't be reached.
        /// </summary>
        Task<IDeviceConnection> ConnectDeviceAsync(IConnectionInfo connectionInfo);

        void DisconnectDevice();
    }
}
