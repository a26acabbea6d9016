/*
 * Wraps delegates as an ICommand. The parameterless overloads adapt to object-taking delegates
 * that ignore their argument.
 */
using System;
using System.Windows.Input;

namespace Pos.Common.Mvvm.Commands
{
    /// <summary>
    /// ICommand that runs a delegate; CanExecute asks the optional predicate.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        /// <summary>
        /// Not readonly because SetExecutedWithParameter can replace it. A null delegate makes
        /// Execute do nothing.
        /// </summary>
        private Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public DelegateCommand(Action execute)
            : this(o => execute())
        {
        }

        public DelegateCommand(Action execute, Func<bool> canExecute)
            : this(o => execute(), o => canExecute())
        {
        }

        public DelegateCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // With no predicate, the command can always run.
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute?.Invoke(parameter);
        }

        /// <summary>
        /// Replaces the delegate the command runs.
        /// </summary>
        public void SetExecutedWithParameter(Action<object> execute)
        {
            _execute = execute;
        }

        /// <summary>
        /// Nothing in this class raises CanExecuteChanged on its own. Callers must call this when
        /// the predicate's answer may have changed.
        /// </summary>
        public void RaiseCanExecutedChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
