/*
 * Event handler delegate that takes the sender and a LogEventArgs payload.
 */
namespace MelveLor.DeviceManager
{
    public delegate void LogEventHandler(object sender, LogEventArgs e);
}
