/*
 * Start results in which 0 means success, positive values are outcomes that are not errors, and
 * negative values are errors, so the sign of a result sorts it into one of these groups.
 */
namespace RaldeRen.RuntimeManagement;

public enum RemStartServerSuccess
{
    /// <summary>
    /// Members are declared out of numeric order, but every value in this first block is explicit,
    /// so the order has no effect.
    /// </summary>
    DemoMode = 1,
    ClientServerTestMode = 2,
    Succeeded = 0,
    LicenseError = -1,
    ProjectNotRunnning = -10,
    ErrorNoProject = -11,
    ErrorNoServer = -12,
    /// <summary>
    /// MethodCallFailed (-10000) and CommunicatorDisposed (-1000) lie well outside the block from
    /// -1 to -13.
    /// </summary>
    MethodCallFailed = -10000,
    CommunicatorDisposed = -1000,
    ManagerInitializationFailed = -4,
    InvalidProjectNames = -3,
    InvalidProjectVersion = -13,
    ProtocolVersionMismatch = -5,
    ProjectStartDisabled = -6,

    // Names the runtime, its clients and the Server Manager use for the results above.
    Success = Succeeded,
    /// <summary>
    /// Aliases share a value, so a switch with case labels for both Ok and Success does not
    /// compile, and ToString cannot tell which name was meant.
    /// </summary>
    Ok = Succeeded,
    Successfully = Succeeded,
    Valid = Succeeded,
    Started = Succeeded,
    DemoMode1H = DemoMode,
    Demo = DemoMode,
    DemoRuntime = DemoMode,
    ClientServerTestMode4H = ClientServerTestMode,
    NoLicense = LicenseError,
    InvalidProjectName = InvalidProjectNames,

    // Further results that are no errors.
    ServerAlreadyConnectedWithYou = 3,
    /// <summary>
    /// Implicit values continue from 3, so this member is 4 and Nothing ends the run at 9.
    /// </summary>
    ServerWillBeTerminatedSuccessfully,
    Warning,
    LicencedInProc,
    InProcNoTcpip,
    DemoDevelopmentRuntime,
    Nothing,

    // Further errors.
    Failed = -100,
    /// <summary>
    /// This block counts down by one from Failed at -100 to NotFound at -129, with no gaps.
    /// </summary>
    FailedAsync = -101,
    CallAllreadyInProgress = -102,
    ComSubsystemInit = -103,
    FailedToStartInnerProcess = -104,
    FailedToStartProject = -105,
    HardLockFailure = -106,
    InsufficientMemory = -107,
    InvalidAccessMode = -108,
    InvalidXmlFormat = -109,
    MdbVersionIncompatible = -110,
    OperatingSystemNotSupported = -111,
    ProblemWithTheProject = -112,
    ProjectDirectoryNotAvailable = -113,
    ProjectFileNotExist = -114,
    ProjectIsBlocked = -115,
    ProjectNotBuildFailure = -116,
    ProjectVersionNotSupported = -117,
    RaldeRenManagerFoundRunning = -118,
    ServerDidNotStartInTime = -119,
    ServerIsAlreadyRunning = -120,
    ServerManagerNotAvailable = -121,
    ServerStartNotPossible = -122,
    ServerVersionNotSupported = -123,
    ServerWasNotTerminatedInTime = -124,
    StartRestricted = -125,
    TooManyClientsFailure = -126,
    UnexpectedFailure = -127,
    VariablesException = -128,
    NotFound = -129,
}
