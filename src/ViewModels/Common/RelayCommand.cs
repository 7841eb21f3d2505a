using System;
using System.Windows.Input;

namespace ColonizationGame.ViewModels.Common
{
    /// <summary>
    /// A command that hands its parameter, cast to T, to an action. It can always execute.
    /// </summary>
    public sealed class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public RelayCommand(Action<T> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _execute((T)parameter);
    }
}
