/*
 * Chart view code-behind. While the cursor is over a series point, that point is handed to the
 * SensorChartViewModel as HoveredPoint and a hand cursor is shown. Changing the up-down value
 * redraws the chart.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Charts;
using System.Windows.Input;

namespace InverterConfig.UI.AnalogInputs
{
    /// <summary>
    /// Interaction logic for ChartSensorView.xaml
    /// </summary>
    public partial class ChartSensorView : UserControl
    {
        public ChartSensorView()
        {
            this.InitializeComponent();
        }

        private void ChartControl_QueryChartCursor(object sender, QueryChartCursorEventArgs e)
        {
            ChartControl chart = sender as ChartControl;
            // Hit-tests the chart at the mouse position, measured relative to the chart.
            ChartHitInfo hitInfo = chart.CalcHitInfo(Mouse.GetPosition(chart));
            if (hitInfo != null && hitInfo.SeriesPoint != null)
            {
                SeriesPoint hitPoint = hitInfo.SeriesPoint;
                (this.DataContext as SensorChartViewModel).HoveredPoint = hitPoint;
                Mouse.OverrideCursor = Cursors.Hand;
            }
            else
            {
                // Clearing the override restores the normal cursor once the mouse leaves the
                // points.
                Mouse.OverrideCursor = null;
            }
        }


        private void ExtraDoubleUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            SensorChartViewModel viewModel = this.DataContext as SensorChartViewModel;
            // Does nothing when DataContext is not a SensorChartViewModel.
            if (viewModel != null) viewModel.DrawChart();
        }

    }
}
