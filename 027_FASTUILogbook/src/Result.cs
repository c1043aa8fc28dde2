/*
 * Immutable outcome carrying a success flag and a message, plus an optional popup message that
 * stays null when the two-argument constructor is used.
 */
using FAST.UI.Logbook.Contracts;

namespace FAST.UI.Logbook
{
    public class Result : IResult
    {
        public Result(bool success, string message)
        {
            Success = success;
            Message = message;
        }

        public Result(bool success, string message, string popupMessage)
        {
            Success = success;
            Message = message;
            PopupMessage = popupMessage;
        }

        public bool Success { get; }

        public string Message { get; }

        public string PopupMessage { get; }
    }
}
