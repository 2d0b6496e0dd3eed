/*
 * Code-behind for the reboot window. It binds a RebootViewModel built on the connection, passes
 * the view model's CloseWindow event to OnCloseWindow, and hides the minimize and maximize buttons
 * once the native window is created.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using InverterConfig.Helpers;
using InverterConfig.ViewModels;
using Business;

namespace InverterConfig.Views
{
    public partial class RebootWindow : WindowBase 
    {
        public RebootWindow(Connection connection) : base(connection)
        {
            InitializeComponent();

            // Only a local variable is kept; DataContext and the CloseWindow subscription hold the
            // view model.
            RebootViewModel viewModel = new RebootViewModel(connection);

            this.DataContext = viewModel;

            viewModel.CloseWindow += OnCloseWindow;

            this.SourceInitialized += OnRebootWindowSourceInitialized;
        }

        private void OnRebootWindowSourceInitialized(object sender, EventArgs e)
        {
            this.HideMinimizeAndMaximizeButtons();
        }
    }
}
