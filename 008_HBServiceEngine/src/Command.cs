using System;
using System.Windows.Input;

namespace HBServiceEngine
{
    /// <summary>
    /// Runs an action with the command parameter; whether it can execute is fixed when it is made.
    /// </summary>
    public class Command : ICommand
    {
        private readonly Action<object> _execute;
        private readonly bool _canExecute;

        public Command(Action<object> execute, bool canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        // The answer of CanExecute never changes, so there is nothing to raise.
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute;
        }

        public void Execute(object parameter)
        {
            if (_canExecute)
                _execute(parameter);
        }
    }
}
