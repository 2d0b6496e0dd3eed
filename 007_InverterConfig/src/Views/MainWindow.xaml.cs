using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Business;
using ComDLL.Device;
using ComDLL.DORBETEC_System;
using GalaSoft.MvvmLight.Messaging;
using InverterConfig.UI.SetInverterTimeWindow;
using InverterConfig.EventArguments;
using InverterConfig.Helpers;
using InverterConfig.Resources;
using InverterConfig.Properties;
using InverterConfig.ViewModels;
using Business.Logging;
using PasswordLevel = ComDLL.Device.DeviceParameters.PasswordLevel;

namespace InverterConfig.Views
{
	public partial class MainWindow:WindowBase
	{
		private MainWindowViewModel       viewModel;
		#region fields
		private Boolean messageBoxWaitingUserInput = false;

		#endregion

		#region constructor


		/// <summary>
		///     Initializes a new instance of the <see cref="MainWindow" /> class.
		/// </summary>
		public MainWindow()
		{
			InitializeComponent();

			// Create singleton object for sharing the same connection in the whole project.
			Connection = new Business.Connection();
			// The detect timeout must be set before the view model gets the connection, because
			// the connection is established later in this constructor.
			Connection.DefaultDetectTimeout = InverterConfig.Properties.Settings.Default.DefaultDetectTimeoutMilliseconds;
			viewModel = new MainWindowViewModel( Connection );
			DataContext = viewModel;


			// Image sources and the Connected flag are set before the base events and messenger
			// handlers are registered and before EstablishConnection runs.
			InitializeImageSources();
			viewModel.Connected = false;
			InitializeWindowSize();

			InitializeBaseViewModel( viewModel );

			RegisterNotificationHandlers();

			// Both curve view models share one chart window handler; the event arguments carry the
			// values and mode to draw.
			viewModel.ReactivePowerViewModel.PowerCharacteristicViewModel.CurveViewModel.DrawChart +=
				OpenChartWindow;
			viewModel.ReactivePowerViewModel.VoltageCharacteristicViewModel.CurveViewModel.DrawChart +=
				OpenChartWindow;
			viewModel.ReactivePowerViewModel.ReactivePowerCharacteristicLockViewModel.DrawGraph +=
				OpenReactivePowerCharacteristicLockGraphWindow;
			// The handler is attached before EstablishConnection so that a loss during the first
			// connect is not missed.
			viewModel.ConnectionLost += ViewModel_ConnectionLost;
			viewModel.EstablishConnection();

			// Dont allow maximizing of window
			SourceInitialized +=
				( x, y ) => WindowExtensions.DisableMaximizeButton( this );
		}

		/// <summary>
		///     Registers the notification handlers.
		/// </summary>
		private void RegisterNotificationHandlers()
		{
			// The messenger tells these registrations apart by message type; each handler then
			// switches on the notification string, and unknown strings are ignored.
			Messenger.Default.Register<NotificationMessage> (
				this, NotificationMessageHandler );
			Messenger.Default.Register<NotificationMessage<MessageBoxParameters>> (
				this, ErrorHandler );
			Messenger.Default.Register<NotificationMessage<RequestMessageBoxEventArgs>> (
				this, MessageBoxHandler );
			Messenger.Default.Register<NotificationMessage<RequestArguments>>(
				this, RequestArgumentsHandler );
		}

		/// <summary>
		/// Handles requests that need a result returned; only "OpenSetTimeWindow" is recognised.
		/// </summary>
		private void RequestArgumentsHandler(NotificationMessage<RequestArguments> message) { 
			switch (message.Notification) {
				case "OpenSetTimeWindow":
					this.OpenSetTimeWindow(message.Content);
					break;
				default:
		            break;
			}
		}

		/// <summary>
		///     Handles messages with content of type MessageBoxParameters and notification of ErrorEncountered
		/// </summary>
		/// <param name="message">The message received</param>
		private void ErrorHandler(
			NotificationMessage<MessageBoxParameters> message )
		{
			switch ( message.Notification )
			{
				case "ErrorEncountered":
					this.ShowError( message.Content );
					break;
				default:
					break;
			}
		}

		/// <summary>
		///     Handles messages with content of type MessageBoxParameters and notification of MessageBox
		/// </summary>
		/// <param name="message">The message received</param>
		private void MessageBoxHandler(
			NotificationMessage<RequestMessageBoxEventArgs> message )
		{
			switch ( message.Notification )
			{
				case "RequestMessageBox":
					OnRequestMessageBox( message.Sender, message.Content );
					break;
				default:
					break;
			}
		}

