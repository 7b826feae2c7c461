// Stand-in for Prism's DelegateCommand, which no registry here serves: the members CysaRo calls.
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    /// <summary>
    /// A command that runs an action; it can always execute.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action _execute;

        public DelegateCommand(Action execute)
        {
            _execute = execute;
        }

        public event EventHandler? CanExecuteChanged { add { } remove { } }

        public void Execute() => _execute();

        bool ICommand.CanExecute(object? parameter) => true;

        void ICommand.Execute(object? parameter) => Execute();
    }

    /// <summary>
    /// A command that runs an action with its parameter; it can always execute.
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public DelegateCommand(Action<T> execute)
        {
            _execute = execute;
        }

        public event EventHandler? CanExecuteChanged { add { } remove { } }

        public void Execute(T parameter) => _execute(parameter);

        bool ICommand.CanExecute(object? parameter) => true;

        void ICommand.Execute(object? parameter) => Execute((T)parameter!);
    }
}
