/*
 * Outcome codes for moves, covering path and access errors, target conflicts, and failures when
 * deleting or creating the target.
 */
namespace RaldeRen.ProjectDeployment;

public enum RemMoveSuccess
{
    Failed,
    Succeeded,
    DirectoryNotFound,
    UnauthorizedAccess,
    PathTooLong,
    InvalidPath,
    PathNotSupported,
    TargetIsReadOnly,
    TargetAlreadyExists,
    SourceAndTargetAreSame,

    ExpectedDirectoryPathsButIncorrectlyFilePathsSpecified,
    UnableToDeleteExistingTargetFile,
    TargetPathDoesNotExistAndTargetCouldNotBeCreated,
}