		/// <summary>
		///     Handles string notification messages
		/// </summary>
		/// <param name="message">The message received</param>
		private void NotificationMessageHandler( NotificationMessage message )
		{
			switch ( message.Notification )
			{
				case "OpenIPSettingsWindow":
					this.OpenIPSettingsWindow();
					break;
				case "OpenRS485SettingsWindow":
					this.OpenRS485SettingsWindow();
					break;
				case "OpenParticipantScanWindow":
					this.OpenParticipantScanWindow();
					break;
				case "OpenParticipantOverviewWindow":
					this.OpenParticipantOverviewWindow();
					break;
				case "OpenPortalSettingsWindow":
					this.OpenPortalSettingsWindow();
					break;
				case "OpenDataLoggerSettingsWindow":
					this.OpenDataLoggerSettingsWindow();
					break;
				case "OpenAnalogueInputSensorsWindow":
					this.OpenAnalogueInputSensorsWindow();
					break;
				case "OpenPreferencesWindow":
					this.OpenPreferencesWindow();
					break;
				case "OpenSystemOfUnitsWindow":
					this.OpenSystemOfUnitsWindow();
					break;
				case "OpenPasswordsWindow":
					this.OpenPasswordsWindow();
					break;
				case "OpenImportWindow":
					this.OpenImportWindow();
					break;
				case "OpenAboutWindow":
					this.OpenAboutWindow();
					break;
				case "OpenNewConnection":
					this.OpenConnectWindow();
					break;
				case "OpenSelftestWindow":
					this.OpenSelftestWindow();
					break;
				case "OpenRebootWindow":
					this.OpenRebootWindow();
					break;
				case "OpenErrorEventWindow":
					this.OpenErrorEventWindow();
					break;
				case "OpenCountryCodeWindow":
					this.OpenCountryCodeWindow();
					break;
				case "OpenParameterExportWindow":
					this.OpenParameterExportWindow();
					break;
				case "OpenParameterImportWindow":
					this.OpenParameterImportWindow();
					break;
				case "OpenExternalMonitoring":
					this.OpenExternalMonitoringWindow();
					break;
                case "OpenManualReset":
					this.OpenManualResetWindow();
					break;
                case "MoveSelectedTabItem":
					this.MoveSelectedTabItem();
					break;
				default:
					break;
			}
		}


		/// <summary>
		///     Handles event when window is closing
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
		public void OnClosingApplication( object sender, CancelEventArgs e )
		{
			// The selected data entry and the window position are saved before the polling and
			// timers stop.
			if ( viewModel != null ) {
				Settings.Default.CurrentSelectedActualInverterData = this.viewModel.ActualInverterDataModel.SelectedActualInverterData;
				this.SavePosition();
				viewModel.ActualInverterDataModel.StopUpdate();
				viewModel.ReactivePowerViewModel.VariableCosPhiTemplateViewModel.StopTimer();
				viewModel.ReactivePowerViewModel.VariableQTemplateViewModel.StopTimer();
			}

			if ( Connection != null )
			{
				// Auto-flush is switched back on only while still connected; with no live
				// connection there is nothing to send it to.
				if ( Connection.IsApplicationConnectedToInverter )
				{
					Connection.EnableSRAutoFlush();
				}
			}
		}

		/// <summary>
		///     Initialize all viewmodels with events
		/// </summary>
		private void InitializeBaseViewModel( MelriTroViewModelBase viewModel )
		{
			// Register base window closing event
			viewModel.CloseWindow += OnCloseWindow;
			// Register request message box event
			viewModel.RequestMessageBox += OnRequestMessageBox;
		}

		private void OnCloseWindow( object sender, EventArgs e )
		{
			// The wait loop runs on a pool thread so the UI thread stays free to pump the open
			// message box; polling on the dispatcher would block the very dialog it waits for.
			ThreadPool.QueueUserWorkItem( c =>
			{
				// We have to wait until Open user message box is closed
				while ( messageBoxWaitingUserInput )
				{
					// Polls every 10 ms until the flag clears; the loop has no timeout, so the
					// window only closes after the user answers.
					Thread.Sleep( 10 );
				}
				// Close must run on the UI thread, so it is queued back to the dispatcher once no
				// message box is waiting for the user.
				this.Dispatcher.BeginInvoke( ( Action )Close );
			} );
		}

