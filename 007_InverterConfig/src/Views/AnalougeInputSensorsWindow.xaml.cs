/*
 * Shows the analogue input sensors window for a connection, binding a new view model and reading
 * its parameters during construction.
 */
using System.Windows;
using System.Windows.Controls;
using Business;
using InverterConfig.ViewModels;

namespace InverterConfig.Views
{
    /// <summary>
    /// Interaction logic for AnalogueInputSensorsWindow.xaml
    /// </summary>
    public partial class AnalogueInputSensorsWindow : WindowBase
    {
        public AnalogueInputSensorsWindow(Connection connection)
            : base(connection)
        {
            this.InitializeComponent();
            // Uses the inherited Connection property rather than the constructor argument.
            AnalogueInputSensorsViewModel vm = new AnalogueInputSensorsViewModel(Connection);
            DataContext = vm;
            vm.ReadParameters();
        }
    }
}
