/*
 * Displays the SCB sections found by a CAN participant scan. LoadSCBsList fetches the overview
 * text from the connection, strips its surrounding quotes and deserializes it as XML into a
 * ParticipantScanRefreshResponse. A successful response replaces ScanResponse, which the view
 * binds to. A still-scanning response asks the user whether to open the scan window and, on Yes,
 * requests that window and closes this one. An empty payload produces an incorrect-device-type
 * error box instead.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using InverterConfig.UI;
using InverterConfig.Helpers;
using Business;
using System.IO;
using Business.Passwords;
using System.Xml.Serialization;
using Business.Entities;
using Business.Enums;
using InverterConfig.EventArguments;
using System.Windows;
using InverterConfig.Resources;


namespace InverterConfig.ViewModels
{
    public class ParticipantOverviewViewModel : SavingViewModel
    {
        #region Fields
        private ObservableCollection<ParticipantScanSCBSection> scanResponse = null;
        private string listOfSCBs = string.Empty;
        #endregion Fields
        #region Constructors
        public ParticipantOverviewViewModel(Connection connection, PasswordService passwordService)
            : base(connection, passwordService)
        {
            // Assigns its own MessageRequestService, through which all message boxes and window
            // requests of this view model are sent.
            this.requestService = new MessageRequestService();
        }
        #endregion Constructors

        #region Methods

        public void LoadSCBsList()
        {
            string data = Connection.GetParticipantOverviewData();
            // Removes every leading and trailing double quote. For example, "\"<r/>\"" becomes
            // "<r/>", and a payload made only of quotes becomes empty and takes the error branch
            // below.
            data = data.TrimStart('\"');
            data = data.TrimEnd('\"');
            if (data.Equals(string.Empty))
            {
                RequestMessageBoxEventArgs message = new RequestMessageBoxEventArgs(CANParticipant.IncorrectDeviceTypeMessage,
                                                                                    AssemblyInformation.CompanyName,
                                                                                    MessageBoxButton.OK,
                                                                                    System.Windows.MessageBoxImage.Error);
                this.requestService.RequestMessageBox(message, this);
                return;
            }
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ParticipantScanRefreshResponse));
            using (TextReader reader = new StringReader(data))
            {
                // The `as` cast yields null when the deserialized object is not a
                // ParticipantScanRefreshResponse.
                ParticipantScanRefreshResponse response = xmlSerializer.Deserialize(reader) as ParticipantScanRefreshResponse;
                // Response types other than these two leave ScanResponse unchanged and show
                // nothing.
                switch (response.Type)
                {
                    case ParticipantScanResponseType.Successful:
                        // A new collection is assigned each time, so the setter's notification
                        // makes the view rebind to the fresh list.
                        this.ScanResponse = new ObservableCollection<ParticipantScanSCBSection>(response.SCBs);
                        break;
                    case ParticipantScanResponseType.StillScanning:
                        RequestMessageBoxEventArgs eventArguments = new RequestMessageBoxEventArgs(CANParticipant.ParticipantOverviewErrorMessage, AssemblyInformation.CompanyName,
                                                          MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Error);
                        this.requestService.RequestMessageBox(eventArguments, this);
                        // Result is read from the same arguments object that was passed to
                        // RequestMessageBox, after that call returns.
                        if (eventArguments.Result == MessageBoxResult.Yes)
                        {
                            this.requestService.LaunchRequest("OpenParticipantScanWindow");
                            // The scan window is requested first, and then this window is closed
                            // through the base CancelCommand.
                            this.CancelCommand.Execute(null);
                        }
                        break;
                }
            }
        }

        #endregion Methods

        #region Properties
        public ObservableCollection<ParticipantScanSCBSection> ScanResponse
        {
            get
            {
                return scanResponse;
            }
            set
            {
                scanResponse = value;
                RaisePropertyChanged("ScanResponse");
            }
        }
        #endregion Properties

        private string SimulateReadData(string path)
        {
            try
            {
                // Reads the whole file as UTF-8 text. A missing file or any other exception is
                // logged, and an empty string is returned instead.
                StreamReader streamReader = new StreamReader(@path, System.Text.Encoding.UTF8);
                string readData = streamReader.ReadToEnd();
                streamReader.Close();
                return readData;
            }
            catch (FileNotFoundException exception)
            {
                this.Log.Warn("SimulateReadData: Error occurred", exception);
                return string.Empty;
            }
            catch (Exception exception)
            {
                this.Log.Warn("SimulateReadData: Error occurred", exception);
                return string.Empty;
            }
        }

        /// <summary>
        /// Only writes an info log entry, because this view reads no parameters.
        /// </summary>
        public void ReadParameters()
        {
            Log.Info("There are no parameters to be read in this window! ");
        }
    }
}