		/// <summary>
		///     Raises the <see cref="E:SourceInitialized"/> event.
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected override void OnSourceInitialized( EventArgs e )
		{
			base.OnSourceInitialized( e );
			// Block maximize button in the mainwindow
			WindowExtensions.DisableMaximizeButton( this );
		}

		/// <summary>
		///     Hides the main window
		/// </summary>
		private void HideMainWindow()
		{
			Hide();
		}

		/// <summary>
		///     Initializes the size of the window.
		/// </summary>
		private void InitializeWindowSize()
		{
			Width = Settings.Default.MainWindowWidth;
			Height = Settings.Default.MainWindowHeight;
			// Minimum size is fixed in code, so a smaller stored size is raised to 850 x 600.
			MinWidth = 850.0;
			MinHeight = 600.0;
			// A saved maximized state wins over the stored size and position. In this case
			// WindowStartupLocation is left unchanged.
			if ( Settings.Default.MainWindowMaximized )
			{
				WindowState = WindowState.Maximized;
			}
			else
				if ( Settings.Default.MainWindowLeftPosition.Equals( 0.0 ) ||
				     Settings.Default.MainWindowTopPosition.Equals( 0.0 ) )
				{
					MainWindowName.WindowStartupLocation = WindowStartupLocation.CenterScreen;
				}
				else
				{
					WindowStartupLocation = WindowStartupLocation.Manual;
					Left = Settings.Default.MainWindowLeftPosition;
					Top = Settings.Default.MainWindowTopPosition;
				}
		}

		/// <summary>
		///     To be able to use the Status LED and the Energy management LED
		///     in the connection tab in the ViewModel the images are sent as ImageSource
		///     to the ViewModel
		/// </summary>
		private void InitializeImageSources()
		{
			var imageSources = new List<ImageSource> {
				new BitmapImage( new Uri( "pack://application:,,,/Icons/Connected.ico" ) ),
				new BitmapImage( new Uri( "pack://application:,,,/Icons/Disconnected.ico" ) )
			};
			viewModel.InitializeImageSources( imageSources );
		}

		/// <summary>
		///     Save X and Y position and width and height that user has selected in windows settings
		/// </summary>
		private void SavePosition()
		{
			switch ( WindowState )
			{
				// Only the flag is saved when maximized, so the last normal size and position stay
				// stored for the next non-maximized start.
				case WindowState.Maximized:
					Settings.Default.MainWindowMaximized = true;
					break;
				case WindowState.Minimized:
					Settings.Default.MainWindowMaximized = false;
					Settings.Default.MainWindowWidth = ActualWidth;
					Settings.Default.MainWindowHeight = ActualHeight;
					// A negative coordinate is stored as 0. On the next start a 0 on either axis
					// makes InitializeWindowSize center the window, so a window left partly
					// off-screen to the left or top reopens centered.
					if ( Left < 0 )
					{
						Settings.Default.MainWindowLeftPosition = 0;
					}
					else
					{
						Settings.Default.MainWindowLeftPosition = Left;
					}

					// Same clamp as Left: a negative Top is saved as 0, which means centered on
					// the next start.
					if ( Top < 0 )
					{
						Settings.Default.MainWindowTopPosition = 0;
					}
					else
					{
						Settings.Default.MainWindowTopPosition = Top;
					}
					break;
				// In the normal state, size comes from ActualWidth and ActualHeight, the rendered
				// values, not the requested Width and Height.
				case WindowState.Normal:
					Settings.Default.MainWindowMaximized = false;
					if ( Left < 0 )
					{
						Settings.Default.MainWindowLeftPosition = 0;
					}
					else
					{
						Settings.Default.MainWindowLeftPosition = Left;
					}
					if ( Top < 0 )
					{
						Settings.Default.MainWindowTopPosition = 0;
					}
					else
					{
						Settings.Default.MainWindowTopPosition = Top;
					}
					Settings.Default.MainWindowWidth = ActualWidth;
					Settings.Default.MainWindowHeight = ActualHeight;
					break;
				default:
					break;
			}
			try
			{
				// A failed save is logged and swallowed, so closing the application never fails on
				// it.
				Settings.Default.Save();
			}
			catch ( Exception exception )
			{
				Log.Error( "Unable to save configuration", exception );
			}
		}

