/*
 * Code-behind for a chart window whose constructor just builds the layout declared in its XAML.
 */
using System;
using System.Windows;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Threading;
using Action = System.Action;
using WindowsMessageBox = System.Windows.MessageBox;
namespace InverterConfig.UI.Chart
{
    public partial class ChartWindow : WindowBase
    {
        public ChartWindow()
        {
            // Without this WPF call, the XAML-declared controls are never created and the window
            // opens empty.
            InitializeComponent();
        }
    }
}
