/*
 * Three possible answers to a notification question: yes, no or cancel.
 */
namespace RaldeRen.Tools
{
    public enum NotificationAnswerType
    {
        Yes,
        No,
        Cancel
    }
}
