/*
 * Opens the application's dialog windows in response to messenger notifications. On construction
 * it subscribes to NotificationMessage<object[]> on the default messenger. The handler matches
 * each message's Notification string against the Notifications constants and routes it to a method
 * that builds the window through WindowFactory, attaches it to RootWindow and shows it modally.
 * Both properties must be assigned before the first matching message arrives, because the handlers
 * use them without checks. Some notifications carry an argument in Content[0], which is cast to
 * the type the factory expects.
 */
using System.Windows;
using InverterConfig.Constants;
using GalaSoft.MvvmLight.Messaging;
using InverterConfig.UI;
using InverterConfig.UI.FirmwareUpdate;
using InverterConfig.UI.MainWindow;
using InverterConfig.UI.Reboot;
using Business.DeviceCapabilities;
using InverterConfig.UI.ReactivePower;
using InverterConfig.UI.ReactivePower.OperatingModes;

namespace InverterConfig
{
    public class WindowLauncher
    {
        /// <summary>
        /// Registration happens here, so the instance receives messages as soon as it exists,
        /// before WindowFactory and RootWindow are set. A matching message sent in that gap ends in
        /// a NullReferenceException.
        /// </summary>
        public WindowLauncher()
        {
            RegisterNotificationHandlers();
        }

        /// <summary>
        /// Builds every window this class opens except the parameter import window.
        /// </summary>
        public WindowFactory WindowFactory { get; set; }

        /// <summary>
        /// Owner of the dialogs and host of the parameter import window. The connect window is the
        /// only one opened without it as owner.
        /// </summary>
        public MainWindow RootWindow { get; set; }

        private void RegisterNotificationHandlers()
        {
            // Only messages sent as NotificationMessage<object[]> reach the handler; the same
            // notification string sent with another message type is not delivered here. Because
            // Messenger.Default is shared, any sender in the application can trigger these
            // windows.
            Messenger.Default.Register<NotificationMessage<object[]>>(this, NotificationMessageHandler);
        }

        /// <summary>
        /// Runs synchronously inside the sender's Send call. Because most branches end in
        /// ShowDialog, the sender stays blocked until the dialog closes.
        /// </summary>
        private void NotificationMessageHandler(NotificationMessage<object[]> message)
        {
            // Matching is by value. For example, the case OpenAnalogueInputs matches the string
            // "OpenAnalogueInputsWindow". A notification with no case falls through with no
            // effect.
            switch (message.Notification)
            {

                case Notifications.OpenEthernetSettings:
                    OpenEthernetConfigWindow();
                    break;
                case Notifications.OpenAnalogueInputs:
                    OpenAnalogueInputsWindow();
                    break;
                case Notifications.OpenRS485Settings:
                    OpenRS485SettingsWindow();
                    break;
                case Notifications.OpenFirmwareUpdateWindow:
                    OpenFirmwareUpdateWindow(message.Content);
                    break;
                case Notifications.OpenParticipantScan:
                    OpenParticipantScanWindow();
                    break;
                case Notifications.OpenParticipantOverview:
                    OpenParticipantOverviewWindow();
                    break;
                case Notifications.OpenPortalSettings:
                    OpenPortalSettingsWindow(message.Content);
                    break;
                case Notifications.OpenDataLoggerSettings:
                    OpenDataLoggerSettingsWindow();
                    break;
                case Notifications.OpenPreferences:
                    // The OpenPreferences notification opens the window built by
                    // CreateLanguageWindow.
                    OpenLanguageWindow();
                    break;
                case Notifications.OpenSystemOfUnits:
                    OpenSystemOfUnitsWindow();
                    break;
                case Notifications.OpenUpdateSettingsWindow:
                    OpenUpdateSettingsWindow();
                    break;
                case Notifications.OpenPasswordWindow:
                    OpenPasswordWindow();
                    break;
                case Notifications.OpenAbout:
                    OpenAboutWindow();
                    break;
                case Notifications.OpenNewConnection:
                    OpenConnectWindow();
                    break;
                case Notifications.OpenReboot:
                    OpenRebootWindow();
                    break;
                case Notifications.OpenErrorEvent:
                    OpenErrorEventWindow();
                    break;
                case Notifications.OpenCountryCode:
                    OpenCountryCodeWindow();
                    break;
                case Notifications.OpenParameterExport:
                    OpenParameterExportWindow();
                    break;
                case Notifications.OpenParameterImport:
                    // The import window is not built by WindowFactory; RootWindow owns it and
                    // launches it itself. The return ends the handler just as break would.
                    RootWindow.ParameterImportWindow.Launch();
                    return;
                case Notifications.OpenHysteresisGraph:
                    OpenHysteresisGraphWindow(message.Content);
                    break;
                case Notifications.OpenCosPhiOverVoltageGraph:
                    OpenCosPhiOverVoltageGraphWindow(message.Content);
                    break;
                case Notifications.OpenCosPhiOverPGraph:
                    OpenCosPhiOverPGraphWindow(message.Content);
                    break;
                case Notifications.OpenQOverGridVoltageGraph:
                    OpenQOverGridVoltageGraphWindow(message.Content);
                    break;
            }
        }

