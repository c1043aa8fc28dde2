/*
 * Enumerations shared by the alarm types: outcome codes, acknowledge modes, alarm states and the
 * transitions between them. Members use default numbering from zero, so reordering them changes
 * their numeric values.
 */
namespace RaldeRen.ProjectServerExtension.Alarm
{

    public enum AlarmServerExtensionResults
    {
        Failed,
        Unhandled,
        Succeeded,
    }

    public enum ActivatedAlarmResult
    {
        InvalidClass,
        InvalidGroup,
        InvalidName,
        InvalidStatus,
        UnknownError,
        Succeeded,
    }

    public enum AcknowledgeMode
    {
        Reset,
        Acknowledge,
        DoubleAcknowledge,
        NoAcknowledge,
        // Used by the MDB project runtime (110).
        WhenIncoming
    }

    public enum AlarmState
    {
        None,
        Active,
        Inactive,
        ActiveAck,
        InactiveAck
    }

    public enum AlarmStateTransition
    {
        None,
        ToActive,
        ActiveToInactive,
        ActiveToAcknowledged,
        InactiveToAcknowledged,
        ActiveAckToInactive
    }
}
