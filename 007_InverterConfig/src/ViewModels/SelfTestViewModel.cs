/*
 * Drives the self-test screen: commands start a self-test on the connected inverter through
 * SelftestManager, and the manager's update events rebuild the bound list of subtest rows until a
 * completion, error or abandon notice ends the run. A private running flag is set when a start is
 * requested and cleared by each terminating answer, and it gates both the start commands and
 * report creation. Reports are written on a BackgroundWorker from the current rows, with IsBusy
 * held true until the worker completes. The event subscriptions made in the constructor stay
 * active until CleanupSelftest removes them.
 */
using Business;
using Business.Entities;
using Business.Extensions;
using Business.Managers;
using InverterConfig.EventArguments;
using InverterConfig.Helpers;
using InverterConfig.Resources;
using InverterConfig.Selftests;
using InverterConfig.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Enums = Business.Enums;

namespace InverterConfig.ViewModels
{
    public class SelfTestViewModel : InverterConfigViewModelBase
    {
        public SelfTestViewModel(Connection connection)
            : base(connection)
        {
            Subtests = new ObservableCollection<SubtestViewModel>();

            // These handlers stay subscribed until CleanupSelftest removes them; until then the
            // manager keeps delivering updates to this instance.
            SelftestManager.SelftestUpdate += new SelftestManager.SelftestUpdateEvent(SelftestManager_SelftestUpdate);
            SelftestManager.SelftestUpdateAbandoned += new SelftestManager.SelftestUpdateAbandonedEvent(SelftestManager_SelftestUpdateAbandoned);

            startErrors = new StartErrorCodes();
            updateErrors = new UpdateErrorCodes();
            IsBusy = false;
            // Taken from the manager so that a test already running when this view model is
            // created keeps the start commands disabled.
            isSelfTestRunning = SelftestManager.IsSelftestRunning;
        }

        /// <summary>
        /// True from a start request until a completion, error, unknown answer, failed start or
        /// abandon notice arrives; read by CanStartTest and CanCreateReport.
        /// </summary>
        private bool isSelfTestRunning;
        private int selftestType;
        /// <summary>
        /// Lookup tables of user messages keyed by error code; for a code they do not contain, the
        /// entry at key -1 is read instead.
        /// </summary>
        private StartErrorCodes startErrors;
        private UpdateErrorCodes updateErrors;

        #region Public Variables

        private bool isBusy; 
        /// <summary>
        /// Set while a report is being saved on the background worker and cleared in its completion
        /// handler.
        /// </summary>
        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }	

	    private bool listContainsAverageVoltageTest;
        /// <summary>
        /// Set by UpdateTestList when any received test's type equals
        /// TestList.TestSpannungsMittelName; when true, the saved report header gets
        /// SelftestWindow.AverageVoltageNote.
        /// </summary>
        public bool ListContainsAverageVoltageTest
        {
            get { return listContainsAverageVoltageTest; }
            set
            {
                listContainsAverageVoltageTest = value;
                RaisePropertyChanged("ListContainsAverageVoltageTest");
            }
        }	 

	    private ObservableCollection<SubtestViewModel> subtests;
        /// <summary>
        /// UpdateTestList replaces the whole collection on each update instead of editing it in
        /// place, so bindings refresh through this setter's notification.
        /// </summary>
        public ObservableCollection<SubtestViewModel> Subtests
        {
            get { return subtests; }
            set
            {
                subtests = value;
                RaisePropertyChanged("Subtests");
            }
        }	 

	    #endregion
	    #region Public Commands

        private System.Windows.Input.ICommand startTestWithParameter1Command;
        /// <summary>
        /// Starts the self-test with the single argument 1. All three start commands share
        /// CanStartTest, so none of them is enabled while a run is in progress.
        /// </summary>
        public System.Windows.Input.ICommand StartTestWithParameter1Command
        {
            get
            {
                if (startTestWithParameter1Command == null)
                    startTestWithParameter1Command = new RelayCommand((param) => StartTest(1), (param) => this.CanStartTest());
                return startTestWithParameter1Command;
            }
        }

