/*
 * Runs the firmware update window. The user picks a package file, and the view model checks its
 * name and version, writes a protocol header, drops the app's own connection and hands the file
 * and connection settings to an UpdateService. The service runs the upload as a task, and its
 * status, progress and burn events update bound properties and append to the protocol log, so that
 * log must exist before StartUpdate is called. A continuation on the returned task records the
 * result, closes the log, resets the busy flags, and then shows a message, closes the window or
 * raises a failure request. One command starts an update when idle and cancels it while running.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using InverterConfig.EventArguments;
using InverterConfig.Helpers;
using WPFCustomMessageBox;
using LangRes = InverterConfig.Resources;
using SafeString = Business.Extensions.StringExtensions;
using System.Threading;
using System.Globalization;
using System.Windows.Threading;
using InverterConfig.Properties;
using FirmwareUpdateCore;
using System.Threading.Tasks;

namespace InverterConfig.UI.FirmwareUpdate
{
	public class FirmwareUpdateWindowViewModel : InverterConfigViewModelBase
	{
		#region Fields
		/// <summary>
		/// File names must start with AEFP_300 and contain .rfwps somewhere after it; the pattern
		/// has no end anchor, so the separate extension check in ExecuteUpdate is what pins the
		/// suffix.
		/// </summary>
		private const string AEFP_FILTER = @"^AEFP_300.*\.rfwps";
		/// <summary>
		/// Maps each step the update service reports to its localized status text;
		/// UpdateService_UpdateStatusChanged indexes it directly, so every reported step needs an
		/// entry here.
		/// </summary>
		private IDictionary<UpdateStep, string> knownUpdateSteps;
		private string firmwareVersion;
		private string firmwareVersionNew;
		private string firmwareFilePath;
		private int updateProgress;
		private string updateStatus;
		private ICommand browseCommand;
		private ICommand updateCommand;
		/// <summary>
		/// Created fresh by ExecuteUpdate for each run and disposed in that run's continuation; the
		/// progress and status handlers write to it while the task runs.
		/// </summary>
		private UpdateProtocolLog updateProtocolLog;
		private UpdateService updateService;
		private UpdateWindowDetails updateDetails;
		private bool cancelingUpdate;
		private bool updating;
		/// <summary>
		/// Path of the protocol file from the most recent run, attached by CreateReportEMail; it
		/// stays null until an update has been started.
		/// </summary>
		private string latestUpdateLogFile;
		#endregion
		#region Properties
		/// <summary>
		/// Set once an update begins because ExecuteUpdate disconnects the application's
		/// connection; callers can use it to decide whether DoReconnect is needed.
		/// </summary>
		public bool ReconnectRequired { get; private set; }
		
		#region Inverter Properties

		/// <summary>
		/// Version currently on the device, taken from UpdateWindowDetails.FirmwarePackageVersion
		/// and compared against FirmwareVersionNew before an update may start.
		/// </summary>
		public string FirmwareVersion
		{
			get { return firmwareVersion; }
			set
			{
				firmwareVersion = value;
				RaisePropertyChanged("FirmwareVersion");
			}
		}
		#endregion
		/// <summary>
		/// Version parsed from the selected file name by the PropertyChanged handler, or "-" when
		/// the selected file does not exist.
		/// </summary>
		public string FirmwareVersionNew
		{
			get { return firmwareVersionNew; }
			set
			{
				firmwareVersionNew = value;
				RaisePropertyChanged("FirmwareVersionNew");
			}
		}

		public string FirmwareFilePath
		{
			get { return firmwareFilePath; }
			set
			{
				firmwareFilePath = value;
				RaisePropertyChanged("FirmwareFilePath");
			}
		}

		public int UpdateProgress
		{
			get { return updateProgress; }
			set
			{
				updateProgress = value;
				RaisePropertyChanged("UpdateProgress");
			}
		}

		public string UpdateStatus
		{
			get { return updateStatus; }
			set
			{
				updateStatus = value;
				RaisePropertyChanged("UpdateStatus");
			}
		}

		public ICommand BrowseCommand
		{
			get
			{
				if (browseCommand == null)
				{
					browseCommand = new RelayCommand(param => BrowseCommandExecute());
				}
				return browseCommand;
			}
		}

		/// <summary>
		/// Bound to a single button that starts an update when idle and cancels it while Updating
		/// is true; see UpdateCommandExecute.
		/// </summary>
		public ICommand UpdateCommand
		{
			get
			{
				if (updateCommand == null)
				{
					updateCommand = new RelayCommand(param => UpdateCommandExecute());
				}
				return updateCommand;
			}
		}

		/// <summary>
		/// True after a cancel request or once the burn command has been sent, until the task's
		/// continuation resets it.
		/// </summary>
		public bool CancelingUpdate
		{
			get { return cancelingUpdate; }
			set
			{
				cancelingUpdate = value;
				RaisePropertyChanged("CancelingUpdate");
			}
		}

		public bool Updating
		{
			get { return updating; }
			set
			{
				updating = value;
				RaisePropertyChanged("Updating");
			}
		}
		#endregion

		#region Events
		#endregion

		#region Constructors
		/// <summary>
		/// Installs the handler that derives FirmwareVersionNew from FirmwareFilePath and wires the
		/// service events. updateDetails stays null here, and ExecuteUpdate reads it, so running an
		/// update needs the overload below.
		/// </summary>
		public FirmwareUpdateWindowViewModel()
		{
			knownUpdateSteps = InitUpdateSteps();
            FirmwareVersionNew = "-";

			PropertyChanged += FirmwareUpdateWindowViewModel_PropertyChanged;
            InitUpdateService();
		}

		public FirmwareUpdateWindowViewModel(UpdateWindowDetails updateDetails)
			: this()
		{
			this.updateDetails = updateDetails;
			FirmwareVersion = updateDetails.FirmwarePackageVersion;
		}

		#endregion

		#region Methods
		/// <summary>
		/// The flag is raised before the service is told to stop so the UI shows the pending
		/// cancel; the task's continuation clears it when the service finishes.
		/// </summary>
		public void CancelUpdate()
		{
			CancelingUpdate = true;
			updateService.StopUploadTask();
		}

		/// <summary>
		/// Opens a mail draft in the default mail client with the latest protocol file attached; if
		/// there is no default client, or the mail API throws, an error box is shown instead.
		/// </summary>
		public void CreateReportEMail()
		{
			string subject = SafeString.SafeFormat("{0} {1}", new object[] { AssemblyInformation.ProductName, LangRes.FirmwareUpdateWindow.UpdateProtocol });

			Services.Mail.MailService mailService = new Services.Mail.MailService();
			mailService.MailApi.AddAttachment(latestUpdateLogFile);
			mailService.MailApi.AddRecipientTo("service@inverter-support.example");

			try
			{
				if (mailService.HasDefaultMailClient())
				{
					mailService.MailApi.SendMailPopup(subject, String.Empty);
				}
				else
				{
					requestService.RequestMessageBox(new RequestMessageBoxEventArgs(LangRes.ErrorEventWindow.EmailSendError,
														AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Error), this);
				}

			}
			catch (Services.Mail.MailApiException ex)
			{
                Log.Error("Unable to send error report e-mail", ex);
				requestService.RequestMessageBox(new RequestMessageBoxEventArgs(LangRes.ErrorEventWindow.EmailSendError,
												AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Error), this);
			}
		}

		/// <summary>
		/// Asks the application, through the request service, to reconnect after an update has
		/// dropped the connection.
		/// </summary>
		public void DoReconnect()
		{
			requestService.LaunchRequest("RequestReconnect");
		}
		#endregion

		#region Supporting methods
		/// <summary>
		/// Only a confirmed dialog changes FirmwareFilePath, and that change triggers the version
		/// parsing in the PropertyChanged handler.
		/// </summary>
		private void BrowseCommandExecute()
		{
			var openFileDialog = new OpenFileDialog();
			openFileDialog.DefaultExt = ".rfwps";
			openFileDialog.Filter = string.Format("{0} (*{1})|*{1}", LangRes.FirmwareUpdateWindow.FirmwareName, ".rfwps");
			openFileDialog.CheckFileExists = true;
			openFileDialog.CheckPathExists = true;
			openFileDialog.Title = LangRes.FirmwareUpdateWindow.SelectUpdatePackage;
			bool? result = openFileDialog.ShowDialog();
			if (result == true)
			{
				FirmwareFilePath = openFileDialog.FileName;
			}
		}

		/// <summary>
		/// The checks run in order and each one aborts the run with a warning. The file must exist,
		/// end in .rfwps and match AEFP_FILTER, the new version must not be a downgrade, and the
		/// user must confirm.
		/// </summary>
		private void ExecuteUpdate()
		{
			if (!File.Exists(FirmwareFilePath) ||		//DOES NOT EXIST?
				!Path.GetExtension(FirmwareFilePath).Equals(".rfwps") ||
				!Regex.IsMatch(Path.GetFileName(FirmwareFilePath), AEFP_FILTER))	//MATCHES FIRMWARE AEP FREMAT
			{
				requestService.RequestMessageBox(new RequestMessageBoxEventArgs(LangRes.FirmwareUpdateWindow.SelectValidFWP,
												AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Warning), this);
				return;
			}
			//We check that the new firwmare version be at least as high as the current one.
			if (UpdateService.IsDowngradeAttempted(FirmwareVersionNew, FirmwareVersion))
			{
				requestService.RequestMessageBox(new RequestMessageBoxEventArgs(LangRes.FirmwareUpdateWindow.DowngradeNotAlowed,
												AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Warning), this);
				return;
			}

			MessageBoxResult msgBoxResult = CustomMessageBox.ShowOKCancel(LangRes.FirmwareUpdateWindow.BewareOfTwilights,
										AssemblyInformation.ProductName, LangRes.FirmwareUpdateWindow.Update, LangRes.Default.CancelButtonText,
										MessageBoxImage.Warning);
			if (msgBoxResult != MessageBoxResult.OK)
			{
				return;
			}

            // The protocol goes to a product-named folder under the user's documents, one file per
            // run, named with the start time to the second.
            string updateLogDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), AssemblyInformation.ProductName);
            string updateLogFilename = SafeString.SafeFormat("UpdateProtocol-{0:yyyy-MM-dd_HH-mm-ss}.txt", new object[] { DateTime.Now });
			latestUpdateLogFile = Path.Combine(updateLogDir, updateLogFilename);
			if (!Directory.Exists(updateLogDir))
			{
				Directory.CreateDirectory(updateLogDir);
			}
			// The header is written before the update starts, so it is in the file whatever the
			// outcome.
			updateProtocolLog = new UpdateProtocolLog(latestUpdateLogFile);
			updateProtocolLog.WriteLine(SafeString.SafeFormat("Device type: {0}", new object[] { updateDetails.DeviceType }));
			updateProtocolLog.WriteLine(SafeString.SafeFormat("Serial number: {0}", new object[] { updateDetails.SerialNumber }));
			updateProtocolLog.WriteLine(SafeString.SafeFormat("MAC address: {0}", new object[] { updateDetails.MacAddress }));
			updateProtocolLog.WriteLine(SafeString.SafeFormat("Country: {0}", new object[] { updateDetails.CountryName }));
			updateProtocolLog.WriteLine(SafeString.SafeFormat("Country code: {0}", new object[] { updateDetails.CountryCode }));
			updateProtocolLog.WriteLine(SafeString.SafeFormat("Grid code: {0}", new object[] { updateDetails.GridCode }));
			updateProtocolLog.WriteLine(SafeString.SafeFormat("FW Version before update: {0}", new object[] { FirmwareVersion }));
			updateProtocolLog.WriteLine(SafeString.SafeFormat("New FW Version (tried to upload): {0}", new object[] { FirmwareVersionNew }));
			updateProtocolLog.WriteLine(String.Empty);

			// The app's own connection is closed before the service connects, and its address,
			// port and USS settings are copied into a new settings object for the service.
			Updating = true;
			ReconnectRequired = true;
			Connection.Disconnect();
			updateService.Filename = FirmwareFilePath;
			updateService.ConnectionSettings = new ComDLL.ConnectionSettings.EthernetConnectionSettings
			{
				IpAddress = Connection.IPAddress,
				Port = Connection.TcpPort,
				UssAddress = Connection.UssAddress,
				UseUssProtocol = Business.Connection.UseStandard
			};

			// StartUpdate returns at once; everything that depends on completion happens in the
			// continuation.
			Task<UpdateService.taskPerformUpdateResult> updateTask = updateService.StartUpdate();
			updateTask.ContinueWith(oldTask =>
			{
				// The continuation may run on a pool thread whose culture is not the chosen
				// language; setting both cultures makes the LangRes lookups below return localized
				// text.
				Thread.CurrentThread.CurrentCulture = new CultureInfo(Settings.Default.CurrentLanguage);
				Thread.CurrentThread.CurrentUICulture = new CultureInfo(Settings.Default.CurrentLanguage);

				// The result is written before the protocol is flushed and disposed.
				LogUpdateResult(updateTask.Result);
				updateProtocolLog.Flush();
				updateProtocolLog.Dispose();
				string strResult = null;
				MessageBoxImage imgResult;
				if (updateTask.Result.Successful)
				{
					imgResult = MessageBoxImage.Information;
					strResult = LangRes.FirmwareUpdateWindow.FirmwareUpdateSucessful;
				}
				else if (updateTask.Result.Canceled)
				{
					imgResult = MessageBoxImage.Warning;
					strResult = LangRes.FirmwareUpdateWindow.FirmwareUpdateCanceled;
				}
				else
				{
					imgResult = MessageBoxImage.Warning;
					strResult = LangRes.FirmwareUpdateWindow.FirmwareUpdateFailed;
				}

				// Resetting Updating switches the shared update command back to starting a new
				// run.
				UpdateProgress = 0;
				Updating = false;
				CancelingUpdate = false;


				// A failure raises the FirmwareUpdateFailed request instead of a message box.
				// Success and cancel both get a box, and success then closes the window by running
				// CancelCommand on the UI thread through the dispatcher.
				if (!(updateTask.Result.Successful || updateTask.Result.Canceled))
				{
					requestService.LaunchRequest("FirmwareUpdateFailed");
				}
				else
				{
					requestService.RequestMessageBox(new RequestMessageBoxEventArgs(strResult,
																					AssemblyInformation.ProductName, MessageBoxButton.OK, imgResult), this);

					if (updateTask.Result.Successful)
					{
                        Application.Current.Dispatcher.Invoke(new Action(() => this.CancelCommand.Execute(null)));
					}
				}
			});
		}

		/// <summary>
		/// For AEFP_300_1_2_3.rfwps the name without extension splits on '_' into AEFP, 300, 1, 2
		/// and 3, so FirmwareVersionNew becomes 300. An existing file without '_' leaves the
		/// previous value in place, and a missing file resets it to "-".
		/// </summary>
		void FirmwareUpdateWindowViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "FirmwareFilePath":
					if (File.Exists(FirmwareFilePath))
					{
						string filename = Path.GetFileNameWithoutExtension(FirmwareFilePath);
                        if (filename.Contains('_')) //Expecting name formatted as: AEFP_300_1_2_3.rfwps 
                        {
                            FirmwareVersionNew = filename.Split('_')[1];
                        }
					}
					else
					{
                        FirmwareVersionNew = "-";
					}
					break;
				default:
					break;
			}
		}

        /// <summary>
        /// Subscribes once per view model; the three handlers feed the status text, the progress
        /// value and the cancel lock.
        /// </summary>
        private void InitUpdateService()
        {
            updateService = new UpdateService();
            updateService.UpdateStatusChanged += new Action<UpdateService, UpdateInfo>(UpdateService_UpdateStatusChanged);
            updateService.UpdateProgressChanged += new Action<UpdateService, int>(UpdateService_ProgressChanged);
            updateService.BurnSent += new Action<UpdateService>(updateService_BurnSent);
        }

		void updateService_BurnSent(UpdateService sender)
		{
			// Burn command was already issued => 
			// if the update is canceled the device will not have valid firmware and is essentially bricked!
			CancelingUpdate = true;
		}

        /// <summary>
        /// Done uses the shared default status text; the other steps use the update window's own
        /// texts.
        /// </summary>
        private IDictionary<UpdateStep, string> InitUpdateSteps()
        {
            return new Dictionary<UpdateStep, string>
			   {
				   {UpdateStep.Init, LangRes.FirmwareUpdateWindow.DeviceInitializing},
				   {UpdateStep.Upload, LangRes.FirmwareUpdateWindow.FirmwareUpload},
				   {UpdateStep.Burn, LangRes.FirmwareUpdateWindow.FirmwareBurn},
				   {UpdateStep.Error, LangRes.FirmwareUpdateWindow.ErrorOnUpdate},
				   {UpdateStep.Done, LangRes.Default.DoneStatus},
			   };
        }

        /// <summary>
        /// Writes the four result fields to the protocol, with "-" for any null, then sets
        /// UpdateStatus. Success is logged at info level and cancel or failure at error level.
        /// Success is checked before Canceled, so a result with both flags counts as success.
        /// </summary>
        private void LogUpdateResult(UpdateService.taskPerformUpdateResult updateResult)
        {
            string updateResultMsg = null;
            updateProtocolLog.Log(String.Format("Firmware update successful: {0}", updateResult.Successful));
            updateProtocolLog.Log(String.Format("Finished state text: {0}", updateResult.FinishedStateText ?? "-"));
            updateProtocolLog.Log(String.Format("Finished state text detail: {0}", updateResult.FinishedStateTextDetail ?? "-"));
            updateProtocolLog.Log(String.Format("Error code text: {0}", updateResult.ErrorCodeText ?? "-"));
            if (updateResult.Successful)
            {
                updateResultMsg = LangRes.FirmwareUpdateWindow.FirmwareUpdateComplete;
                Log.InfoFormat("Finished state text detail: {0}", updateResult.FinishedStateTextDetail ?? "-");
            }
            else if (updateResult.Canceled)
            {
                updateResultMsg = LangRes.FirmwareUpdateWindow.FirmwareUpdateCanceled;
                Log.ErrorFormat("Finished state text detail: {0}", updateResult.FinishedStateTextDetail ?? "-");
            }
            else
            {
                updateResultMsg = LangRes.FirmwareUpdateWindow.ErrorOnUpdate;
                Log.ErrorFormat("Finished state text detail: {0}", updateResult.FinishedStateTextDetail ?? "-");
            }
            UpdateStatus = updateResultMsg;
            Log.InfoFormat("Finished state text: {0}", updateResult.FinishedStateText?? "-");
        }

        /// <summary>
        /// Updating decides what the shared command means at the moment it is invoked.
        /// </summary>
        private void UpdateCommandExecute()
        {
            if (!Updating)
            {
                ExecuteUpdate();
            }
            else
            {
                CancelUpdate();
            }
        }

        /// <summary>
        /// Progress is a percentage; for example, 42 is logged as "42%".
        /// </summary>
        private void UpdateService_ProgressChanged(UpdateService sender, int progress)
        {
            UpdateProgress = progress;
            updateProtocolLog.Log(String.Format("Firmware update progress: {0}%", progress));
            Log.InfoFormat("Firmware update progress: {0}%", progress);
        }

        /// <summary>
        /// The exception, the XML response and the error codes are logged only when present:
        /// non-null, non-blank and non-empty respectively.
        /// </summary>
        private void UpdateService_UpdateStatusChanged(object sender, UpdateInfo updateInfo)
        {
            UpdateStatus = knownUpdateSteps[updateInfo.UpdateStep];
            updateProtocolLog.Log(string.Format("Firmware update step: {0}", updateInfo.UpdateStep));
            Log.InfoFormat("Firmware update step: {0}", updateInfo.UpdateStep);
            if (updateInfo.Exception != null)
            {
                updateProtocolLog.Log(String.Format("Firmware update exception: {0}:{1}", updateInfo.Exception, updateInfo.Exception.Message));
                Log.InfoFormat("Firmware update exception: {0}", updateInfo.Exception);
            }
            if (!String.IsNullOrWhiteSpace(updateInfo.UpdateStatusXml))
            {
                updateProtocolLog.Log(string.Format("Firmware update status xml response:{0}{1}", Environment.NewLine, updateInfo.UpdateStatusXml));
                Log.InfoFormat("Firmware update status xml response:{0}{1}", Environment.NewLine, updateInfo.UpdateStatusXml);
            }
            if (updateInfo.ErrorCodes != null && updateInfo.ErrorCodes.Count > 0)
            {
                updateProtocolLog.Log(string.Format("Firmware update error codes: {0}", string.Join(", ", updateInfo.ErrorCodes.ToArray())));
                Log.InfoFormat("Firmware update error codes: {0}", string.Join(", ", updateInfo.ErrorCodes.ToArray()));
            }
        }
		#endregion
	}

	/// <summary>
	/// Device data supplied by whoever opens the window. ExecuteUpdate copies each field into the
	/// protocol header, and FirmwarePackageVersion becomes the current version.
	/// </summary>
	public class UpdateWindowDetails
	{
		public string DeviceType { get; set; }
		public string SerialNumber { get; set; }
		public string MacAddress { get; set; }
		public string CountryName { get; set; }
		public string FirmwarePackageVersion { get; set; }
		public ushort CountryCode { get; set; }
		public ushort GridCode { get; set; }
	}
}
