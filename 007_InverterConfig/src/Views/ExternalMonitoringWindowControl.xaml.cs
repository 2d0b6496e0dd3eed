/*
 * Code-behind for a view that reacts to a change of selection in the external sensors combo box.
 * It rereads the view model's special monitoring functions through the view's Connection, then
 * shows or collapses the radiation and temperature sensor sections through the view model's
 * visibility properties.
 */
using System.Windows;
using System.Windows.Controls;
using AE.Constants;
using AE.Constants.Users;
using AE.Misc;
using Business.Adapters.Common;
using Business.ComponentsAdapters.Common;
using ALTEVEL.ImportExport.Entitys.MachConfig;
using Business.ConnectionHandling;
using Commons;
using InverterConfig.ViewModels;
using Helper = InverterConfig.Helpers.Helper;

namespace InverterConfig.Views
{
    /// <summary>
    /// Interaction logic for ExternalMonitoringWindowControl.xaml
    /// </summary>
    public partial class ExternalMonitoringWindowControl : ViewControlBase
    {
        public ExternalMonitoringWindowControl()
        {
            InitializeComponent();
        }
        private void ExternalSensorsCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var specialMonitoringFunctions = DataContext as ExternalMonitoringViewModel;
            // If the DataContext is not an ExternalMonitoringViewModel, the handler returns
            // without reading anything or changing any visibility.
            if(specialMonitoringFunctions == null)
                return;

            // The read runs before both visibility checks, so any state it updates is already in
            // place when they are evaluated.
            specialMonitoringFunctions.SpecialMonitoringFunctions.Read(Connection);
            specialMonitoringFunctions.RadiationVisibility = specialMonitoringFunctions.IsRadiationSensorVisible()  ? Visibility.Visible : Visibility.Collapsed;
            // Collapsed, unlike Hidden, also removes the section from layout, so it takes no
            // space.
            specialMonitoringFunctions.TemperatureVisibility = specialMonitoringFunctions.IsTemperatureSensorVisible() ? Visibility.Visible : Visibility.Collapsed;
        }


    }
}