        private System.Windows.Input.ICommand startTestWithParameter0Command;
        /// <summary>
        /// Same as the command above, but passes the argument 0.
        /// </summary>
        public System.Windows.Input.ICommand StartTestWithParameter0Command
        {
            get
            {
                if (startTestWithParameter0Command == null)
                    startTestWithParameter0Command = new RelayCommand((param) => StartTest(0), (param) => this.CanStartTest());
                return startTestWithParameter0Command;
            }
        }

        private System.Windows.Input.ICommand startTestCommand;
        /// <summary>
        /// Passes no arguments, so RunSelftest receives an empty array.
        /// </summary>
        public System.Windows.Input.ICommand StartTestCommand
        {
            get
            {
                if (startTestCommand == null)
                    startTestCommand = new RelayCommand((param) => StartTest(), (param) => this.CanStartTest());
                return startTestCommand;
            }
        }

        private System.Windows.Input.ICommand createReportCommand;
        /// <summary>
        /// Enabled only when no test is running and at least one result row exists.
        /// </summary>
        public System.Windows.Input.ICommand CreateReportCommand
        {
            get
            {
                if (createReportCommand == null)
                    createReportCommand = new RelayCommand((param) => CreateReport(), (param) => this.CanCreateReport());
                return createReportCommand;
            }
        }

        #endregion Public Commands

        #region Public Methods

        /// <summary>
        /// Returns at once. The file is written by saveReportWorker_DoWork on a worker thread, and
        /// the outcome is reported in saveReportWorker_RunWorkerCompleted, which also clears
        /// IsBusy. The filename travels as the worker argument and is cast back to string there.
        /// </summary>
        public void SaveReport(string filename)
        {
            IsBusy = true;
            System.ComponentModel.BackgroundWorker saveReportWorker = new System.ComponentModel.BackgroundWorker();
            saveReportWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(saveReportWorker_DoWork);
            saveReportWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(saveReportWorker_RunWorkerCompleted);

            saveReportWorker.RunWorkerAsync(filename);
        }

