/*
 * Wraps an execute delegate and an optional can-execute predicate as an ICommand whose
 * CanExecuteChanged subscriptions go straight to WPF's CommandManager.RequerySuggested.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;

namespace Pritelio.Atlanta.MVVM
{
    public class RelayCommand : ICommand
    {
        readonly Action<object> _execute;
        readonly Predicate<object> _canExecute;
        /// <summary>
        /// Set once the predicate throws; from then on CanExecute returns false without calling the
        /// predicate again.
        /// </summary>
        bool canExecuteHasFailed;

        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // Execute is required, while a null canExecute means the command can always run.
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }

        [DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            try
            {
                if (canExecuteHasFailed)
                {
                    return false;
                }

                return _canExecute == null || _canExecute(parameter);
            }
            catch (Exception)
            {
                // The first exception still reaches the caller, and only later queries are
                // short-circuited.
                canExecuteHasFailed = true;
                throw;
            }
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
