/*
 * Lets an interaction trigger forward the event arguments it received to a bound ICommand.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace RaldeRen.ProjectCompare.Components;

class InvokeCommandWithEventArgs : TriggerAction<DependencyObject>
{

    public ICommand Command
    {
        get { return (ICommand)GetValue(CommandProperty); }
        set { SetValue(CommandProperty, value); }
    }
    public static readonly DependencyProperty CommandProperty =
        DependencyProperty.Register("Command", typeof(ICommand), typeof(InvokeCommandWithEventArgs), new PropertyMetadata(null));


    /// <summary>
    /// parameter carries the event arguments the trigger passes in, and the command runs only if it
    /// is set and accepts them.
    /// </summary>
    protected override void Invoke(object parameter)
    {
        if (Command != null && Command.CanExecute(parameter))
            Command.Execute(parameter);
    }

}
