namespace InverterConfig.UI.MainWindow
{
	using System;
	using System.ComponentModel;
	using System.Windows;
	using MethodInvoker = System.Windows.Forms.MethodInvoker;
	using System.Windows.Threading;
	using GalaSoft.MvvmLight.Messaging;
	using InverterConfig.EventArguments;
	using InverterConfig.Helpers;
	using InverterConfig.Properties;
	using InverterConfig.Resources;
	using InverterConfig.UI.Connect;
	using MessageBox = System.Windows.MessageBox;
	using System.Linq;

	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : WindowBase
	{
		private MainWindowViewModel viewModel;

		public MainWindow()
		{
			this.InitializeComponent();
			this.InitializeWindowSize();

            // Runs alongside the OnSourceInitialized override, so the maximize button is disabled
            // twice at startup.
            this.SourceInitialized += delegate(object x, EventArgs y)
            {
                this.DisableMaximizeButton();
            };
		}

		/// <summary>
		/// Register all notifications in Registration Handler.
		/// </summary>
		protected override void RegisterNotificationHandlers()
		{
			base.RegisterNotificationHandlers();
			Messenger.Default.Register<NotificationMessage<MessageBoxParameters>>(this, this.ErrorHandler);
		}

		/// <summary>
		/// Unregister all notifications in Unregistration Handler.
		/// </summary>
		protected override void UnregisterNotificationHandlers()
		{
			base.UnregisterNotificationHandlers();
			Messenger.Default.Unregister<NotificationMessage<MessageBoxParameters>>(this, this.ErrorHandler);
		}

		private void ErrorHandler(NotificationMessage<MessageBoxParameters> message)
		{
			switch (message.Notification)
			{
				case "ErrorEncountered":
					this.ShowError(message.Content);
					break;
			}
		}

		/// <summary>
		/// Notification Handler.
		/// </summary>
		/// <param name="message">NotificationMessage from ViewModel.</param>
		protected override void NotificationMessageHandler(NotificationMessage<object[]> message)
		{
			base.NotificationMessageHandler(message);
			switch (message.Notification)
			{
				case "MoveSelectedTabItem":
					this.MoveSelectedTabItem();
					break;

				case "HideMainWindow":
					this.Hide();
					break;

				case "ConnectionLost":
					this.ConnectionLostHandler();
					break;
				
				case "CancelConnect":
					this.Close();
					break;

				case "DoConnect":
					this.DoConnectHandler();
					break;
				
				case "OldDevice":
					//// Dispatch to UI thread.
					Application.Current.Dispatcher.Invoke((Action)(() =>
					{
						var result = CustomMessageBoxes.OldVersionMessageBox.Show(
												messageBoxWindow => messageBoxWindow.Owner = this, 
												string.Empty, 
												AssemblyInformation.ProductName, 
												MessageBoxButton.YesNo, 
												MessageBoxImage.Exclamation, 
												MessageBoxResult.Yes, 
												MessageBoxOptions.None);
						if (result == MessageBoxResult.Yes)
						{
							// Yes reconnects; any other answer closes the main window and so the
							// application.
							this.viewModel.OpenNewConnection();
						}
						else
						{
							this.Close();
						}
					}));
					break;
			}
		}

		/// <summary>
		/// Intercepts a request for a MessageBox to be shown.
		/// </summary>
		/// <param name="message">The NotificationMessage from the View.</param>
		protected override void MessageBoxHandler(NotificationMessage<RequestMessageBoxEventArgs> message)
		{
			base.MessageBoxHandler(message);

			switch (message.Notification)
			{
				case "RequestMessageBox":
					// Only messages with no sender are shown here.
					if (message.Sender == null)
					{
						this.ShowMessageBox(message.Sender, message.Content);
					}

					break;
			}
		}
		
		private void OnClosingApplication(object sender, CancelEventArgs e)
		{
			if (this.viewModel != null)
			{
                // Stores the selected data index so MainWindow_Loaded can restore it on the next
                // start.
                Settings.Default.CurrentSelectedActualInverterData = this.viewModel.ActualInverterDataModel.SelectedDataIndex;
                this.SavePosition();
				this.viewModel.StopMonitoring();
				// Monitoring is stopped before disconnecting so no read runs against a closing
				// connection.
				if (this.viewModel.Connection != null && this.viewModel.Connection.IsApplicationConnectedToInverter)
				{
					this.viewModel.DisconnectIfConnected();
				}
			}
		}

		private void MainWindow_Loaded(object sender, RoutedEventArgs e)
		{
			this.viewModel = this.DataContext as MainWindowViewModel;
            // Assumes the DataContext is a MainWindowViewModel; any other type leaves viewModel
            // null and this line throws.
            this.viewModel.ActualInverterDataModel.SelectedDataIndex = Settings.Default.CurrentSelectedActualInverterData;
		}

		/// <summary>
		/// Select the tab item specified in message.
		/// </summary>
		private void MoveSelectedTabItem()
		{
			// Notifications can come from worker threads; Send priority runs the call ahead of
			// other queued dispatcher work.
			if (!this.Dispatcher.CheckAccess())
			{
				this.Dispatcher.Invoke(DispatcherPriority.Send, (MethodInvoker)(() => this.MoveSelectedTabItem()));
				return;
			}

			this.mainTabControl.SelectedIndex = 0;
		}

		/// <summary>
		/// Called when the source is initialized.
		/// </summary>
		/// <param name="e">EventArgs which may contain arguments.</param>
		protected override void OnSourceInitialized(EventArgs e)
		{
			base.OnSourceInitialized(e);
			this.DisableMaximizeButton();
		}

		/// <summary>
		/// Initialize window properties.
		/// </summary>
		private void InitializeWindowSize()
		{
			this.Width = Settings.Default.MainWindowWidth;
			this.Height = Settings.Default.MainWindowHeight;
			this.MinWidth = 850;
			this.MinHeight = 600;
			if (Settings.Default.MainWindowMaximized)
			{
				this.WindowState = WindowState.Maximized;
			}
			else
			{
				// A zero left or top counts as no saved position, so the window is centred instead
				// of placed at the screen edge.
				if (Settings.Default.MainWindowLeftPosition.Equals(0) || Settings.Default.MainWindowTopPosition.Equals(0))
				{
					this.MainWindowName.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
				}
				else
				{
					this.WindowStartupLocation = WindowStartupLocation.Manual;
					this.Left = Settings.Default.MainWindowLeftPosition;
					this.Top = Settings.Default.MainWindowTopPosition;
				}
			}
		}

		/// <summary>
		/// Save location and size of the current application window.
		/// </summary>
		private void SavePosition()
		{
			switch (this.WindowState)
			{
				case WindowState.Maximized:
                    Settings.Default.MainWindowMaximized = true;
					break;
				// A minimized window still records its size and clamped position, so the next
				// start restores the normal layout.
				case WindowState.Minimized:
                    Settings.Default.MainWindowMaximized = false;
                    Settings.Default.MainWindowWidth = this.ActualWidth;
                    Settings.Default.MainWindowHeight = this.ActualHeight;
					// Negative coordinates are stored as 0, which the startup check then treats as
					// unsaved and centres the window.
					if (this.Left < 0)
					{
                        Settings.Default.MainWindowLeftPosition = 0;
					}
					else
					{
                        Settings.Default.MainWindowLeftPosition = this.Left;
					}

					if (this.Top < 0)
					{
                        Settings.Default.MainWindowTopPosition = 0;
					}
					else
					{
                        Settings.Default.MainWindowTopPosition = this.Top;
					}

					break;
				// The maximized case keeps the previous normal size and position, so un-maximizing
				// after restart returns to them.
				case WindowState.Normal:
                    Settings.Default.MainWindowMaximized = false;
					if (this.Left < 0)
					{
                        Settings.Default.MainWindowLeftPosition = 0;
					}
					else
					{
                        Settings.Default.MainWindowLeftPosition = this.Left;
					}

					if (this.Top < 0)
					{
                        Settings.Default.MainWindowTopPosition = 0;
					}
					else
					{
                        Settings.Default.MainWindowTopPosition = this.Top;
					}

                    Settings.Default.MainWindowWidth = this.ActualWidth;
                    Settings.Default.MainWindowHeight = this.ActualHeight;
					break;
			}

			try
			{
                Settings.Default.Save();
			}
            catch (System.Exception ex)
            {
                Log.Error("Unable to save configuration", ex);
            }
		}

		private void ShowError(MessageBoxParameters messageParameters)
		{
			if (!this.Dispatcher.CheckAccess())
			{
				this.Dispatcher.Invoke(DispatcherPriority.Send, (MethodInvoker)(() => this.ShowError(messageParameters)));
				return;
			}

			// The message is followed on a new line by the prompt to reconnect, which the Yes/No
			// answer refers to.
			var message = string.Format("{0}{1}{2}", messageParameters.Message, Environment.NewLine, Messages.ReturnToConnectMessageText);

			var messageBoxResult = MessageBox.Show(this, message, AssemblyInformation.ProductName, MessageBoxButton.YesNo, messageParameters.Image);

			if (messageBoxResult == MessageBoxResult.Yes)
			{
				this.viewModel.OpenNewConnection();
			}
			else
			{
				this.Close();
			}
		}

        private void DoConnectHandler()
        {
            this.Show();
            // The flag is set before the worker is initialised and connecting starts, so the view
            // model sees the connect as new.
            this.viewModel.NewConnectionInProgress = true;
            this.viewModel.InitConnectingWorker();
            this.viewModel.ConnectAndInitialize();
        }

		/// <summary>
		/// Closes the secondary windows and informs the user that the connection was lost.
		/// </summary>
		private void ConnectionLostHandler()
		{
			if (!this.Dispatcher.CheckAccess())
			{
				// BeginInvoke queues the handler without waiting, unlike the other handlers that
				// block with Invoke.
				this.Dispatcher.BeginInvoke((Action)this.ConnectionLostHandler, new object[] { });
				return;
			}

            // Only the main window and any ConnectWindow stay open; all other secondary windows
            // are closed before the message.
            if (Application.Current.Windows.Count != 1)
            {
                foreach (Window window in Application.Current.Windows)
                {
                    if (window != Application.Current.MainWindow && !(window is UI.Connect.ConnectWindow))
                    {
                        window.Close();
                    }
                }
            }

            var message = Messages.ConnectionLostMessageText;
            var caption = AssemblyInformation.ProductName;
            var buttons = MessageBoxButton.OK;
            var image = MessageBoxImage.Exclamation;
            var messageBoxResult = MessageBox.Show(this, message, caption, buttons, image);
		}
	}
}
