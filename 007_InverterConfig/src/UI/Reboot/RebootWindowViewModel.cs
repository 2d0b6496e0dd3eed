/*
 * Drives the standalone reboot window. RebootCommand asks the user to confirm and, on Yes, starts
 * a reboot through the injected reboot service with the chosen reconnect option. CloseCommand
 * closes the window without rebooting. The window holds no device parameters; CloseWindow, passed
 * to the reboot service, and CloseCommand both close through the inherited CancelCommand.
 */
using System.Windows.Input;
using Business;
using Business.Passwords;
using Business.Reboot;
using InverterConfig.EventArguments;
using InverterConfig.Helpers;
using InverterConfig.Resources;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;

namespace InverterConfig.UI.Reboot
{
    public class RebootWindowViewModel : SavingViewModel
    {
        #region Private Fields

        private RebootService rebootService;
        private ICommand rebootCommand;
        private ICommand closeCommand;
	    private bool reconnectAfterReboot;

        #endregion

        #region Constructor
        public RebootWindowViewModel(Connection connection, PasswordService passwordService, RebootService rebootService) : base(connection, passwordService)
        {
            this.rebootService = rebootService;
        }
        #endregion


		#region Public Properties
	    /// <summary>
	    /// Passed unchanged to the reboot service when a reboot is confirmed.
	    /// </summary>
	    public bool ReconnectAfterReboot
	    {
		    get
		    {
			    return reconnectAfterReboot;
		    }
		    set
		    {
			    reconnectAfterReboot = value; 
			    this.RaisePropertyChanged("ReconnectAfterReboot");
		    }
	    }

		#endregion

		#region Public Methods
	    /// <summary>
	    /// Reads nothing; it only writes a log entry.
	    /// </summary>
	    public void ReadParameters()
	    {
			//No parameters in this window
			Log.Info("There are no parameters to be read in this window! (Reboot-window)");
	    }
	    #endregion

		#region Command Properties
        /// <summary>
        /// Created on first access and reused afterwards. args.Result is read right after
        /// RequestMessageBox returns, and only Yes reboots. The second argument is fixed to true
        /// here, while the RS485 settings pass RebootAfterSave.
        /// </summary>
        public ICommand RebootCommand
	    {
	        get
	        {
	            return rebootCommand ?? (rebootCommand = new RelayCommand(param =>
	            {
	                RequestMessageBoxEventArgs args = new RequestMessageBoxEventArgs(Resources.Default
	                                                                                           .RebootMessage,
	                                                                                 AssemblyInformation
	                                                                                     .ProductName,
	                                                                                 MessageBoxButton.YesNo,
	                                                                                 MessageBoxImage.Question,
	                                                                                 MessageBoxResult.
	                                                                                     None);

	                requestService.RequestMessageBox(args, this);

	                if (args.Result == MessageBoxResult.Yes)
	                {
	                    rebootService.Reboot(Connection, true, ReconnectAfterReboot, CloseWindow,
	                                         string.Format("Reset by {0}", AssemblyInformation.ProductName));
	                }
	            }));
	        }
	    }


	    private void CloseWindow()
	    {
	        CancelCommand.Execute(null);
	    }

	    /// <summary>
	    /// Created lazily like RebootCommand; closes the window without rebooting.
	    /// </summary>
	    public ICommand CloseCommand
        {
            get
            {
                return closeCommand ?? (closeCommand = new RelayCommand(param => CloseWindow()));
            }
        }
		#endregion
    }
}
