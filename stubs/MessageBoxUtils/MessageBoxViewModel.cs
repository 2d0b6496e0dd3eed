// Stand-in for the outside library MessageBoxUtils.
using System;
using System.Windows;
using System.Windows.Input;

namespace MessageBoxUtils
{
    /// <summary>
    /// View model of a message box window: its texts, buttons and options, and the answer (icon and default button are
    /// left to the window).
    /// </summary>
    public class MessageBoxViewModel
    {
        private readonly Window owner;

        /// <summary>
        /// Creates the view model of a message box window.
        /// </summary>
        /// <param name="owner">The message box window.</param>
        /// <param name="caption">The title.</param>
        /// <param name="message">The message.</param>
        /// <param name="buttonOption">The buttons shown.</param>
        /// <param name="image">The icon.</param>
        /// <param name="defaultResult">The answer of the default button.</param>
        /// <param name="options">The options.</param>
        public MessageBoxViewModel(Window owner, string caption, string message, MessageBoxButton buttonOption,
            MessageBoxImage image, MessageBoxResult defaultResult, MessageBoxOptions options)
        {
            this.owner = owner;
            Caption = caption;
            Message = message;
            ButtonOption = buttonOption;
            Options = options;
            EscapeCommand = new Command(Escape);
            CloseCommand = new Command(SettleResult);
            YesCommand = new Command(() => Answer(MessageBoxResult.Yes));
            NoCommand = new Command(() => Answer(MessageBoxResult.No));
            OkCommand = new Command(() => Answer(MessageBoxResult.OK));
        }

        /// <summary>Gets the title.</summary>
        public string Caption { get; private set; }

        /// <summary>Gets the message.</summary>
        public string Message { get; private set; }

        /// <summary>Gets the buttons shown.</summary>
        public MessageBoxButton ButtonOption { get; private set; }

        /// <summary>Gets the options.</summary>
        public MessageBoxOptions Options { get; private set; }

        /// <summary>Gets or sets the answer; None until one is given.</summary>
        public MessageBoxResult Result { get; set; }

        /// <summary>Gets the command for Escape: it answers as a dismissal and closes the window (not with Yes/No).</summary>
        public ICommand EscapeCommand { get; private set; }

        /// <summary>Gets the command for a window closed without an answer: the answer becomes the dismissal.</summary>
        public ICommand CloseCommand { get; private set; }

        /// <summary>Gets the command of the Yes button: answers Yes and closes the window.</summary>
        public ICommand YesCommand { get; private set; }

        /// <summary>Gets the command of the No button: answers No and closes the window.</summary>
        public ICommand NoCommand { get; private set; }

        /// <summary>Gets the command of the OK button: answers OK and closes the window.</summary>
        public ICommand OkCommand { get; private set; }

        private void Answer(MessageBoxResult result)
        {
            Result = result;
            owner.Close();
        }

        private MessageBoxResult Dismissal
        {
            get
            {
                switch (ButtonOption)
                {
                    case MessageBoxButton.OK:
                        return MessageBoxResult.OK;
                    case MessageBoxButton.YesNo:
                        return MessageBoxResult.None;
                    default:
                        return MessageBoxResult.Cancel;
                }
            }
        }

        private void Escape()
        {
            if (Dismissal != MessageBoxResult.None)
            {
                Result = Dismissal;
                owner.Close();
            }
        }

        private void SettleResult()
        {
            if (Result == MessageBoxResult.None)
            {
                Result = Dismissal;
            }
        }

        private class Command : ICommand
        {
            private readonly Action action;

            public Command(Action action)
            {
                this.action = action;
            }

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
}
