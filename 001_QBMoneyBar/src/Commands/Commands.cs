using System;
using System.Windows.Input;

namespace QBMoneyBar.Commands
{
    /// <summary>
    /// Runs an action; with a predicate, Execute runs it only while the predicate allows.
    /// </summary>
    public class DelegatedCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public DelegatedCommand(Action execute)
            : this(execute, null)
        {
        }

        public DelegatedCommand(Action execute, Func<bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute();
        }

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                _execute();
            }
        }
    }

    /// <summary>
    /// The command that the batch e-mail view model ran.
    /// </summary>
    public class EmailCCommandsEventArgs : EventArgs
    {
        public EmailCCommandsEventArgs(CommandKind command)
        {
            Command = command;
        }

        public CommandKind Command { get; private set; }
    }

    /// <summary>
    /// Asks the host for the transactions dated from _fromDate to _toDate, of _entityType only when
    /// it is set; partialLoad lets the host hand them over in parts, and the host sets moreToLoad
    /// while parts remain.
    /// </summary>
    public class QBMoneyBarAllTransactionLoadCmdArgs : EventArgs
    {
        public DateTime _fromDate;
        public DateTime _toDate;
        public string _entityType;
        public bool partialLoad;
        public bool moreToLoad;

        public QBMoneyBarAllTransactionLoadCmdArgs(DateTime fromDate, DateTime toDate)
        {
            _fromDate = fromDate;
            _toDate = toDate;
            _entityType = string.Empty;
            partialLoad = true;
        }
    }
}
