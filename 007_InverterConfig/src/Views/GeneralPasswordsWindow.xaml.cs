/*
 * Hosts the password settings view on a view model built from the given password levels and the
 * connection. The view model sets up the cursor on creation, and the cursor is restored when the
 * window closes. The view model can close the window by raising its CloseWindow event.
 */
using System.Windows;
using Business.Exceptions;
using InverterConfig.Resources;
using InverterConfig.ViewModels;
using System.ComponentModel;
using System;
using ComDLL.Device.DeviceParameters;
using System.Collections.ObjectModel;
using Business;

namespace InverterConfig.Views
{
    public partial class GeneralPasswordsWindow : WindowBase
    {
        private GeneralPasswordsViewModel viewModel;

        #region Constructors

        public GeneralPasswordsWindow(Collection<PasswordLevel> levels, Connection connection)
            : base(connection)
        {
            this.InitializeComponent();
            viewModel = new GeneralPasswordsViewModel(levels, Connection);
            viewModel.InitCursor();
            // Lets the view model close the window without holding a reference to it.
            viewModel.CloseWindow += new MelriTroViewModelBase.ViewEvent(viewModel_CloseWindow);
            this.DataContext = viewModel;
        }

        #endregion //Constructors

        void viewModel_CloseWindow(object sender, EventArgs e)
        {
            this.Close();
        }

        private void generalPasswordsWindow_Closing(object sender, CancelEventArgs e)
        {
            // Pairs with the InitCursor call in the constructor.
            viewModel.RestoreCursor();
        }
    }
}
