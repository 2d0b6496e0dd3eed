using System;
using System.Windows.Input;
using InverterConfig.Resources;

namespace InverterConfig.Helpers
{
    /// <summary>
    /// A command helper to create custom delegate commands in MVVM
    /// </summary>
    public class RelayCommand : ICommand
    {
        /// <summary>
        /// The Execute action delegate
        /// </summary>
        private readonly Action<object> execute;

        /// <summary>
        /// The CanExecute predicate delegate
        /// </summary>
        private readonly Predicate<object> canExecute;

        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommand"/> class that can always execute.
        /// </summary>
        /// <param name="execute">The Execute action delegate</param>
        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommand"/> class.
        /// </summary>
        /// <param name="execute">The Execute action delegate</param>
        /// <param name="canExecute">The CanExecute predicate delegate; null means always enabled</param>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException(Default.ExecuteText);
            }

            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// Occurs when the WPF command manager suggests a requery.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Determines whether the command can execute with the specified parameter.
        /// </summary>
        /// <param name="parameter">The parameter object</param>
        /// <returns>True if there is no predicate or the predicate accepts the parameter</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            return this.canExecute == null || this.canExecute(parameter);
        }

        /// <summary>
        /// Runs the Execute action with the parameter.
        /// </summary>
        /// <param name="parameter">Data used by the command; may be null.</param>
        public void Execute(object parameter)
        {
            this.execute(parameter);
        }
    }
}
