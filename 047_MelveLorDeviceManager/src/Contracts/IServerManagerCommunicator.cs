namespace MelveLor.DeviceManager
{
    using System;
    using RaldeRen.ServerManager.Controlling;

    /// <summary>
    /// A communicator that stays connected to a device's Server Manager and reports when the link
    /// comes and goes, so the device manager can follow reconnects.
    /// </summary>
    public interface IServerManagerCommunicator : IDeviceCommunicator
    {
        event EventHandler<EventArgs> Connected;

        event EventHandler<DisconnectedCause> Disconnected;
    }
}
