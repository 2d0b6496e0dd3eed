/*
 * Loads up to 1000 error memory entries from the connected inverter on a background worker, shows
 * them, and exports them as an XML report to a file or an e-mail attachment. GetErrorEvents starts
 * the worker. DoWork reads the entries, drops those whose name begins with "Ack:", and turns the
 * rest into ErrorEventViewModel rows. RunWorkerCompleted then refills ErrorEvents with all rows
 * and FilteredErrorEvents with the rows whose code is not blacklisted. CanReport follows whether
 * ErrorEvents has rows and gates both report commands. Exports use ErrorEvents, not the filtered
 * list, and write to ExportFileName, which the window or SendReport sets before ExportXmlCommand
 * runs.
 */
using Business;
using Business.Entities;
using Business.ErrorEvents;
using Business.Managers;

using InverterConfig.EventArguments;
using InverterConfig.Helpers;
using InverterConfig.Properties;

using ComDLL.Device;

using Services.Mail;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Input;

using ErrorTypes = Business.Enums.ErrorType;
using InverterStates = Business.Enums.InverterState;
using System.Collections.Generic;
using Business.Utils;
using System.Linq;
using Business.Extensions;

namespace InverterConfig.UI.ErrorEvents
{
    public class ErrorEventWindowViewModel : InverterConfigViewModelBase
    {
        /// <summary>
        /// Passed to GetLastErrors as the number of entries to request.
        /// </summary>
        const short NR_OF_DEVICE_ERRORS = 1000;

        #region Members
        private bool isBusy;
        /// <summary>
        /// Set to false one second after each fetch completes.
        /// </summary>
        private bool centerOnSizeChanged;

        private ObservableCollection<ErrorEventViewModel> errorEvents;
        /// <summary>
        /// The rows of errorEvents minus the blacklisted codes; both lists hold the same row
        /// instances.
        /// </summary>
        private ObservableCollection<ErrorEventViewModel> filteredErrorEvents;
        private bool canReport;

        private ICommand getErrorEventsFromInverterCommand;
        private ICommand launchXmlExportFileChooserCommand;
        private ICommand exportXmlCommand;
        private ICommand sendReportCommand;
        #endregion
    
        public ErrorEventWindowViewModel(Business.Connection connection)
            : base(connection)
        {
            // Both collections are created here and later cleared and refilled in place rather
            // than replaced.
            this.ErrorEvents = new ObservableCollection<ErrorEventViewModel>();
            FilteredErrorEvents = new ObservableCollection<ErrorEventViewModel>();
        }

        #region Properties
        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }
        public bool CenterOnSizeChanged
        {
            get { return centerOnSizeChanged; }
            set
            {
                centerOnSizeChanged = value;
                RaisePropertyChanged(() => CenterOnSizeChanged);
            }
        }

        public ObservableCollection<ErrorEventViewModel> ErrorEvents
        {
            get { return this.errorEvents; }
            set
            {
                this.errorEvents = value;
                RaisePropertyChanged("ErrorEvents");
            }
        }

        public ObservableCollection<ErrorEventViewModel> FilteredErrorEvents
        {
            get { return this.filteredErrorEvents; }
            set
            {
                this.filteredErrorEvents = value;
                RaisePropertyChanged(() => FilteredErrorEvents);
            }
        }
        public bool CanReport
        {
            get { return this.canReport; }
            set
            {
                this.canReport = value;
                RaisePropertyChanged(() => CanReport);
            }
        }
        /// <summary>
        /// Destination path for ExportXml, set either by the window's save dialog or by SendReport.
        /// </summary>
        public string ExportFileName { get; set; }
        #endregion

        #region ICommands
        public ICommand GetErrorEventsFromInverterCommand
        {
            get
            {
                return this.getErrorEventsFromInverterCommand ?? (this.getErrorEventsFromInverterCommand = new RelayCommand(param =>
                        GetErrorEvents()));
            }
        }
        public ICommand LaunchXmlExportFileChooserCommand
        {
            get
            {
                // Does not export by itself. It raises "LaunchXmlFileChooser" so the window shows
                // a save dialog and then runs ExportXmlCommand. It can execute only while
                // CanReport is true.
                return this.launchXmlExportFileChooserCommand ?? (this.launchXmlExportFileChooserCommand = new RelayCommand(param => LaunchExportXml(), param => CanReport));
            }
        }
        public ICommand ExportXmlCommand
        {
            get
            {
                // Has no CanExecute condition, unlike the two report commands.
                return this.exportXmlCommand ?? (this.exportXmlCommand = new RelayCommand(param => ExportXml()));
            }
        }
        public ICommand SendReportCommand
        {
            get
            {
                return this.sendReportCommand ?? (this.sendReportCommand = new RelayCommand(param => SendReport(),
                    param => CanReport));
            }
        }
        #endregion

