/*
 * Adapts a delegate pair to ICommand for view models. The predicate decides CanExecute, and the
 * action runs on Execute.
 */
using System;
using System.Windows.Input;

namespace RaldeRen.ProjectCompare.Components;

public class SimpleCommand : ICommand
{
    private readonly Action<object> action;
    private readonly Predicate<object> predicate;

    /// <summary>
    /// Used when no predicate is given, so the command is always enabled.
    /// </summary>
    private static bool DefaultPredicate(object obj)
    {
        return true;
    }

    public SimpleCommand(Action<object> action, Predicate<object> predicate)
    {
        this.action = action;
        this.predicate = predicate;
    }

    public SimpleCommand(Action<object> action)
        : this(action, DefaultPredicate)
    {
    }

    /// <summary>
    /// Raised only when OnCanExecuteChanged is called, so callers must invoke it after anything
    /// that affects the predicate changes.
    /// </summary>
    public event EventHandler? CanExecuteChanged;

    public void OnCanExecuteChanged()
    {
        CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public bool CanExecute(object? parameter)
    {
        // A null predicate passed to the two-argument constructor disables the command.
        if (predicate == null)
            return false;
        return predicate(parameter);
    }

    public void Execute(object? parameter)
    {
        // A null action makes Execute do nothing.
        action?.Invoke(parameter);
    }

}
