/*
 * Code-behind that asks the window's view model to load parameters once content first renders,
 * then on closing stops its configuration timer before disposing it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace InverterConfig.UI.Portal
{
    public partial class PortalWindow : WindowBase
    {
        public PortalWindow()
        {
            InitializeComponent();
        }

        private void portalWindow_Closing(object sender, CancelEventArgs e)
        {
            PortalViewModel vm = this.DataContext as PortalViewModel;

            vm.SendConfigurationVM.StopTimer();

            vm.Dispose();
        }

        private void portalWindow_ContentRendered(object sender, EventArgs e)
        {
            PortalViewModel vm = this.DataContext as PortalViewModel;
            // ContentRendered fires after the first render, so loading starts once the window is
            // visible.
            vm.InitParameters();
        }

    }
}
