using System;
using RaldeRen.Communication.Diagnostics;
using RaldeRen.Diagnostics;

namespace RaldeRen.Communication.Diagnostics;

// Domain object not threadsafe! Eventually lock client functions which
// call Trace methods of the public trace instance or protect locally.

[Flags]
internal enum ChannelManagerTraceGroups : uint
{
    /// <summary>
    /// Same bit layout as ChannelClientTraceGroups, plus Connection at 0x2000; values must stay
    /// distinct powers of two for the Flags mask to work.
    /// </summary>
    ObjectGeneration    = 0x00000001,
    /// <summary>
    /// Initialization, e.g. adding and loading subscribers.
    /// </summary>
    Initialization      = 0x00000002,

    Start               = 0x00000100,
    Stop                = 0x00000200,
    Suspend             = 0x00000400,
    Resume              = 0x00000800,

    /// <summary>
    /// Transfer, e.g. passing data to the channels physical transport conection.
    /// </summary>
    Transfer            = 0x00001000,
    Connection          = 0x00002000,
}
