/*
 * Declares the outcome of an operation: a success flag, a message and a popup text.
 */
namespace FAST.UI.Logbook.Contracts
{
    public interface IResult
    {
        bool Success { get; }
        string Message { get; }
        string PopupMessage { get; }
    }
}
