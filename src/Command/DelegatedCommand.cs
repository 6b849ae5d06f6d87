using System;
using System.Windows.Input;

namespace QuickBooksToolsHub.Command
{
    /// <summary>
    /// Command that runs the view model's method when the view sends it
    /// </summary>
    public class DelegatedCommand : ICommand
    {
        /// <summary>
        /// Method run by the command
        /// </summary>
        private readonly Action action;

        public DelegatedCommand(Action action)
        {
            this.action = action;
        }

        /// <summary>
        /// The command can always run, so this is never raised
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            action();
        }
    }
}