        /// <summary>
        /// Removing a newly constructed delegate works because delegate equality compares target
        /// and method, so these match the handlers added in the constructor.
        /// </summary>
        public void CleanupSelftest()
        {
            SelftestManager.SelftestUpdate -= new SelftestManager.SelftestUpdateEvent(SelftestManager_SelftestUpdate);
            SelftestManager.SelftestUpdateAbandoned -= new SelftestManager.SelftestUpdateAbandonedEvent(SelftestManager_SelftestUpdateAbandoned);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Handles each update from the manager. Data packets only refresh the rows. Completion
        /// refreshes them, clears the running flag and shows a summary. Errors and unknown answer
        /// types clear the flag and show a warning.
        /// </summary>
        private void SelftestManager_SelftestUpdate(SelftestAnswer answer)
        {
            switch (answer.Type)
            {
                case Enums.AnswerType.SelfTestComplete:
                    UpdateTestList(answer);
                    isSelfTestRunning = false;
                    string failedTestsString = GetFailedTestsString();

                    // GetFailedTestsString always starts with a newline, so with no failures it is
                    // whitespace only and the plain completion text is shown. Example: failures A
                    // and B give the failed-tests text followed by newline, A, newline, B.
                    string message = string.IsNullOrWhiteSpace(failedTestsString) ? Resources.SelftestWindow.SelftestComplete : Resources.SelftestWindow.SelftestCompleteWithFailedTests + failedTestsString;
                    System.Windows.MessageBoxImage image = string.IsNullOrWhiteSpace(failedTestsString) ? System.Windows.MessageBoxImage.Information : System.Windows.MessageBoxImage.Warning;

                    requestService.RequestMessageBox(new RequestMessageBoxEventArgs(message, AssemblyInformation.ProductName, System.Windows.MessageBoxButton.OK, image), this);
                    break;
                case Enums.AnswerType.Error:
                    isSelfTestRunning = false;
                    ShowUpdateError(answer.Code);
                    // Code -1 also runs CancelCommand, after the error message has been requested.
                    if (answer.Code == -1)
                        CancelCommand.Execute(null);
                    break;
                case Enums.AnswerType.DataPacket:
                    UpdateTestList(answer);
                    break;
                default:
                    isSelfTestRunning = false;
                    Log.Warn("Self-test start returned unknown answer type");
                    requestService.RequestMessageBox(new RequestMessageBoxEventArgs(SelftestWindow.UnknownAnswerType, AssemblyInformation.ProductName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning), this);
                    break;
            }
        }

        /// <summary>
        /// The running flag is cleared either way, but the aborted message is requested only while
        /// the application is still connected to the inverter.
        /// </summary>
        private void SelftestManager_SelftestUpdateAbandoned()
        {
            isSelfTestRunning = false;
            if (Connection.IsApplicationConnectedToInverter)
                requestService.RequestMessageBox(new RequestMessageBoxEventArgs(SelftestWindow.SelftestAborted, AssemblyInformation.ProductName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning), this);
        }

        /// <summary>
        /// Collects the names of rows whose Result is Failure, each preceded by a newline.
        /// </summary>
        private string GetFailedTestsString()
        {
            var failedSubtests = Subtests.Where(s => s.Result == Enums.TestStatus.Failure).Select(s => s.TestName).ToList();
            return System.Environment.NewLine + string.Join(System.Environment.NewLine, failedSubtests);
        }

        /// <summary>
        /// Initiates a self test.
        /// </summary>
        /// <param name="param">Optional values that define the test type.</param>
        private void StartTest(params int[] param)
        {
            try
            {
                // Set before the call so the start commands are disabled at once; on success it
                // stays true until an update handler clears it.
                isSelfTestRunning = true;
                SelftestAnswer answer = null;
                // Only InvalidOperationException is caught below, which the log text ties to a
                // response that could not be deserialized; other exceptions are not handled here.
                answer = SelftestManager.RunSelftest(Connection, param);

                switch (answer.Type)
                {
                    case Enums.AnswerType.Error:
                        isSelfTestRunning = false;
                        ShowStartError(answer.Code);
                        break;
                    // Leaves the running flag set; the later results arrive through
                    // SelftestManager_SelftestUpdate.
                    case Enums.AnswerType.SelfTestComplete:
                        // It works, nothing to do here.
                        break;
                    default:
                        isSelfTestRunning = false;
                        Log.Warn("Self-test start returned unknown answer type");
                        requestService.RequestMessageBox(new RequestMessageBoxEventArgs(SelftestWindow.UnknownAnswerType, AssemblyInformation.ProductName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning), this);
                        break;
                }
            }
            catch (InvalidOperationException e)
            {
                Log.Error("Unable to deserialize SelftestStart response.", e);
                requestService.RequestMessageBox(new RequestMessageBoxEventArgs(SelftestWindow.UnknownAnswerType, AssemblyInformation.ProductName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning), this);
                isSelfTestRunning = false;
            }
        }

        private bool CanStartTest()
        {
            return !isSelfTestRunning;
        }

        private void CreateReport()
        {
            throw new NotImplementedException("Selftest not defined in this version.");
        }

        private bool CanCreateReport()
        {
            return !isSelfTestRunning && Subtests.Count > 0;
        }

        private void ShowStartError(int errorCode)
        {
            // Example: a code missing from startErrors, say 42, shows the message stored at
            // startErrors[-1].
            string message = startErrors.Contains(errorCode) ? startErrors[errorCode] : startErrors[-1];
            requestService.RequestMessageBox(new RequestMessageBoxEventArgs(message, AssemblyInformation.ProductName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning), this);
        }

        private void ShowUpdateError(int errorCode)
        {
            // Same fallback as ShowStartError, but looked up in updateErrors.
            string message = updateErrors.Contains(errorCode) ? updateErrors[errorCode] : updateErrors[-1];
            requestService.RequestMessageBox(new RequestMessageBoxEventArgs(message, AssemblyInformation.ProductName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning), this);
        }

        /// <summary>
        /// Builds a fresh row list from every Selftest in the answer and then swaps it in, so rows
        /// absent from a later answer disappear from the view.
        /// </summary>
        private void UpdateTestList(SelftestAnswer answer)
        {
            ObservableCollection<SubtestViewModel> testSubtests = new ObservableCollection<SubtestViewModel>();
            // TestList.Reload is called before the loop compares test types against
            // TestList.TestSpannungsMittelName.
            TestList.Reload();
            // Reset first so the flag reflects only the current answer.
            ListContainsAverageVoltageTest = false;

            foreach (Selftest test in answer.Selftests)
            {
                SubtestViewModel newItem = new SubtestViewModel();

                SelftestFormatter values = new SelftestFormatter(test);
                newItem.TestName = values.UserFriendlyTestName;
                newItem.TresholdValue = values.ValueLimitFormatted;
                // Tests still in progress show their running value; any other status shows the
                // finished value.
                newItem.ActualValue = test.Status == Enums.TestStatus.InProgress ? values.ActualValueFormatted : values.FinishedValueFormatted;
                newItem.TresholdTime = values.TresholdTimeFormatted;
                newItem.FinishedTime = values.FinishedTimeFormatted;
                newItem.Result = test.Status;

                testSubtests.Add(newItem);

                if (test.TestType == (TestList.TestSpannungsMittelName))
                    ListContainsAverageVoltageTest = true;
            }
            // The old collection is cleared before the property is pointed at the new one.
            Subtests.Clear();
            Subtests = testSubtests;
        }

        /// <summary>
        /// Runs on the worker thread. Reads connection details, the current rows and resource
        /// strings, then hands the filled header, the test template and one TestReport per row to
        /// SelftestManager.SaveReportFile. Any exception thrown here reaches the completion handler
        /// as e.Error.
        /// </summary>
        private void saveReportWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            string filename = (string)e.Argument;

            string deviceType = Connection.DeviceType;
            string firmware = Connection.FirmwarePackageVersion;
            string serial = Connection.SerialNumber;
            string date = DateTime.Now.ToShortDateString();
            string time = DateTime.Now.ToLongTimeString();
            // Applied before any resource strings are read below, so the report text uses the
            // configured language.
            LanguageManager.UseLanguage(Properties.Settings.Default.CurrentLanguage);

            var reportHelper = new ReportHelper();

            string averageVoltageNote = ListContainsAverageVoltageTest ? SelftestWindow.AverageVoltageNote : string.Empty;
            string rawReportHeader = reportHelper.CreateReportHeader(averageVoltageNote);

            // The header placeholders are filled with device type, firmware package version,
            // serial number, date and time, in that order.
            string headerTemplate = StringExtensions.SafeFormat(rawReportHeader, deviceType, firmware, serial, date, time);
            string testTemplate = reportHelper.CreateReportTestTemplate();

            var reportList = GetTestReports();

            SelftestManager.SaveReportFile(filename, headerTemplate, testTemplate, reportList);
        }

