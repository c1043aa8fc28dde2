using System;
using RaldeRen.Diagnostics;

namespace RaldeRen.Communication.Diagnostics;

// Domain object not threadsafe! Eventually lock client functions which
// call Trace methods of the public trace instance or protect locally.

[Flags]
public enum ChannelClientTraceGroups : uint
{
    /// <summary>
    /// Bits are grouped by area, lifecycle flags from 0x100, transfer from 0x1000, so groups can be
    /// OR-ed into one uint mask without overlap.
    /// </summary>
    ObjectGeneration = 0x00000001,
    /// <summary>
    /// Initialization, e.g. adding and loading subscribers.
    /// </summary>
    Initialization = 0x00000002,

    Start = 0x00000100,
    Stop = 0x00000200,
    Suspend = 0x00000400,
    Resume = 0x00000800,

    /// <summary>
    /// Transfer, e.g. passing data to the channels physical transport conection.
    /// </summary>
    Transfer = 0x00001000,
}
