/*
 * Outcomes of starting a project host, numbered from Succeeded at 0 to StartDisabled at 9.
 */
namespace RaldeRen.RuntimeManagement;

public enum RemProjectHostSuccess
{
    Succeeded,

    InvalidRegistration,

    ProjectNotFound,

    NoHostAvailable,

    NoExecutablePath,

    ErrorPowerDown,

    HostLimitExceeded,

    ExceptionStartingHost,

    OperationCanceled,

    StartDisabled
}