        /// <summary>
        /// Each Open method follows the same steps. It creates the window, makes RootWindow its
        /// owner so the dialog stays above the main window, centers it on that owner, then shows it
        /// modally.
        /// </summary>
        private void OpenParameterExportWindow()
        {
            var window = WindowFactory.CreateParameterExportWindow();
            window.Owner = RootWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // ShowDialog is skipped for a window that IsWindowAlreadyClosed reports as closed,
            // because WPF throws InvalidOperationException when ShowDialog is called after a
            // window has closed.
            if (!window.IsWindowAlreadyClosed())
                window.ShowDialog();
        }

        private void OpenRebootWindow()
        {
            var window = WindowFactory.CreateRebootWindow();
            window.Owner = RootWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (!window.IsWindowAlreadyClosed())
                window.ShowDialog();
        }

        private void OpenEthernetConfigWindow()
        {
            var window = WindowFactory.CreateEthernetConfigWindow();
            window.Owner = RootWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (!window.IsWindowAlreadyClosed())
                window.ShowDialog();
        }

        private void OpenCountryCodeWindow()
        {
            var window = WindowFactory.CreateCountryCodeWindow();
            window.Owner = RootWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (!window.IsWindowAlreadyClosed())
                window.ShowDialog();
        }

        private void OpenRS485SettingsWindow()
        {
            var window = WindowFactory.CreateRS485Window();
            window.Owner = RootWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (!window.IsWindowAlreadyClosed())
                window.ShowDialog();
        }

        private void OpenErrorEventWindow()
        {
            var window = WindowFactory.CreateErrorEventWindow();
            window.Owner = RootWindow;
            // Unlike the other owned dialogs, this one is centered on the screen rather than on
            // its owner.
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            if (!window.IsWindowAlreadyClosed())
                window.ShowDialog();
        }

        private void OpenConnectWindow()
        {
            var window = WindowFactory.CreateConnectWindow();
            // With no Owner set, this window is not tied to RootWindow, so it is centered on the
            // screen instead.
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            if (!window.IsWindowAlreadyClosed())
                window.ShowDialog();
        }

        private void OpenAnalogueInputsWindow()
        {
            var window = WindowFactory.CreateAnalogInputsWindow();
            window.Owner = RootWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (!window.IsWindowAlreadyClosed())
                window.ShowDialog();
        }

        private void OpenPortalSettingsWindow(object[] args)
        {
            // Content must hold at least one element. A null Content throws NullReferenceException
            // and an empty array throws IndexOutOfRangeException. An element of another type
            // becomes null through the as cast, and that null is passed on to the factory.
            var deviceCapabilities = args[0] as Business.DeviceCapabilities.DeviceCapabilities;
            var window = WindowFactory.CreatePortalWindow(deviceCapabilities);
            window.Owner = RootWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (!window.IsWindowAlreadyClosed())
                window.ShowDialog();
        }

