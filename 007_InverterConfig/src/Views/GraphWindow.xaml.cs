using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using InverterConfig.Helpers;
using InverterConfig.ViewModels;
using Business.Enums;
using System.Threading.Tasks;

namespace InverterConfig.Views
{
    /// <summary>
    /// Interaction logic for GraphWindow.xaml
    /// </summary>
    public partial class GraphWindow : WindowBase
    {
        GraphWindowViewModel vm = null;
        
        public GraphWindow()
        {
            InitializeComponent();
            this.SourceInitialized += GraphWindow_SourceInitialized;
        }
       
        public GraphWindow(double v2s, double v1s, double v1i, double v2i, double qmax, double nominalVoltage, ReactiveCharacteristic type, bool isBusy) : this()
        {
            // Any type other than these two leaves vm null, and the next line then throws.
            switch (type)
            {
                case ReactiveCharacteristic.LinearInterpolation:
                    this.vm = new LinearInterpolationGraphWindowViewModel(v2s, v1s, v1i, v2i, qmax, nominalVoltage);
                    break;
                case ReactiveCharacteristic.Hysteresis:
                    this.vm = new HysteresisGraphWindowViewModel(v2s, v1s, v1i, v2i, qmax, nominalVoltage);
                    break;
            }

            // When isBusy is passed as true, the window shows as busy until it has loaded.
            vm.Busy = isBusy;

            this.DataContext = this.vm;
        }

        void GraphWindow_SourceInitialized(object sender, EventArgs e)
        {
            this.HideMinimizeAndMaximizeButtons();
        }

        private void WindowBase_Loaded(object sender, RoutedEventArgs e)
        {
            // The work is queued to a background task, which marshals straight back to the UI
            // thread. Busy is therefore cleared only after the pending load work on the dispatcher
            // has run, so the busy state covers the chart's first rendering.
            Task.Factory.StartNew(() =>
            {
                this.Dispatcher.Invoke((Action)(() =>
                {
                    this.vm.Busy = false;
                }));
            });
        }
    }
}
