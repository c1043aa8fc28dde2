namespace RaldeRen.RuntimeManagement;

/// <summary>
/// Positive values mean a successful start with restrictions, 0 is full success, and negative
/// values are errors.
/// </summary>
public enum RemStartServerSuccess
{
    DemoMode = 1,
    ClientServerTestMode = 2,
    Succeeded = 0,
    LicenseError = -1,
    ProjectNotRunnning = -10,
    ErrorNoProject = -11,
    ErrorNoServer = -12,
    MethodCallFailed = -10000,
    CommunicatorDisposed = -1000,
    ManagerInitializationFailed = -4,
    InvalidProjectNames = -3,
    InvalidProjectVersion = -13,
    ProtocolVersionMismatch = -5,
    ProjectStartDisabled = -6,
}
