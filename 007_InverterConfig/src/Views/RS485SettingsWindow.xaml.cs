/*
 * Code-behind that binds an RS485SettingsViewModel on the base class's Connection and reads its
 * parameters synchronously during construction.
 */
using InverterConfig.ViewModels;
using InverterConfig.Helpers;
using Business;

namespace InverterConfig.Views
{
    public partial class RS485SettingsWindow : WindowBase
    {
        private RS485SettingsViewModel viewModel;


        public RS485SettingsWindow(Connection connection)
            : base(connection)
        {
            InitializeComponent();

            viewModel = new RS485SettingsViewModel(Connection);

            this.DataContext = viewModel;

            // This runs on the calling thread before the window is shown, so any exception leaves
            // the constructor.
            viewModel.ReadParameters();
        }
        
    }
}
