/*
 * Describes an alarm type as read-only data: its name, class, priority, enabled flag and texts.
 * The state and acknowledge variables are each given by full name plus a bit number, and a
 * collection holds attached parameters. A second interface hands out a ParameterCollection for
 * editing.
 */
namespace RaldeRen.ProjectFileModel.Internals
{
    public interface IAlarmTypeItem
    {
        string Name { get; }
        string ClassName { get; }
        int Priority { get; }
        string StateVariableFullName { get; }
        byte StateVariableBitNumber { get; }
        string AcknowledgeVariableFullName { get; }
        byte AcknowledgeVariableBitNumber { get; }
        bool Enabled { get; }
        string LocalizableText { get; }
        string LocalizableName { get; }
        string Comment { get; }
        ParameterCollection AttachedParameters { get; }
        string TextId { get; }
        string NameTextId { get; }
    }

    public interface IEditAttachedParameters
    {
        ParameterCollection GetEditableParameters();
    }

}
