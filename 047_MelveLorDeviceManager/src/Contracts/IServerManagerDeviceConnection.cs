namespace MelveLor.DeviceManager
{
    /// <summary>
    /// The connection a Server Manager communicator hands out.
    /// </summary>
    public interface IServerManagerDeviceConnection : IDeviceConnection
    {
    }
}