        private void OpenFirmwareUpdateWindow(object[] args)
        {
            // The details come from Content[0] under the same rules as the portal window: a
            // missing element throws, and a wrong type reaches the factory as null.
            var updaterDetails = args[0] as UpdateWindowDetails;
            var window = WindowFactory.CreateFirmwareUpdateWindow(updaterDetails);
            window.Owner = RootWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (!window.IsWindowAlreadyClosed())
                window.ShowDialog();
        }

        private void OpenParticipantScanWindow()
        {
            var window = WindowFactory.CreateParticipantScanWindow();
            window.Owner = RootWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (!window.IsWindowAlreadyClosed())
                window.ShowDialog();
        }

        private void OpenParticipantOverviewWindow()
        {
            var window = WindowFactory.CreateParticipantOverviewWindow();
            window.Owner = RootWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (!window.IsWindowAlreadyClosed())
                window.ShowDialog();
        }

        private void OpenDataLoggerSettingsWindow()
        {
            // The data logger window needs no argument from the message, so Content is not read.
            var window = WindowFactory.CreateDataLoggerSettingsWindow();
            window.Owner = RootWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (!window.IsWindowAlreadyClosed())
                window.ShowDialog();
        }

        private void OpenSystemOfUnitsWindow()
        {
            var window = WindowFactory.CreateSystemOfUnitsWindow();
            window.Owner = RootWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (!window.IsWindowAlreadyClosed())
                window.ShowDialog();
        }

        private void OpenUpdateSettingsWindow()
        {
            var window = WindowFactory.CreateUpdateSettingsWindow();
            window.Owner = RootWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (!window.IsWindowAlreadyClosed())
                window.ShowDialog();
        }

        private void OpenLanguageWindow()
        {
            // Reached through the OpenPreferences notification, not through a language-specific
            // key.
            var window = WindowFactory.CreateLanguageWindow();
            window.Owner = RootWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (!window.IsWindowAlreadyClosed())
                window.ShowDialog();
        }

        private void OpenPasswordWindow()
        {
            var window = WindowFactory.CreatePasswordWindow();
            window.Owner = RootWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (!window.IsWindowAlreadyClosed())
                window.ShowDialog();
        }

        private void OpenAboutWindow()
        {
            var window = WindowFactory.CreateAboutWindow();
            window.Owner = RootWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (!window.IsWindowAlreadyClosed())
                window.ShowDialog();
        }

        private void OpenHysteresisGraphWindow(object[] args)
        {
            // The chart arguments come from the first Content element; a missing element throws
            // and a wrong type reaches the factory as null.
            var hysteresisChartArguments = args[0] as HysteresisChartArguments;
            var window = WindowFactory.CreateHysteresisGraphWindow(hysteresisChartArguments);
            window.Owner = RootWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (!window.IsWindowAlreadyClosed())
                window.ShowDialog();
        }

        private void OpenCosPhiOverPGraphWindow(object[] args)
        {
            // Same argument rule as the hysteresis graph, with CosPhiOverPChartArguments as the
            // expected type.
            var cosPhiOverPChartArguments = args[0] as CosPhiOverPChartArguments;
            var window = WindowFactory.CreateCosPhiOverPGraphWindow(cosPhiOverPChartArguments);
            window.Owner = RootWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (!window.IsWindowAlreadyClosed())
                window.ShowDialog();
        }

        private void OpenCosPhiOverVoltageGraphWindow(object[] args)
        {
            // Same argument rule, with CosPhiOverVoltageChartArguments as the expected type.
            var cosPhiOverVoltageChartArguments = args[0] as CosPhiOverVoltageChartArguments;
            var window = WindowFactory.CreateCosPhiOverVoltageGraphWindow(cosPhiOverVoltageChartArguments);
            window.Owner = RootWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (!window.IsWindowAlreadyClosed())
                window.ShowDialog();
        }

        private void OpenQOverGridVoltageGraphWindow(object[] args)
        {
            // Same argument rule, with QOverGridVoltageChartArguments as the expected type.
            var qOverGridVoltageChartArguments = args[0] as QOverGridVoltageChartArguments;
            var window = WindowFactory.CreateQOverGridVoltageGraphWindow(qOverGridVoltageChartArguments);
            window.Owner = RootWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (!window.IsWindowAlreadyClosed())
                window.ShowDialog();
        }
    }
}
