/*
 * Outcome codes for deletion, from success through path errors to an aborted or empty delete.
 */
namespace RaldeRen.ProjectDeployment;

public enum RemDeleteSuccess
{
    Failed,
    Succeeded,
    DirectoryNotFound,
    UnauthorizedAccess,
    PathTooLong,
    InvalidCharsInPath,
    TargetIsReadOnly,

    Aborted,
    NotPossible,
    NothingDeleted,
}