		/// <summary>
		///     Shows the error in case it appears.
		/// </summary>
		/// <param name="messageParameters">The message parameters.</param>
		private void ShowError( MessageBoxParameters messageParameters )
		{
			// Invoke is synchronous, so the calling thread waits until the user has answered the
			// error box on the UI thread.
			if ( !this.Dispatcher.CheckAccess() )
			{
				this.Dispatcher.Invoke( System.Windows.Threading.DispatcherPriority.Normal,
				                        ( System.Windows.Forms.MethodInvoker )delegate
				                        {
				                        	this.ShowError( messageParameters );
				                        } );
				return;
			}
			
			String   messageText = String.Format( "{0}{1}{2}",
			                                             messageParameters.Message,
			                                             Environment.NewLine,
			                                             Messages.ReturnToConnectMessageText );
			String   caption     = AssemblyInformation.ProductName;
			var      button      = MessageBoxButton.YesNo;
			var      result      = MessageBox.Show( this, messageText, caption, button,
			                                               messageParameters.Image );
			
			// Yes leads back to the connect dialog. Any other answer closes the main window.
			if ( result == MessageBoxResult.Yes )
		    {
				OpenConnectWindow();
				return;
		    }
			Close();

		}

		/// <summary>
		///     Event handler for connection lost from viewmodel
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void ViewModel_ConnectionLost( object sender, EventArgs e )
		{
			// Connection loss can be reported from a worker thread. BeginInvoke re-enters this
			// handler asynchronously on the UI thread, so the reporting thread does not wait for
			// the message box.
			if ( !this.Dispatcher.CheckAccess() )
			{
				this.Dispatcher.BeginInvoke( ( Action )( () =>
				{
					ViewModel_ConnectionLost( sender, e );
				} ) );
			}
			else
			{
				// With more than one open window, every window except the main one is closed
				// before the warning is shown, so no dialog keeps working on the lost connection.
				if (App.Current.Windows.Count != 1)
				{
					foreach (Window child in App.Current.Windows)
					{
						if (child != Application.Current.MainWindow)
						{
							child.Close();
						}
					}
				}
				string messageText = Messages.ConnectionLostMessageText;
				string caption = AssemblyInformation.ProductName;
				var button = MessageBoxButton.OK;
				MessageBox.Show( this, messageText, caption, button,
				                 MessageBoxImage.Warning );
			}
		}

		/// <summary>
		///     Opens and dialogs the self test window
		/// </summary>
		private void OpenSelftestWindow()
		{
			var selfTestWindow = new SelfTestWindow( Connection );
			selfTestWindow.Owner = this;
			selfTestWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			if ( !IsWindowAlreadyClosed( selfTestWindow ) )
			{
				selfTestWindow.ShowDialog( );
			}
		}

        private void OpenExternalMonitoringWindow()
        {
            var externalMonitoringWindow = new ExternalMonitoringWindow(Connection);
            externalMonitoringWindow.Owner = this;
            externalMonitoringWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            externalMonitoringWindow.ShowDialog();
        }

        private void OpenManualResetWindow()
        {
            var manualResetWindow = new ManualResetWindow(Connection);
            manualResetWindow.Owner = this;
            manualResetWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            manualResetWindow.ShowDialog();
        }

		/// <summary>
		///     Opens and dialogs the parameter export window
		/// </summary>
		private void OpenParameterExportWindow()
		{
			var parameterExportWindow = new ParameterExportWindow( Connection );
			parameterExportWindow.Owner = this;
			parameterExportWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			if ( !IsWindowAlreadyClosed( parameterExportWindow ) )
			{
				parameterExportWindow.ShowDialog();
			}
		}

		/// <summary>
		///     Opens and dialogs the parameter import window
		/// </summary>
		private void OpenParameterImportWindow()
		{
			var parameterImportWindow = new ParameterImportWindow( Connection );
			parameterImportWindow.Owner = this;
			parameterImportWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			if ( !IsWindowAlreadyClosed( parameterImportWindow ) )
			{
				parameterImportWindow.ShowDialog();
				this.RereadParametersIfNeeded( parameterImportWindow );
			}
		}

