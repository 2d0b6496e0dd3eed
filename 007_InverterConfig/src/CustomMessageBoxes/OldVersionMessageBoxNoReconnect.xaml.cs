/*
 * Shows a modal WPF message box about outdated hardware, driven entirely by a MessageBoxViewModel
 * that the window binds to. Show checks the options, builds the window, hands it to the optional
 * owner setter and plays a system sound chosen by the icon. It then creates the view model, sets
 * it as DataContext, waits in ShowDialog and returns the view model's Result. During display,
 * chrome setup, the Escape key and window closing all go through that same view model, and
 * hyperlinks start their target URI.
 */
using MessageBoxUtils;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Diagnostics;
using InverterConfig.Helpers;
using Business.Extensions;

namespace InverterConfig.CustomMessageBoxes
{
    /// <summary>
    /// Interaction logic for OldVersionMessageBoxNoReconnect.xaml
    /// </summary>
    public partial class OldVersionMessageBoxNoReconnect
    {
        private MessageBoxViewModel _viewModel;
        /// <summary>
        /// A separate copy exists per thread; each call to Show replaces it with the window it just
        /// created.
        /// </summary>
        [ThreadStatic]
        private static OldVersionMessageBoxNoReconnect _messageBoxWindow;

        public OldVersionMessageBoxNoReconnect()
        {
            InitializeComponent();
            // Filled once after InitializeComponent by formatting the old-hardware message
            // resource with the product name.
            OldHardwareVersionText = InverterConfig.Resources.Messages.OldHardwareVersion.SafeFormat(AssemblyInformation.ProductName);
        }

        public string OldHardwareVersionText { get; set; }


        public static MessageBoxResult Show(Action<Window> setOwner, string messageBoxText, string caption,
           MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, MessageBoxOptions options)
        {
            // check if any not-possible flags are set
            // No ‘Default Desktop Only’ support
            if ((options & MessageBoxOptions.DefaultDesktopOnly) == MessageBoxOptions.DefaultDesktopOnly)
            {
                // The AND test catches this flag even inside a combined value, so any options
                // containing DefaultDesktopOnly throw.
                throw new NotImplementedException();
            }

            // Service Notification 
            if ((options & MessageBoxOptions.ServiceNotification) == MessageBoxOptions.ServiceNotification)
            {
                // ServiceNotification is rejected the same way, whether it is alone or combined
                // with other flags.
                throw new NotImplementedException();
            }

            // create the message box window
            _messageBoxWindow = new OldVersionMessageBoxNoReconnect();
            // The owner has to be set before the blocking ShowDialog below; passing null simply
            // skips this step.
            if (setOwner != null) setOwner(_messageBoxWindow);
            PlayMessageBeep(icon);

            // view model of the window will perform all the computation required to configure and display
            // the message box according to the parameters and options provided
            _messageBoxWindow._viewModel = new MessageBoxViewModel(_messageBoxWindow, caption, messageBoxText, button, icon,
                defaultResult, options);

            // view no longer contains procedural window logic. it is all data-bound to the window's view model
            _messageBoxWindow.DataContext = _messageBoxWindow._viewModel;
            // Nothing returns from here until the window closes. The overrides and handlers that
            // run meanwhile read _viewModel, which is why the view model is created and bound
            // first.
            _messageBoxWindow.ShowDialog();

            // return the results of dialog processing to the actual caller
            return _messageBoxWindow._viewModel.Result;
        }

        /// <summary>
        /// Icons with shared enum values play the same sound: Error and Stop act as Hand, Warning
        /// as Exclamation, Information as Asterisk; None plays the plain beep.
        /// </summary>
        private static void PlayMessageBeep(MessageBoxImage icon)
        {
            switch (icon)
            {
                case MessageBoxImage.Hand:
                    System.Media.SystemSounds.Hand.Play();
                    break;
                case MessageBoxImage.Exclamation:
                    System.Media.SystemSounds.Exclamation.Play();
                    break;
                case MessageBoxImage.Question:
                    System.Media.SystemSounds.Question.Play();
                    break;
                case MessageBoxImage.Asterisk:
                    System.Media.SystemSounds.Asterisk.Play();
                    break;
                default:
                    System.Media.SystemSounds.Beep.Play();
                    break;
            }
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            WindowHelper.RemoveIcon(this);

            // An exact match on the full Options value: only RightAlign alone triggers right
            // alignment, while combined flags fall through without effect.
            switch (_viewModel.Options)
            {
                case MessageBoxOptions.RightAlign:
                    WindowHelper.SetRightAligned(this);
                    break;
                case MessageBoxOptions.None:
                    break;
                case MessageBoxOptions.RtlReading:
                    break;
            }

            var menu = new SystemMenuHelper(this);
            // Yes/No boxes get their close button disabled through the system menu helper.
            if (_viewModel.ButtonOption == MessageBoxButton.YesNo)
            {
                menu.DisableCloseButton = true;
            }
            // The resize menu entry is removed for every button layout.
            menu.RemoveResizeMenu = true;
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // The key is forwarded to EscapeCommand; closing or not is up to the view model.
                _viewModel.EscapeCommand.Execute(null);
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Called for every way the window can close, after base processing, so the view model
            // can settle its Result before Show returns it.
            _viewModel.CloseCommand.Execute(null);
        }



        private void Hyperlink_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            //Launch the browser    
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            // Handled is set so the navigation event stops routing once the URI has been started.
            e.Handled = true;
        }
    }
}
