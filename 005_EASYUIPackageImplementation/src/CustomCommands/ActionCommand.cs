/*
 * Wraps a delegate pair as a WPF ICommand: Execute forwards the parameter to the required action,
 * and CanExecute asks the optional predicate, answering true when none was given.
 * CanExecuteChanged hooks straight into CommandManager.RequerySuggested, so WPF decides when to
 * re-query availability.
 */
using System;
using System.Windows.Input;

namespace EASY.UI.PackageImplementation.CustomCommands
{
    public class ActionCommand : ICommand
    {
        #region Private Fields

        private readonly Func<object, bool> canExecuteHandler;
        private readonly Action<object> executeHandler;

        #endregion

        #region Public Event

        public event EventHandler CanExecuteChanged
        {
            // Handlers are stored by CommandManager rather than by this instance, so no event
            // field exists here.
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        #endregion

        #region Public Constructors

        public ActionCommand(Action<object> execute)
        {
            executeHandler = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public ActionCommand(Action<object> execute, Func<object, bool> canExecute)
            : this(execute)
        {
            // A null predicate is accepted here and makes CanExecute return true.
            canExecuteHandler = canExecute;
        }

        #endregion

        #region Public Methods

        public bool CanExecute(object parameter)
        {
            return canExecuteHandler == null || canExecuteHandler(parameter);
        }

        public void Execute(object parameter)
        {
            executeHandler(parameter);
        }

        #endregion
    }
}
