// Stands in for System.Windows.Interactivity.TriggerAction and TriggerAction<T> of the Blend SDK:
// the base of an action that a trigger invokes with the event's argument. Only what Project
// Compare's InvokeCommandWithEventArgs uses: the abstract Invoke and the freezable copy.
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    public abstract class TriggerAction : Animatable
    {
        internal TriggerAction()
        {
        }

        protected abstract void Invoke(object parameter);

        /// <summary>
        /// A copy of the action (WPF clones freezables) is a new instance of its own type.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected TriggerAction()
        {
        }
    }
}
