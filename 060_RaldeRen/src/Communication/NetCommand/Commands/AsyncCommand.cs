/*
 * Supplies the shared async command values as values of a caller's command type TCmd.
 * IsAsyncCommand reports whether a command is one of the three completion commands.
 */
namespace RaldeRen.Communication.NetCommand.Commands
{
    using System;

    public static class AsyncCommandEnumValues<TCmd>
    {
        /// <summary>
        /// The cast goes through object, so it works only where the runtime can unbox the
        /// AsyncCommandBase value as TCmd; otherwise the type initializer throws.
        /// </summary>
        public static readonly TCmd AsyncOperationProgress = (TCmd)(object)AsyncCommandBase.AsyncOperationProgress;
        public static readonly TCmd AsyncOperationCompleted = (TCmd)(object)AsyncCommandBase.AsyncOperationCompleted;
        public static readonly TCmd AsyncActionCompleted = (TCmd)(object)AsyncCommandBase.AsyncActionCompleted;
        public static readonly TCmd AsyncOperationWithProgressCompleted = (TCmd)(object)AsyncCommandBase.AsyncOperationWithProgressCompleted;

        public static bool IsAsyncCommand(TCmd command)
        {
            // AsyncOperationProgress is not in this check, so a progress command returns false.
            return command.Equals(AsyncOperationCompleted) || command.Equals(AsyncActionCompleted) || command.Equals(AsyncOperationWithProgressCompleted);
        }
    }

    #region public exceptions

    public class SendCommandResponseException : Exception
    {
        internal SendCommandResponseException(string message, uint code)
            : base(message)
        {
        }
    }
    #endregion
}
