using System;
using System.Globalization;

namespace RaldeRen.ProjectFileModel
{
    /// <summary>
    /// A value the runtime itself publishes as an internal variable. The variable server binds it to
    /// the variable of the same name: a value set here reaches the clients through
    /// <see cref="ChangedAction"/>, a value a client writes reaches the server module through
    /// <see cref="WriteValue"/>.
    /// </summary>
    public abstract class SystemVariable
    {
        /// <summary>True once the variable server has bound it to its variable.</summary>
        public bool Enabled { get; set; }

        /// <summary>Set by the variable object the variable server binds to it.</summary>
        public Action<object> ChangedAction { get; set; }

        /// <summary>A client wrote <paramref name="value"/> to the variable.</summary>
        public abstract void WriteValue(object value);
    }

    /// <summary>
    /// A system variable of type <typeparamref name="T"/>; AddVariables names its variable
    /// "@System." and the property name in upper case.
    /// </summary>
    [VariableNameSuffix("@System.")]
    public sealed class SystemVariable<T> : SystemVariable
    {
        private Action<T> writeAction;

        public T Value { get; private set; }

        public void SetValue(T value)
        {
            this.Value = value;
            this.ChangedAction?.Invoke(value);
        }

        public void SetWriteAction(Action<T> action)
        {
            this.writeAction = action;
        }

        public override void WriteValue(object value)
        {
            this.Value = (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            this.writeAction?.Invoke(this.Value);
        }
    }

    /// <summary>
    /// The system variables of a project: ProjectManager adds one internal variable per property
    /// (AddVariables), the variable server binds them and registers this object for the modules.
    /// </summary>
    public sealed class SystemVariables
    {
        [AccessRight(AccessRight.ReadWrite)]
        [Comment("Writing true resets the acknowledged alarms.")]
        public SystemVariable<bool> AcknowledgeReset { get; } = new SystemVariable<bool>();

        [Comment("Number of active alarms.")]
        public SystemVariable<int> ActiveAlarms { get; } = new SystemVariable<int>();

        [Comment("Duration of the last driver update cycle in ms.")]
        public SystemVariable<int> UpdateCycleTime { get; } = new SystemVariable<int>();

        [Comment("Longest driver update cycle in ms.")]
        public SystemVariable<int> UpdateCycleMax { get; } = new SystemVariable<int>();
    }
}
