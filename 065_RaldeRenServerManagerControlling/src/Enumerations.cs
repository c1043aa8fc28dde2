using System;

namespace RaldeRen.ServerManager.Controlling;

/// <summary>
/// Provides the load mode for a project on a host.
/// </summary>
public enum LoadServerRuntime
{
    /// <summary>
    /// Load the project and exits when the global shutdown condition is matched,
    /// e.g. exit when the configuration is updated.
    /// </summary>
    RuntimeHost = 0,

    /// <summary>
    /// Load the debug project and runs until exit call explicitly requested.
    /// </summary>
    DebugProject = 1,
}


/// <summary>
/// Provides the shutdown modes on the server for projects of type server.
/// </summary>
public enum ProjectShutdownMode
{
    /// <summary>
    /// Project <em>exits</em> when the last client connection does <em>exit</em>.
    /// A timeout value is not used.
    /// </summary>
    RunUntilClientsLeft = 0,

    /// <summary>
    /// Project instance waits for a client to start. The client's process becomes
    /// the host process which the server project is bound to. When the host process
    /// <em>exits</em> the server project will <em>exit</em> too. A timeout value is not used.
    /// </summary>
    RunUntilStartedClientLeft,

    /// <summary>
    /// Project <em>runs endless</em> or until it will be explicitly <em>exited</em>
    /// by calling <em>Exit</em> on its runtime instance.
    /// A timeout value is not used.
    /// </summary>
    RunInfinite,
}


/// <summary>
/// Gives the condition for a successful remote delete operation.
/// </summary>
public enum RemoteDeleteSuccess
{
    /// <summary>
    /// Execution of DeleteDirectory failed in a non specified way.
    /// </summary>
    Failed = 0,

    /// <summary>
    /// Execution of DeleteDirectory succeeded.
    /// </summary>
    Succeeded = 1,

    /// <summary>
    /// The directory does not exist.
    /// </summary>
    DirectoryNotFound,

    /// <summary>
    /// The access to the target is denied.
    /// </summary>
    UnauthorizedAccess,

    /// <summary>
    /// The path is too long.
    /// </summary>
    PathTooLong,

    /// <summary>
    /// The target has invalid charcaters.
    /// </summary>
    InvalidCharsInPath,

    /// <summary>
    /// The target cannot be deleted since it is read only.
    /// </summary>
    TargetIsReadOnly,
}


/// <summary>
/// Identifies the intended use of a string resource.
/// </summary>
public enum StringSourceType
{
    /// <summary>
    /// The string resource is the actual string content.
    /// </summary>
    Text = 0,

    /// <summary>
    /// The string resource is the path to a directory.
    /// </summary>
    DirectoryPath,

    /// <summary>
    /// The string resource is the path to a file.
    /// </summary>
    FilePath,
}


/// <summary>
/// Combination of flags that determines which kind of diagnostic messages are
/// provided by the runtime. The combination is restricted by the project configuration,
/// see ProjectConfiguration.DiagnosticLogType; but the runtime may not support some settings similar
/// to the undefined "...provide from process" symbol identification, where the handling
/// depends on the implementation in the client.
/// </summary>
[Flags]
public enum TrackingConfigurations
{
    /// <summary>
    /// Message about client reads are transferred by a diagnostic channel instance.
    /// </summary>
    ReadRequest = 0x1,

    /// <summary>
    /// Messages about changes done from process are transferred by a diagnostic channel.
    /// </summary>
    ChangeFromPocess = 0x2,

    /// <summary>
    /// Messages about requests are sent completed, at time of complete 'write' are
    /// sent as bundled messages to client.
    /// </summary>
    WrittenByClient = 0x4,

    /// <summary>
    /// This flag does not influence the communication about symbols written by the model.
    /// </summary>
    WrittenBySystem = 0x8,

    /// <summary>
    /// This flag does not influence the communication about symbols written by the model.
    /// </summary>
    Activation = 0x10,
}


/// <summary>
/// Indicates the external change source.
/// </summary>
public enum DriverItemStateChangeSource
{
    /// <summary>
    /// Provides data from external origin for a group or symbol
    /// </summary>
    NewData = 1,

    /// <summary>
    /// The state of the group is set.
    /// </summary>
    GroupActivation,

    /// <summary>
    /// Item address of the symbol was modified.
    /// </summary>
    ItemAddress,

    /// <summary>
    /// The symbol is activated or deactivated.
    /// </summary>
    ItemActivation,
}


/// <summary>
/// Provides the success codes for the successful calls of the CheckDrivers service.
/// </summary>
public enum DiagnosticValueSuccess
{
    /// <summary>
    /// The request has been completed without errors.
    /// </summary>
    Succeeded = 0,

    /// <summary>
    /// The read path points to a non existing byte.
    /// </summary>
    ElementDoesNotExist,

    /// <summary>
    /// During reading a byte data that was not convertible has been detected.
    /// </summary>
    TypeConversionError,

    /// <summary>
    /// The types do not match; executing 'write' the destination type and write path were not matching.
    /// </summary>
    TypeNotEqual,
}


/// <summary>
/// Provides the driver diagnostic view to be read.
/// </summary>
public enum DriverDiagnosticView
{
    /// <summary>
    /// Request to provide the data from the last driver read.
    /// </summary>
    ReadElements = 0,

    /// <summary>
    /// Request to provide the items grouped as configured.
    /// </summary>
    ItemGroups,

    /// <summary>
    /// Request to provide the items in flat list.
    /// </summary>
    FlatItems,
}


/// <summary>
/// Provides the server start state.
/// </summary>
public enum WebGatewayStatus
{
    /// <summary>
    /// Service is not running.
    /// </summary>
    NotRunning = 0,

    /// <summary>
    /// Service is starting.
    /// </summary>
    Starting = 1,

    /// <summary>
    /// Service is running.
    /// </summary>
    Started = 2,

    /// <summary>
    /// Error occurred.
    /// </summary>
    Error = 3,
}


/// <summary>
/// Provides the web gateway started mode.
/// </summary>
public enum WebGatewayMode
{
    /// <summary>
    /// Do not use the Web Gateway.
    /// </summary>
    None = 0,

    /// <summary>
    /// Start the server manager with the web socket server.
    /// </summary>
    WebSocket = 1,

    /// <summary>
    /// Start the server manager with the Web Gateway as web socket plus http server.
    /// </summary>
    [Obsolete("Only the 'WebSocket' mode is valid.", true)]
    WebSocketPlusHttp = 2,
}


/// <summary>
/// Provides the event configuration response.
/// </summary>
public enum EventConfigurationAction
{
    /// <summary>
    /// The requested configuration was added.
    /// </summary>
    Added = 0,

    /// <summary>
    /// The requested configuration was changed and does require a restart.
    /// </summary>
    Changed = 1,
}


/// <summary>
/// Provides the key pair types for best matching server.
/// </summary>
public enum ProjectFileType
{
    /// <summary>
    /// Unknown.
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// The default type for the project file type identification.
    /// </summary>
    Default,

    /// <summary>
    /// Text type for the project identifier (ProjectID.tortabex).
    /// </summary>
    Tortabex,

    /// <summary>
    /// Binary type for the archive of the project file. Built in the common service demand.
    /// </summary>
    Mdb,

    /// <summary>
    /// XML type for the project file identifier (ProjectID.ralderen.xml) of the Server Manager.
    /// </summary>
    RaldeRenXml,
}