		/// <summary>
		///     reread parameters from Inverter if needed
		/// </summary>
		private void RereadParametersIfNeeded( ParameterImportWindow window )
		{
			var viewModel = window.DataContext as ParameterImportViewModel;
			// After an import that changed parameters, the values are read again from the inverter
			// under a progress task so the main view shows what the inverter now holds.
			if ( viewModel.RefreshParametersNeeded )
			{
				this.viewModel.ProgressViewModel.ExecuteProgressTask( 
					InverterConfig.Resources.MainWindow.ReadingParametersValuesTask,
					this.viewModel.ReadParameters );
			}
		}

		/// <summary>
		///     Opens and dialogs the reboot window
		/// </summary>
		private void OpenRebootWindow()
		{
			var rebootWindow = new RebootWindow( Connection );
			rebootWindow.Owner = this;
			var viewmodel = rebootWindow.DataContext as RebootViewModel;
			// Older handlers are cleared first so that only one RebootEv subscription exists, even
			// after the dialog has been opened several times.
			RebootHelper.CleanEventHandlers();
			RebootHelper.RebootEv += viewModel.WaitAndDoActionEvent;
			rebootWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			if ( !IsWindowAlreadyClosed( rebootWindow ) )
			{
				rebootWindow.ShowDialog( );
			}
		}

		/// <summary>
		///     Opens and dialogs the error event window
		/// </summary>
		private void OpenErrorEventWindow()
		{
			var errorEventWindow = new ErrorEventWindow( Connection );
			errorEventWindow.Owner = this;
			errorEventWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			if ( !IsWindowAlreadyClosed( errorEventWindow ) )
			{
				errorEventWindow.ShowDialog();
			}
		}

		/// <summary>
		///     Opens and dialogs the country code window
		/// </summary>
		private void OpenCountryCodeWindow()
		{
			var countryCodeWindow = new CountryCodeWindow( Connection );
			countryCodeWindow.Owner = this;
			countryCodeWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			if ( !IsWindowAlreadyClosed( countryCodeWindow ) )
			{
				countryCodeWindow.ShowDialog();
				this.RefreshMainVMIfNeeded( countryCodeWindow );
			}
		}

		/// <summary>
		///     Dirty method for refreshing mainviewmodel
		/// </summary>
		private void RefreshMainVMIfNeeded( CountryCodeWindow wnd )
		{
			var viewModel = wnd.DataContext as CountryCodeWindowViewModel;
			// A reconnect is only issued when the dialog asks for a refresh and a connection
			// exists; while disconnected nothing is run.
			if ( viewModel.RefreshNeeded && this.viewModel.Connected )
			{
				this.viewModel.ReconnectCommand.Execute( null );
			}
		}

		/// <summary>
		///     Opens and dialogs the connection window
		/// </summary>
		private void OpenConnectWindow()
		{
			var connectWindow = new ConnectWindow( Connection );
			connectWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			HideMainWindow();
			this.viewModel.DisconnectIfConnected();
			
			if ( !IsWindowAlreadyClosed( connectWindow ) )
			{
				connectWindow.ShowDialog();
				// A failed or cancelled connect closes the main window instead of showing it again
				// without a connection.
				if ( connectWindow.ConnectSucceeded )
				{
					Show();
					// The flag is set before the worker is created and the connect-and-initialize
					// step starts, which is the order the view model receives them in.
					viewModel.NewConnectionInProgress = true;
					this.viewModel.InitConnectingWorker();
					this.viewModel.ConnectAndInitialize();
				}
				else
				{
					Close();
				}
			}
		}

