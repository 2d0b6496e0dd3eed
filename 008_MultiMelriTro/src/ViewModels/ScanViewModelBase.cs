/*
 * Base view model for scan dialogs. It offers a port choice and a start command that checks the
 * input, saves settings, closes the view, and then runs the network scan on a background task.
 * Subclasses supply validation, settings storage and the actual address-range scan through
 * abstract hooks. The shared ScanManager is told when the scan starts and, through a continuation,
 * when the task ends, even if it faulted.
 */
using ALTEVEL.Data;
using Business.Constants;
using MultiMelriTro.Connect;
using MultiMelriTro.EventArguments;
using MultiMelriTro.Helpers;
using MultiMelriTro.Resources;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace MultiMelriTro.ViewModels
{

    public abstract class ScanViewModelBase : ViewModelBase
    {
        protected ScanManager scanManager;
        protected ushort selectedPort;
        
        private ICommand startCommand;

        #region Constructors

        public ScanViewModelBase()
            : base()
        { }
        public ScanViewModelBase(ScanManager scanManager)
        {
            ScanManager = scanManager;
        }

        #endregion

        #region Propierties

        public ScanManager ScanManager
        {
            get { return scanManager; }
            set { scanManager = value; }
        }
        /// <summary>
        /// A new list is built on every get, so changes a caller makes to the returned list are not
        /// kept.
        /// </summary>
        public List<ushort> DefaultPortList
        {
            get
            {
                var itemsSource = new List<ushort>();

                itemsSource.Add(21062);
                itemsSource.Add(InverterConstants.RtpOnlyPort);

                return itemsSource;
            }
        }
        public ushort SelectedPort
        {
            get { return selectedPort; }
            set
            {
                selectedPort = value;
                // Raises the change notification so that bound controls show the new port.
                OnPropertyChanged("SelectedPort");
            }
        }

        public ICommand StartCommand
        {
            get
            {
                // The command is created once on first access and then cached, so every binding
                // gets the same instance.
                if (startCommand == null)
                    startCommand = new RelayCommand(e => StartScanning());

                return startCommand;
            }
        }

        #endregion

        #region Abstract methods

        /// <summary>
        /// Memorize settings values.
        /// </summary>
        protected abstract void MemorizeIpAddresses();

        /// <summary>
        /// Establishes the IP addressed that will be used in the next session of the application.
        /// </summary>
        protected abstract void SaveIpAddresses();
        /// <summary>
        /// Ensures that all controls contain valid information.
        /// </summary>
        /// <returns>String containing the error message.</returns>
        protected abstract string ValidateControls();

        /// <summary>
        /// Drops the last used port in the application settings.
        /// </summary>
        protected abstract void SaveLastPort();

        protected abstract void OnScanIpRangeRequested();

        public abstract void InitializeViewModel();

        #endregion

        #region Virtual methods

        protected virtual void StartScanning()
        {
            string validateError = ValidateControls();

            // Only an empty string counts as valid; any other text is shown as an error and
            // scanning does not start.
            if (validateError != string.Empty)
            {
                OnRequestMessageBox(new RequestMessageBoxEventArgs(validateError,
                     AssemblyInformation.ProductName,
                   MessageBoxButton.OK, MessageBoxImage.Hand));
                return;
            }
            // Performes the following adjustments prior to the execution of the deviceScanning thread.
            SaveLastPort();
            // The port is saved before the view closes, and the addresses are stored after it
            // closes, all before the background task is queued.
            OnCloseView();

            MemorizeIpAddresses();
            SaveIpAddresses();

            //  Starts the searching for devices in a new thread.
            Task.Factory.StartNew(() =>
            {
                // Runs on a pool thread, so OnScanIpRangeRequested and the message-box request
                // below are raised off the UI thread.
                scanManager.OnScanStarted();

                // Begins the network scanning.
                try
                {
                    // Only an ArgumentException is caught and reported here; any other exception
                    // faults the task, and the OnScanCompleted continuation still runs.
                    OnScanIpRangeRequested();
                }
                catch (ArgumentException ex)
                {
                    log.Info("The address introduced is not valid:", ex);
                    OnRequestMessageBox(new RequestMessageBoxEventArgs(Messages.InvalidAddress,
                            AssemblyInformation.ProductName,
                     MessageBoxButton.OK, MessageBoxImage.Exclamation));
                }
            }).ContinueWith(e => scanManager.OnScanCompleted());
        }

        #endregion

    }
}