        #region Methods
        private void LaunchExportXml()
        {
            this.requestService.LaunchRequest("LaunchXmlFileChooser");
        }
        private void ExportXml()
        {
            var errorMessageReport = CreateReportFromErrorEvents();

            XmlManager.SerializeAsXmlFile(errorMessageReport, typeof(ErrorMessageReport), ExportFileName);
        }

        private ErrorMessageReport CreateReportFromErrorEvents()
        {
            var errorMessageReport = new ErrorMessageReport();
            errorMessageReport.DeviceType = this.Connection.DeviceType;
            errorMessageReport.FirmwarePackageVersion = this.Connection.FirmwarePackageVersion;
            errorMessageReport.SerialNumber = this.Connection.SerialNumber;
            // Header fields come from the connection. The list is filled from ErrorEvents in its
            // current order.
            errorMessageReport.ErrorEvents = new List<ErrorEventPack>();

            foreach (ErrorEventViewModel errorEvent in this.ErrorEvents)
            {
                // Timestamp is written with the "G" pattern, the general date and long time form
                // of the current culture.
                errorMessageReport.ErrorEvents.Add(
                    new ErrorEventPack()
                    {
                        Timestamp = errorEvent.Timestamp.ToString("G"),
                        ErrorCode = errorEvent.ErrorCode,
                        ErrorText = errorEvent.ErrorText,
                        State = errorEvent.State,
                        ShortValue = errorEvent.ShortValue,
                        LongValue = errorEvent.LongValue
                    });
            }

            return errorMessageReport;
        }

        private void SendReport()
        {
            // The file goes to the errors export path with a name built from the
            // yyyy-MM-dd_HH-mm-ss pattern.
            this.ExportFileName = GetDefaultErrorEventFileName();
            string title = StringExtensions.SafeFormat("{0} {1}", AssemblyInformation.ProductName, Resources.Default.ErrorProtocol);

            // The report file must exist before it can be attached, so the export runs first.
            this.ExportXmlCommand.Execute(null);
            var mailService = new MailService();
            mailService.MailApi.AddAttachment(this.ExportFileName);
            mailService.MailApi.AddRecipientTo("service@inverter-support.example");

            try
            {
                // A prefilled message with the attachment opens only when a default mail client
                // exists. Otherwise, or on a MailApiException, the same error box is shown.
                if (mailService.HasDefaultMailClient())
                {
                    mailService.MailApi.SendMailPopup(title, string.Empty);
                }
                else
                {
                    this.requestService.RequestMessageBox(new RequestMessageBoxEventArgs(
                                        InverterConfig.Resources.ErrorEventWindow.EmailSendError,
                                        AssemblyInformation.ProductName,
                                        MessageBoxButton.OK, MessageBoxImage.Error),
                                        this);
                }
            }
            catch (MailApiException ex)
            {
                Logger.Error("Unable to send error report e-mail", ex);
                this.requestService.RequestMessageBox(new RequestMessageBoxEventArgs(
                                        InverterConfig.Resources.ErrorEventWindow.EmailSendError,
                                        AssemblyInformation.ProductName,
                                        MessageBoxButton.OK, MessageBoxImage.Error),
                                        this);
            }
            var systemHelper = new Business.Utils.SystemHelper();
            // Runs whatever the mail outcome, handing the report file to DeleteAfterReboot.
            systemHelper.DeleteAfterReboot(this.ExportFileName);
        }

        private static string GetDefaultErrorEventFileName()
        {
            string path = PathsManager.GetErrorsExportPath();
            string file = StringExtensions.SafeFormat("ErrorMemory-{0:yyyy-MM-dd_HH-mm-ss}.xml", DateTime.Now);
            return System.IO.Path.Combine(path, file);
        }

