/*
 * Code-behind for the data logger settings window; it only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace InverterConfig.UI.DataLogger
{
    /// <summary>
    ///     Interaction logic for DataLoggerSettingsWindow.xaml
    /// </summary>
    public partial class DataLoggerSettingsWindow : WindowBase
    {
        public DataLoggerSettingsWindow()
        {
            InitializeComponent();
        }
    }
}
