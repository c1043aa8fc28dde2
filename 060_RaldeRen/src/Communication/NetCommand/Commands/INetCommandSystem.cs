using System;

namespace RaldeRen.Communication.NetCommand.Commands;

public interface INetCommandFactory
{
    INetCommandHeader CreateCommandHeader();
    INetCommand CreateCommand(INetCommandHeader header, byte[] dataField);

    NetCommandSerializer NetCommandSerializer { get; }
}

/// <summary>
/// Shared base of every command enum: 0 is None, 1 is Error, and custom commands start at 2.
/// </summary>
public enum CommandBase
{
    None = 0,
    Error,
    FirstCustomCommand,
}

public enum CommandType
{
    Custom = 0,
    Generic,
}

/// <summary>
/// Defines the content of the net command.
/// </summary>
public enum CommandDataFormat : byte
{
    /// <summary>
    /// There are no data behind the header.
    /// </summary>
    None = 0,

    /// <summary>
    /// The data field contains enough information to derive the single parameters of the generic command.
    /// </summary>
    Binary = 1,

    /// <summary>
    /// Defines an error, which could not be derived from the header.
    /// </summary>
    Error = 0xFF,
}

/// <summary>
/// Despite the summary, whether a Request gets a reply depends on the caller; Event is one-way
/// notification.
/// </summary>
public enum CommandDirection
{
    /// <summary>
    /// Has no response.
    /// </summary>
    Request = 0,
    /// <summary>
    /// Is the response for a request.
    /// </summary>
    Response = 1,
    /// <summary>
    /// The command is an event.
    /// </summary>
    Event = 2,
}

public interface INetCommandHeader
{
    CommandDirection CommandDirection { get; }
    CommandType CommandType { get; }
    CommandVersion CommandVersion { get; }
    CommandDataFormat DataFormat { get; }
    /// <summary>
    /// Length of the data field after the header; with DataFormat None it is expected to be zero.
    /// </summary>
    uint DataLength { get; }
    CommandFrameVersion FrameVersion { get; }
    /// <summary>
    /// Stored as a byte, so one generic command can carry at most 255 parameters.
    /// </summary>
    byte GenericParameterCount { get; }
    uint RequestId { get; set; }

    string CommandName { get; }

    void Deserialize(byte[] headerBytes);
}

public enum SerializedDataTypeExt : byte
{
    None = 0,
    Null,
    Enum,

    Array,
    ArrayArray,
}

/// <summary>
/// The value 0 means no frame and is treated as an error, so a valid header starts at V1.
/// </summary>
public enum CommandFrameVersion : byte
{
    /// <summary>
    /// Means no frame, what is actually an error.
    /// </summary>
    None = 0,

    /// <summary>
    /// The Frame contains RaldeRen's version.
    /// </summary>
    V1 = 1,

    /// <summary>
    /// Other name of <see cref="V1"/>.
    /// </summary>
    Version1 = V1,
}

/// <summary>
/// Defines the version of the command structure.
/// </summary>
public enum CommandVersion : byte
{
    /// <summary>
    /// Each version adds a capability; stream commands need V2, so the version gates which features
    /// a peer may use.
    /// </summary>
    None = 0,

    /// <summary>
    /// It is possible to fragment messages.
    /// </summary>
    V1 = 1,

    /// <summary>
    /// It is possible handle stream commands
    /// </summary>
    V2 = 2,
}
