using System;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using InverterConfig.Constants;
using log4net;
using System.Reflection;
using InverterConfig.EventArguments;

namespace InverterConfig.UI
{
    /// <summary>
    /// This is the WindowBase base class for all windows.
    /// It implements the GalaSoft's MvvmLight Messenger pattern to
    /// talk to the viewmodel with the Messenger.Default.Send.
    /// </summary>
    public class WindowBase : Window
    {
        protected static readonly ILog Log = LogManager.GetLogger((MethodBase.GetCurrentMethod().DeclaringType));
        /// <summary>
        /// Registers with the messenger at construction. Closed undoes this so the messenger stops
        /// delivering to the closed window.
        /// </summary>
        public WindowBase()
        {
            // add notification handler for Messenger pattern
            RegisterNotificationHandlers();

            // add close window handler
            Closed += WindowBase_Closed;
        }

        /// <summary>
        /// Register handler for notification messages
        /// and message box requests from MVVM pattern
        /// </summary>
        protected virtual void RegisterNotificationHandlers()
        {
            // register notification handler for MVVM pattern
            Messenger.Default.Register<NotificationMessage<object[]>>(this, NotificationMessageHandler);

            // register message box handler for MVVM pattern
            Messenger.Default.Register<NotificationMessage<RequestMessageBoxEventArgs>>(this, MessageBoxHandler);
        }

        protected virtual void UnregisterNotificationHandlers()
        {
            // Unregister notification handler for MVVM pattern
            Messenger.Default.Unregister<NotificationMessage<object[]>>(this, NotificationMessageHandler);

            // Unregister message box handler for MVVM pattern
            Messenger.Default.Unregister<NotificationMessage<RequestMessageBoxEventArgs>>(this, MessageBoxHandler);
        }
        /// <summary>
        /// Handler for cleanup when window is closed.
        /// </summary>
        private void WindowBase_Closed(object sender, EventArgs e)
        {
            // Unregister notification handler for MVVM pattern
            UnregisterNotificationHandlers();

            // Gives back the cursor that the view model pushed in InitCursor.
            if (DataContext is InverterConfigViewModelBase)
                ((InverterConfigViewModelBase)DataContext).RestoreCursor();

        }

        /// <summary>
        /// Notification message handler for MVVM pattern.
        /// The NotificationMessage is identified by the Notification message string.
        /// The message can be filtered on the sender.
        /// </summary>
        /// <param name="message">The message.</param>
        protected virtual void NotificationMessageHandler(NotificationMessage<object[]> message)
        {
            // check if notification is send to window
            switch (message.Notification)
            {
                // The match is on the view model's type, not its instance, so every open window
                // with a DataContext of that type closes.
                case "CloseWindow":
                    // filter the the sender view model type
                    if ((message.Sender != null) && (DataContext != null) && (message.Sender.GetType() == DataContext.GetType()))
                        Close();
                    break;
            }
        }

        /// <summary>
        /// MVVM messenger for show message box requests
        /// </summary>
        /// <param name="message">The message received.</param>
        protected virtual void MessageBoxHandler(NotificationMessage<RequestMessageBoxEventArgs> message)
        {
            // check if requestmessage box is send to window
            switch (message.Notification)
            {
                // Same type-based filter, but the DataContext type is read on the UI thread
                // because the message may come from another thread.
                case "RequestMessageBox":
                    // filter the the sender view model type
                    if ((message.Sender != null) && (message.Sender.GetType() == GetDataContextType()))
                        ShowMessageBox(message.Sender, message.Content);
                    break;
            }
        }

        /// <summary>
        /// Thread safe get the type of the DataContext for a window.
        /// </summary>
        /// <returns>Type of the DataContext for the window or null</returns>
        private Type GetDataContextType()
        {
            // DataContext belongs to the window's dispatcher, so off-thread calls re-enter this
            // method on the UI thread.
            if (Dispatcher.CheckAccess() == false)
                return (Type) Dispatcher.Invoke((Func<Type>) (() => GetDataContextType()));

            return DataContext == null ? null : DataContext.GetType();
        }

        /// <summary>
        /// Thread safe show MessageBox and return the MessageBoxResult.
        /// MessageBoxResult is also propagted to the sender viewmodel via the RequestMessageBoxEventArgs.
        /// Used to confirm message for the user.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The MessageArguments containing message and label parameters for the MessageBox.</param>
        protected MessageBoxResult ShowMessageBox(object sender, RequestMessageBoxEventArgs args)
        {
            // Invoke blocks until the box is closed, so args.Result is already set when it is
            // returned to the caller on the other thread.
            if (Dispatcher.CheckAccess() == false)
            {
                Dispatcher.Invoke((Action) (() => ShowMessageBox(sender, args)));
                return args.Result;
            }

            // The result is also stored in args, which is how the requesting view model sees the
            // answer.
            args.Result = MessageBox.Show(this, args.Message, args.Caption, args.Buttons, args.Icon);
            return args.Result;
        }
    }
}
