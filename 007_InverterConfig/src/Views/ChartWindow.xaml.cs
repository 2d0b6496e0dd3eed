/*
 * Shows a window charting a list of characteristic points for one operating mode, passing both to
 * a new view model that becomes the data context.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Business.Entities;
using Business.Enums;
using InverterConfig.ViewModels;

namespace InverterConfig.Views
{
    /// <summary>
    /// Interaction logic for ChartWindow.xaml
    /// </summary>
    public partial class ChartWindow : WindowBase
    {
        /// <summary>
        /// Calls the parameterless base constructor, so no connection reaches the base class.
        /// </summary>
        public ChartWindow(IList<CharacteristicPoint> values, OperatingMode operatingMode)
        {
            InitializeComponent();
            ChartWindowViewModel viewModel = new ChartWindowViewModel(values, operatingMode);
            // Create the DataContext  
            DataContext = viewModel;
        }

    }
}
