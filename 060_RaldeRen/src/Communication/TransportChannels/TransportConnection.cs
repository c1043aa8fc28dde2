using System;

namespace RaldeRen.Communication.TransportChannels;

/// <summary>
/// Connecting is marked obsolete as an error, so code naming it will not compile; the states in
/// practice are Disconnected and Connected.
/// </summary>
public enum TransportConnectionState
{
    /// <summary>
    /// Indicates that the client is disconnected from its transport server.
    /// </summary>
    Disconnected,

    /// <summary>
    /// Indicates that the client is in the process of connecting to a transport server.
    /// </summary>
    [Obsolete("Not supported", true)]
    Connecting,

    /// <summary>
    /// Indicates that the client is connected to a transport server.
    /// </summary>
    Connected,
}

/// <summary>
/// The two Max causes need different recovery: exceeding initial connects needs a new transport
/// setup, exceeding reconnects only a resume.
/// </summary>
public enum TransportConnectionStateChangedCause
{
    /// <summary>
    /// Transport connection opened by the user.
    /// </summary>
    ConnectByUser,

    /// <summary>
    /// Transport connection closed by the user.
    /// </summary>
    DisconnectByUser,

    /// <summary>
    /// Connection failed. The maximum number of initial connects was exceeded. A new set up of the transport is necessary.
    /// </summary>
    MaxInitialConnectsExceeded,

    /// <summary>
    /// Connection lost. The maximum number of reconnects was exceeded.
    /// Resume of the transport is necessary.
    /// </summary>
    MaxReconnectsExceeded,

    /// <summary>
    /// Transport failure. Transport changed to the <c>TransportMode.Disconnected</c> state.
    /// </summary>
    TransportFailure,

    /// <summary>
    /// Transport connection was closed by the host.
    /// </summary>
    ClosedByHost,

    /// <summary>
    /// Transport connection established.
    /// </summary>
    ConnectionEstablished,
}
