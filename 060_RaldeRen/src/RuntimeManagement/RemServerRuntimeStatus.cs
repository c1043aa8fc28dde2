using System.Reflection;

namespace RaldeRen.RuntimeManagement;

/// <summary>
/// StartDisabled has no explicit value, so it follows 19 and becomes 20.
/// </summary>
[Obfuscation(ApplyToMembers = false, Feature = "renaming")]
public enum RemServerRuntimeStatus
{
    Unloaded = 0,
    Loaded = 1,
    Starting = 2,
    Running = 3,
    // The project runtime's (109) and web server's (068) name for a running project.
    Started = Running,
    // The FAST UI runtime modules' (020-026) names for the same state (the runtime's "initialised"): a module that
    // reports one after its initialization runs, and the runtime activates the project's modules.
    Initialized = Running,
    Initiated = Running,
    Stopped = 4,
    OnExit = 5,
    ErrorOnLoading = 6,
    RunningWithTimeout = 7,
    RunningWithError = 8,
    ErrorOnStarting = 9,
    ErrorWatchDog = 10,
    ErrorUnhandledException = 11,
    ErrorFatal = 12,
    ErrorDoesNotExist = 13,
    ErrorNoConfiguration = 14,
    ErrorHostConnectionLost = 15,
    ErrorNoLicense = 16,
    ErrorNoRuntime = 17,
    ErrorPowerDown = 18,
    InvalidProjectRegistration = 19,
    StartDisabled,
    ErrorNoDatabase,
    ErrorNoHostConnection,
    ByIndividualClient,
    ByIndividualClientWithoutClientControl,
    FullyClosed = 26,
    // States of the project runtime (109) and its server modules
    Stopping,
    Inactive,
    Limited,
    ReadOnly,
    Offline,
    // Statuses the FAST UI runtime modules (020-026) return from their lifecycle steps
    Created,
    Activating,
    Activated,
    Deactivated,
    NoError,
    Ok,
    WaitForConfiguration,
    ShuttingDown,

    // Statuses of the Server Manager's own project hosts (111)
    Unknown = 100,
    InProgress,
    Timeout,
    ProjectHasExit,
    ProjectFileMissing,
    ProjectNotAvailable,
    ProjectServerFileFormatUnexpected,
    ProjectServerMaxConnectionsReached,
    ProjexctVersionNotSupported,
    SafeStateEntered,
    ServerManagerNotAvailable,
    ShutdownInitialized,
    ShutdownSucessful,
    ShutdownTimeout,
    ErrorRunCountExceeded,
    // Used by the MDB project runtime (110).
    CloseAll,
    Paused,
    ServerRuntimeStatusError,
    ServerRuntimeStatusErrorUserAborted,
    ServerRuntimeStatusStopped,
    ServerRuntimeStatusUnregistered,
    ServerShutdownStarting,
    StartedWithoutResult,
    StartupFailed,
    // Used by the runtime client link (088 ServerProxyRemoteBase).
    ProjectIsOutOfDate,
    ProjectConnecting
}
