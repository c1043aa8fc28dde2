/*
 * Finds devices on the network by broadcasting a fixed message on a port and, for each reply,
 * asking the replying device for its settings. The listener is started before the broadcast goes
 * out, so early replies are not missed. Each reply runs on its own task: the reply bytes form the
 * device address, a control connection to that address on the same port reads the settings, and
 * the pair is passed to the caller's progress sink.
 */
using System.Net;
using RaldeRen.Communication;

namespace RaldeRen.ServerManager.Controlling;

public static class DeviceDiscovery
{
    public static async Task ReceiveSettingsAsync(IProgress<DeviceDiscoveryInfo> receivedDeviceSettings, CancellationToken token, int port = 7100)
    {
        using (BroadcastMessageBase broadcastMessageBase = new BroadcastMessageBase(port))
        {
            // A freshly made broadcaster that already listens cannot be used here, so this fails
            // at once.
            if (broadcastMessageBase.IsListening)
            {
                throw new Exception("Can not receive Messages while listening.");
            }
            broadcastMessageBase.StartListen(token,
                                             async receiverBytes => await Task.Run(async () =>
                                                                                   {
                                                                                       // The IPAddress constructor accepts 4 or 16 bytes
                                                                                       // and throws for any other length.
                                                                                       IPAddress remoteIpAddress = new IPAddress(receiverBytes);
                                                                                       DeviceDiscoveryInfo deviceDiscoveryInfo = new DeviceDiscoveryInfo
                                                                                       {
                                                                                           IPAddress = remoteIpAddress,
                                                                                           DeviceSettings = await GetDeviceSettings(token, remoteIpAddress, port)
                                                                                       };
                                                                                       receivedDeviceSettings.Report(deviceDiscoveryInfo);
                                                                                   },
                                                                                   token));
            byte[] senderBytes = System.Text.Encoding.ASCII.GetBytes(Constants.BroadcastMessage);
            await broadcastMessageBase.SendMessageAsync(senderBytes);
            // Waits for the listener to finish; StopListen is called only afterwards.
            await broadcastMessageBase.ListeningTask;
            broadcastMessageBase.StopListen();
        }
    }

    /// <summary>
    /// Opens a separate connection per device, reads its settings, then disconnects.
    /// </summary>
    private static async Task<DeviceSettings> GetDeviceSettings(CancellationToken token, IPAddress ipAddress, int port)
    {
        ServerManagerControl control = new ServerManagerControl();
        await control.ConnectAsync(ipAddress.ToString(), port, token);
        DeviceSettings deviceSettings = await control.GetDeviceSettingsAsync();
        await control.DisconnectAsync();
        return deviceSettings;
    }
}
