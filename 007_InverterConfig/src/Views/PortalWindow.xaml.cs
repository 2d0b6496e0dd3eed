/*
 * Hosts the portal view on a view model that holds a send-configuration view model built on the
 * same connection. Parameters load after the content renders, and the send-configuration timer
 * stops when the window closes.
 */
using System.Windows;
using Business.Exceptions;
using InverterConfig.Resources;
using InverterConfig.ViewModels;
using System.ComponentModel;
using System;
using Business;

namespace InverterConfig.Views
{
	public partial class PortalWindow : WindowBase
	{
        private PortalViewModel vm;
		
        #region Constructors

        public PortalWindow(Connection connection) : base(connection)
		{
			this.InitializeComponent();
            vm = new PortalViewModel(connection);
            vm.SendConfigurationVM = new InverterConfig.ViewModels.SendConfigurationViewModel(connection);
            this.DataContext = vm;
		}

        #endregion //Constructors

        private void portalWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stops the timer so it does not outlive the window.
            vm.SendConfigurationVM.StopTimer();
        }

        private void portalWindow_ContentRendered(object sender, EventArgs e)
        {
            // Loading waits for ContentRendered, so the window is already drawn before
            // InitParameters runs.
            vm.InitParameters();
        }
    }
}
