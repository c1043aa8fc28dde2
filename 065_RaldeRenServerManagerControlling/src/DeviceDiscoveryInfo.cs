/*
 * Pairs a discovered device's address with the settings read from it.
 */
using System.Net;

namespace RaldeRen.ServerManager.Controlling;

public class DeviceDiscoveryInfo
{
    public IPAddress IPAddress { get; internal set; }
    public DeviceSettings DeviceSettings { get; internal set; }
}