        private void GetErrorEvents()
        {
            // Stays true until the completion handler's finally block clears it, even when the
            // fetch fails.
            this.IsBusy = true;
            var errorEventWorker = new BackgroundWorker();
            errorEventWorker.DoWork +=
                new DoWorkEventHandler(errorEventWorker_DoWork);
            errorEventWorker.RunWorkerCompleted +=
                new RunWorkerCompletedEventHandler(errorEventWorker_RunWorkerCompleted);
            errorEventWorker.RunWorkerAsync();
        }

        private void errorEventWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The worker thread takes the configured language, so the localized display names and
            // the ErrorMessages.New text used below resolve in that language.
            Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(Settings.Default.CurrentLanguage);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(Settings.Default.CurrentLanguage);

            // An exception here ends DoWork. BackgroundWorker passes it to RunWorkerCompleted,
            // where reading Result rethrows it.
            var errors = Connection.Inverter.GetLastErrors(NR_OF_DEVICE_ERRORS);


            e.Result = errors;

            var errorEvents = new ObservableCollection<ErrorEventViewModel>();

            foreach (DeviceError error in errors)
            {
                // Entries named with the "Ack:" prefix are skipped, so they appear in neither list
                // nor any report.
                if (!error.ErrorName.StartsWith("Ack:"))
                {
                    // ErrorCode becomes six uppercase hex digits, so 0x1A2F gives "001A2F".
                    // ErrorText has the leading ErrorMessages.New text and any whitespace after it
                    // removed. Type and prior state become localized display names.
                    var errorEvent = new ErrorEventViewModel()
                    {
                        Timestamp = error.Date,
                        ErrorCode = error.ErrorCode.ToString("X6"),
                        ErrorText = Regex.Replace(error.ErrorName, string.Format("^{0}\\s*", InverterConfig.ErrorMessages.New), string.Empty),
                        ErrorType = EnumsLocalizer.GetDisplayName((ErrorTypes) error.ErrorType, typeof(InverterConfig.Resources.ErrorTypes)),
                        State = EnumsLocalizer.GetDisplayName((InverterStates)error.DeviceStateBeforeError, typeof(InverterConfig.Resources.InverterStates)),
                        ShortValue = error.ShortValue,
                        LongValue = error.LongValue
                    };
                    errorEvents.Add(errorEvent);
                }
            }
            // The converted rows replace the raw device list as the worker result.
            e.Result = errorEvents;
        }

        private void errorEventWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // If DoWork threw, reading Result throws a TargetInvocationException that wraps
                // the original. The catch below therefore shows the inner message.
                var errorEvents = e.Result as ObservableCollection<ErrorEventViewModel>;
            
                // Reached only after Result was read successfully, so a failed fetch leaves the
                // previous rows in place.
                this.ErrorEvents.Clear();
                FilteredErrorEvents.Clear();

                // Filter uninteresting error messages
                foreach (ErrorEventViewModel evm in errorEvents)
                {
                    this.ErrorEvents.Add(evm);
                    // Parses the hex text back to a number for the blacklist check, so "001A2F"
                    // gives 6703. Every row still goes into ErrorEvents.
                    if (!ErrorEventConstants.BlacklistedErrorCodes.Contains(UInt64.Parse(evm.ErrorCode, NumberStyles.HexNumber)))
                    {
                        FilteredErrorEvents.Add(evm);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error on EventFetch thread", ex);
                this.requestService.RequestMessageBox(new RequestMessageBoxEventArgs(
                                        (ex.InnerException ?? ex).Message,
                                        AssemblyInformation.ProductName,
                                        MessageBoxButton.OK, MessageBoxImage.Error),
                                        this);
            }
            finally
            {
                // Runs on success and on failure, so CanReport matches what ErrorEvents now holds
                // and the busy state is always cleared.
                RefreshCanReport();
                this.IsBusy = false;

                // The flag is cleared from a pool thread after one second, so the UI thread is not
                // blocked while waiting.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    System.Threading.Thread.Sleep(1000);
                    CenterOnSizeChanged = false;
                });
            }
        }

        private void RefreshCanReport()
        {
            // True as soon as ErrorEvents has one row, even when that row is hidden from the
            // filtered list.
            CanReport = !(this.ErrorEvents.Count == 0);
        }
        #endregion
    }
}