        /// <summary>
        /// Copies each row into a TestReport. ActualValue becomes FinishedValue, and the status
        /// enum is turned into text by TestStatusToStringConverter.
        /// </summary>
        private List<TestReport> GetTestReports()
        {
            List<TestReport> reportList = new List<TestReport>();

            foreach (SubtestViewModel subtest in Subtests)
            {
                TestReport testReport = new TestReport();
                testReport.TestName = subtest.TestName;
                testReport.TresholdValue = subtest.TresholdValue;
                testReport.FinishedValue = subtest.ActualValue;
                testReport.TresholdTime = subtest.TresholdTime;
                testReport.FinishedTime = subtest.FinishedTime;
                testReport.Status = (string)new Converters.TestStatusToStringConverter().Convert(subtest.Result, typeof(string), null, null);

                reportList.Add(testReport);
            }
            return reportList;
        }

        /// <summary>
        /// IsBusy is cleared first, whatever the outcome. On failure the exception message is
        /// appended to the save-error text; otherwise a success message is shown.
        /// </summary>
        private void saveReportWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            IsBusy = false;
            if (e.Error != null)
            {
                Log.Error("Error while saving report file", e.Error);
                requestService.RequestMessageBox(new RequestMessageBoxEventArgs(SelftestWindow.ErrorSavingReport + e.Error.Message, AssemblyInformation.ProductName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning), this);
            }
            else
                requestService.RequestMessageBox(new RequestMessageBoxEventArgs(SelftestWindow.ReportSaveSuccessful, AssemblyInformation.ProductName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information), this);
        }

        #endregion Private Methods
    }
}
