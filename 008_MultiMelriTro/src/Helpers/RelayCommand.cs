using System;
using System.Windows.Input;
using MultiMelriTro.Resources;

namespace MultiMelriTro.Helpers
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
        /// Initializes a new instance of the <see cref="RelayCommand"/> class and
        /// sets whether the action can always execute or not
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
        /// <param name="canExecute">The CanExecute predicate delegate</param>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // The execute delegate is required, but the predicate may be null, and a null
            // predicate means the command is always enabled.
            if (execute == null)
            {
                throw new ArgumentNullException(MainWindow.ExecuteText);
            }

            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// Occurs when command requery is called
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // Handlers are attached to the WPF command manager rather than stored here, so requery
            // is driven by UI events and this command never raises the event itself.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Determines whether a command can execute with the specified parameter
        /// </summary>
        /// <param name="parameter">The parameter object</param>
        /// <returns>
        /// True if the command can execute with the specified parameter object, else false
        /// </returns>
        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // A missing predicate counts as always executable; otherwise the result comes from the
            // predicate for this parameter.
            return this.canExecute == null || this.canExecute(parameter);
        }

        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">Data used by the command.</param>
        /// <remarks>
        /// If the command does not require data to be passed,this object can be set to null.
        /// </remarks>
        public void Execute(object parameter)
        {
            // The parameter is passed through unchanged and may be null when the binding supplies
            // no data.
            this.execute(parameter);
        }
    }
}
