/*
 * Turns a delegate and an optional guard into a WPF ICommand, so a view model can expose actions
 * that buttons bind to and that code behind calls directly.
 */
using System;
using System.Windows.Input;

namespace TelreTor.Commands
{
    /// <summary>
    /// ICommand over an action and its guard. CanExecuteChanged rides on CommandManager, so
    /// CommandManager.InvalidateRequerySuggested re-queries every bound control.
    /// </summary>
    public class CustomCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        public CustomCommand(Action<object> execute, Predicate<object> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            // With no guard the command is always enabled.
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            // Execute does not check the guard, so a direct call runs the action whatever
            // CanExecute would answer.
            execute(parameter);
        }
    }
}
