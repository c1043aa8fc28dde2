using System;
using RaldeRen.Diagnostics;

namespace RaldeRen.Communication.TransportChannels;

//// Domain object not threadsafe! Eventually lock client functions which
//// call Trace methods of the public trace instance or protect locally.

[Flags]
internal enum ChannelManagerTransportTraceGroups : uint
{
    /// <summary>
    /// Internal trace bits for the transport between channel manager clients and server.
    /// </summary>
    ObjectGeneration    = 0x00000001,
    Connection          = 0x00000002,
    Commands            = 0x00000004,
}
