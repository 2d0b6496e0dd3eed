using System;
using System.Windows;
using System.Windows.Controls;
using Business;
using Business.Enums;
using Business.Exceptions;
using Business.Passwords;
using InverterConfig.UI;
using GalaSoft.MvvmLight.Messaging;
using InverterConfig.ViewModels;
using InverterConfig.EventArguments;
using InverterConfig.Helpers;
using InverterConfig.Resources;

namespace InverterConfig.Views
{
    /// <summary>
    /// Interaction logic for ParticipantOverviewWindow.xaml
    /// </summary>
    public partial class ParticipantOverviewWindow : WindowBase
    {
        private ParticipantOverviewViewModel viewModel;


        public ParticipantOverviewWindow(Connection connection, PasswordService passwordService)
        {
            InitializeComponent();

            viewModel = new ParticipantOverviewViewModel(connection, passwordService);
            this.DataContext = viewModel;
        }


        private void participantOverviewWindow_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Loading starts in ContentRendered rather than Loaded, so the window is already drawn
        /// before the list is fetched.
        /// </summary>
        private void participantOverviewWindow_ContentRendered(object sender, EventArgs e)
        {
            // Start loading the SCBs-Data of the Inverter
            viewModel.LoadSCBsList();
        }
    }
}
