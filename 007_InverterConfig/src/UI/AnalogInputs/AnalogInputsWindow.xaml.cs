/*
 * Loads both sensors' parameters and the sensor list on a background task, then clears the busy
 * flag and reports any failure back on the UI thread. Save errors raised by the view model are
 * shown in a message box owned by this window.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using InverterConfig.Helpers;

namespace InverterConfig.UI.AnalogInputs
{
  public partial class AnalogInputsWindow : WindowBase
  {
    public AnalogInputsWindow()
    {
      InitializeComponent();
    }

    public void OnOpenMessageBoxErrorsWhenSave(object sender, string message, MessageBoxImage icon)
    {
      // The save-error event may fire off the UI thread, so the call re-posts itself
      // asynchronously to the dispatcher.
      if (!Dispatcher.CheckAccess())
      {
        Dispatcher.BeginInvoke(new Action(() => OnOpenMessageBoxErrorsWhenSave(sender, message, icon)));
        return;
      }
      MessageBox.Show(this, message, AssemblyInformation.ProductName, MessageBoxButton.OK, icon);
    }
    
    private void WindowBase_Loaded(object sender, RoutedEventArgs e)
    {
      var vm = DataContext as AnalogInputsWindowViewModel;
      vm.ErrorWhenSave += OnOpenMessageBoxErrorsWhenSave;
      vm.Busy = true;

      Task.Factory.StartNew(() =>
      {
        // The worker thread takes the configured language as its culture.
        var cultureInfo = new System.Globalization.CultureInfo(Properties.Settings.Default.CurrentLanguage);
        System.Threading.Thread.CurrentThread.CurrentCulture = cultureInfo;
        System.Threading.Thread.CurrentThread.CurrentUICulture = cultureInfo;

        // The sensor list is read once and shared by both sensors.
        var sensorDetails = AvailableSensors.GetSensorInfo().Values.ToList();

        vm.Sensor1.ReadParameters();
        vm.Sensor1.LoadSensors(sensorDetails);

        vm.Sensor2.ReadParameters();
        vm.Sensor2.LoadSensors(sensorDetails);

        vm.FillControlsList();

      }).ContinueWith(T =>
      {
        // This runs on the UI context captured during Loaded, so Busy is cleared even after a
        // fault; GetBaseException unwraps the AggregateException.
        vm.Busy = false;
        if (T.IsFaulted)
          MessageBox.Show(this, T.Exception.GetBaseException().Message, AssemblyInformation.ProductName, MessageBoxButton.OK, MessageBoxImage.Error);
      }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    private void WindowBase_SourceInitialized(object sender, System.EventArgs e)
    {
      this.DisableMaximizeButton();
    }
  }
}
