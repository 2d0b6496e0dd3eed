/*
 * Shows a data logger settings window: once the XAML is loaded, a view model is built from the
 * base class's Connection property and becomes the data context for every binding.
 */
using System.Windows;
using Business.Exceptions;
using InverterConfig.Resources;
using InverterConfig.ViewModels;
using Business;

namespace InverterConfig.Views
{
	public partial class DataLoggerSettingsWindow : WindowBase
	{
		#region Constructors

        public DataLoggerSettingsWindow(Connection connection)
            : base(connection)
        {
            this.InitializeComponent();
            DataLoggerSettingsViewModel vm = new DataLoggerSettingsViewModel(Connection);
            this.DataContext = vm;
        }           

        #endregion //Constructors

    }
}
