/*
 * Immutable record of one event configuration change: the action taken, the affected name and its
 * boolean value.
 */
namespace RaldeRen.ServerManager.Controlling
{
    public class ValueChange
    {
        internal ValueChange(EventConfigurationAction action, string name, bool value)
        {
            Action = action;
            Name = name;
            Value = value;
        }

        public EventConfigurationAction Action { get; }
        public string Name { get; }
        public bool Value { get; }
    }
}