		/// <summary>
		///		Moves selected tab item in case that one is not visible
		/// </summary>
		private void MoveSelectedTabItem()
		{
			// Invoke blocks the calling thread until the selection has changed on the UI thread.
			if ( !this.Dispatcher.CheckAccess() )
			{
				this.Dispatcher.Invoke( System.Windows.Threading.DispatcherPriority.Normal,
				                        ( System.Windows.Forms.MethodInvoker )delegate {
				                        	this.MoveSelectedTabItem();
				                        } );
			}
			else
			{
				// Selects the first visible tab so that a hidden tab never stays selected. When no
				// tab is visible, the selection is left unchanged.
				for (var i = 0; i < this.mainTabControl.Items.Count; i++ ) {
					var tabItem = (TabItem)this.mainTabControl.Items[i];
					if ( tabItem.IsVisible )
					{
						this.mainTabControl.SelectedIndex = i;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Returns true when the window is not in the application's window list. Dialogs reach this
		/// check after their constructor, so a window whose constructor already closed it is
		/// skipped instead of shown.
		/// </summary>
		private Boolean IsWindowAlreadyClosed( Window window )
		{
			// Prevent opening a dialog twice in case that Questionning dialog
			// Pops up and user wants to open a dialog once again
			return !Application.Current.Windows.OfType<Window>().Contains( window );
		}

		/// <summary>
		///     Opens and dialogs the set time window
		/// </summary>
		private void OpenSetTimeWindow(RequestArguments requestArguments )
		{
			Boolean?        result = null;
			var        window  = new InverterConfig.UI.SetInverterTimeWindow.SetInverterTimeWindow();
			var viewModel = new SetInverterTimeWindowViewModel();
			viewModel.SetUp(requestArguments.Arguments);
			window.DataContext = viewModel;
			window.Owner = this;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			if ( !IsWindowAlreadyClosed( window ) )
			{
				result = window.ShowDialog();
			}
			// Result stays null when the window was closed before it could be shown; the requester
			// reads the dialog outcome from here.
			requestArguments.Result = result;
		}

		/// <summary>
		///     Opens and dialogs the IPSettings windows
		/// </summary>
		private void OpenIPSettingsWindow()
		{
			var window = new IPSettingsWindow( Connection );
			window.Owner = this;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			// Same reset-then-subscribe as for the reboot dialog: at most one WaitAndDoActionEvent
			// handler on RebootEv.
			RebootHelper.CleanEventHandlers();
			RebootHelper.RebootEv += viewModel.WaitAndDoActionEvent;
			if ( !IsWindowAlreadyClosed( window ) )
			{
				window.ShowDialog();
			}
		}

		/// <summary>
		///     Opens and dialogs the Portal settings windows
		/// </summary>
		private void OpenPortalSettingsWindow()
		{
			var window = new PortalWindow( Connection );
			window.Owner = this;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

			if ( !IsWindowAlreadyClosed( window ) )
			{
				window.ShowDialog();
			}
		}

		/// <summary>
		///     Opens and dialogs the RS485Settings windows
		/// </summary>
		private void OpenRS485SettingsWindow()
		{
			var window = new RS485SettingsWindow( Connection );
			var vm = window.DataContext as RS485SettingsViewModel;
			window.Owner = this;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			// Same reset-then-subscribe as for the reboot dialog.
			RebootHelper.CleanEventHandlers();
			RebootHelper.RebootEv += viewModel.WaitAndDoActionEvent;
			if ( !IsWindowAlreadyClosed( window ) )
			{
				window.ShowDialog();
			}
		}

		/// <summary>
		///     Opens and dialogs the participant scan windows
		/// </summary>
		private void OpenParticipantScanWindow()
		{
			var window = new ParticipantScanWindow( Connection );
			var viewModel = window.DataContext as ParticipantScanViewModel;
			window.Owner = this;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

			if ( !IsWindowAlreadyClosed( window ) )
			{
				window.ShowDialog();
			}
		}

		/// <summary>
		///     Opens and dialogs the participant overview windows
		/// </summary>
		private void OpenParticipantOverviewWindow()
		{
			var window = new ParticipantOverviewWindow( Connection );
			var viewModel = window.DataContext as ParticipantOverviewViewModel;
			window.Owner = this;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

			if ( !IsWindowAlreadyClosed( window ) )
			{
				window.ShowDialog();
			}
		}

		/// <summary>
		///     Opens and dialogs the data logger settings window
		/// </summary>
		private void OpenDataLoggerSettingsWindow()
		{
			var window = new DataLoggerSettingsWindow( Connection );
			window.Owner = this;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

			if ( !IsWindowAlreadyClosed( window ) )
			{
				window.ShowDialog();
			}
		}

		/// <summary>
		///     Opens and dialogs the import window
		/// </summary>
		private void OpenImportWindow()
		{
			var window = new ImportWindow( Connection );
			window.Owner = this;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			if ( !IsWindowAlreadyClosed( window ) )
			{
				window.ShowDialog();
			}
		}

		/// <summary>
		///     Opens the analogue input sensors window.
		/// </summary>
		private void OpenAnalogueInputSensorsWindow()
		{
			var window = new AnalogueInputSensorsWindow( Connection );
			window.Owner = this;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			if ( !IsWindowAlreadyClosed( window ) )
			{
				window.ShowDialog();
			}
		}

		/// <summary>
		///     Opens a window with the chart for Q(U),P(U) and P(F)
		/// </summary>
		/// <param name="sender">The object that raised the event</param>
		/// <param name="e">The event arguments</param>
		private void OpenChartWindow( object sender, DrawChartEventArgs e )
		{
			var window = new ChartWindow( e.CharacteristicValues, e.OperatingMode );
			window.Owner = this;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			if ( !IsWindowAlreadyClosed( window ) )
			{
				window.ShowDialog();
			}
		}

		/// <summary>
		///     Opens a window with the chart for Q(U)-lock-in/lock-out
		/// </summary>
		/// <param name="sender">The object that raised the event</param>
		/// <param name="e">The event arguments</param>
		private void OpenReactivePowerCharacteristicLockGraphWindow( object sender, DrawGraphEventArgs e )
		{
			var window = new InverterConfig.Views.GraphWindow( e.V2s, e.V1s, e.V1i, e.V2i, e.Qmax, e.NominalVoltage, e.Type, e.IsBusy );
			window.Owner = this;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			if ( !IsWindowAlreadyClosed( window ) )
			{
				window.ShowDialog();
			}
		}

		/// <summary>
		///     Opens the system of units window.
		/// </summary>
		private void OpenSystemOfUnitsWindow()
		{
			var window = new SystemOfUnitsWindow( OnSystemOfUnitsChanged );
			window.Owner = this;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			if ( !IsWindowAlreadyClosed( window ) )
			{
				window.ShowDialog();
			}
		}

		/// <summary>
		///     Opens the preferences window.
		/// </summary>
		private void OpenPreferencesWindow()
		{
			var window = new PreferencesWindow( OnLanguageChanged );
			window.Owner = this;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			if ( !IsWindowAlreadyClosed( window ) )
			{
				window.ShowDialog();
			}
		}

		/// <summary>
		///     Opens the passwords window.
		/// </summary>
		private void OpenPasswordsWindow()
		{
			// Inverter has generated password for service level, only user to configure
			var levels = new Collection<PasswordLevel>();
			// Only the user level is passed on. The service-level password comes from the
			// inverter, so it is not offered here.
			levels.Add( PasswordLevel.User );
			OpenGeneralPasswordsWindow( levels );
		}

		/// <summary>
		///     Opens the about window.
		/// </summary>
		private void OpenAboutWindow()
		{
			var window = new AboutWindow();
			window.Owner = this;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			if ( !IsWindowAlreadyClosed( window ) )
			{
				window.ShowDialog();
			}
		}

		/// <summary>
		///     Opens the general passwords window.
		/// </summary>
		/// <param name="levels">
		///     The levels that should not be included in the
		///     password dialogs
		/// </param>
		private void OpenGeneralPasswordsWindow( Collection<PasswordLevel> levels )
		{
			var window = new GeneralPasswordsWindow( levels, Connection );
			window.Owner = this;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			if ( !IsWindowAlreadyClosed( window ) )
			{
				window.ShowDialog();
			}
		}

		/// <summary>
		///     Event-handler when the system of units changes, refreshes the ViewModel.
		/// </summary>
		private void OnSystemOfUnitsChanged()
		{
			Log.Info( "OnSystemOfUnitsChanged entered" );

			// Can be called from a non-UI thread. BeginInvoke re-enters this method on the
			// dispatcher, so only the UI-thread pass refreshes and logs "exited".
			if ( !this.Dispatcher.CheckAccess() )
			{
				this.Dispatcher.BeginInvoke( System.Windows.Threading.DispatcherPriority.Normal, ( Action )( () => this.OnSystemOfUnitsChanged() ) );
			}
			else
			{
				viewModel.RefreshSystemOfUnits();
				Log.Info( "OnSystemOfUnitsChanged exited" );
			}
		}

		/// <summary>
		///     Event-handler when the language changes, refreshes the ViewModel.
		/// </summary>
		private void OnLanguageChanged( object sender, EventArgs e )
		{
			Log.Info( "OnLanguageChanged entered" );

			// Same dispatcher re-entry as OnSystemOfUnitsChanged.
			if ( !this.Dispatcher.CheckAccess() )
			{
				this.Dispatcher.BeginInvoke( System.Windows.Threading.DispatcherPriority.Normal, ( Action )( () => this.OnLanguageChanged( sender, e ) ) );
			}
			else
			{
				viewModel.RefreshLanguage();
				Log.Info( "OnLanguageChanged exited" );
			}
		}
		#endregion
	}
}
