/*
 * Async completion and progress command codes, continuing CommandBase's numbering;
 * FirstCustomCommand marks where further enums such as StreamCommandBase begin.
 */
namespace RaldeRen.Communication.NetCommand.Commands;

public enum AsyncCommandBase
{
    None = (int)CommandBase.None,
    Error = (int)CommandBase.Error,
    AsyncActionCompleted = (int)CommandBase.FirstCustomCommand,
    AsyncOperationCompleted,
    AsyncOperationWithProgressCompleted,
    AsyncOperationProgress,
    FirstCustomCommand,
}
