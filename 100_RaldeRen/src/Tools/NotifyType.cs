/*
 * Selects how a notification message is output: as information, a warning or an error.
 */
namespace RaldeRen.Tools
{
    public enum NotifyType
    {
        Information,
        Warning,
        Error
    }
}
