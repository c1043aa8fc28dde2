using System;

namespace RaldeRen.ServerManager.Controlling;

/// <summary>
/// Provides the enumeration (flags) for the trace groups of the server manager controlling library.
/// </summary>
[Flags]
internal enum ServerManagerControllingTraceGroups : uint
{
    /// <summary>
    /// The default (0) trace group for the server manager controlling is used.
    /// </summary>
    ServerManager = 0x0,

    /// <summary>
    /// Trace group for runtime control.
    /// </summary>
    RuntimeControl = 0x1,

    /// <summary>
    /// Trace group for the web server.
    /// </summary>
    WebServer = 0x2,

    /// <summary>
    /// Trace group for the web gateway event manager.
    /// </summary>
    WebGateway = 0x3,
}
