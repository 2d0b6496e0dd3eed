/*
 * Code-behind for the portal window. Its only logic keeps each date picker's value between
 * GlobalConfig.MinimumDate and the current time by correcting the picker whenever its value
 * changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Business.Constants;

namespace InverterConfig.UI.Portal
{
  /// <summary>
  /// Interaction logic for PortalWindowView.xaml
  /// </summary>
  public partial class PortalWindowView : ViewControlBase
  {
    public PortalWindowView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// A value before the minimum is replaced by GlobalConfig.MinimumDate, and a value after now is
    /// replaced by DateTime.Now. Assigning Value raises this handler again with an in-range value,
    /// which then passes unchanged. A null value is left alone and not marked handled.
    /// </summary>
    private void SendDataDateDTPValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
      Xceed.Wpf.Toolkit.DateTimePicker dateTimePicker = sender as Xceed.Wpf.Toolkit.DateTimePicker;
      if (e.NewValue != null)
      {
        if (DateTime.Compare((DateTime)e.NewValue, GlobalConfig.MinimumDate) < 0)
          this.SetMinDate(dateTimePicker);
        else if (DateTime.Compare((DateTime)e.NewValue, DateTime.Now) > 0)
          this.SetDateTimeNow(dateTimePicker);
        e.Handled = true;
      }
    }

    private void SetMinDate(Xceed.Wpf.Toolkit.DateTimePicker dateTimePicker)
    {
      dateTimePicker.Value = GlobalConfig.MinimumDate;
    }

    private void SetDateTimeNow(Xceed.Wpf.Toolkit.DateTimePicker dateTimePicker)
    {
      dateTimePicker.Value = DateTime.Now;
    }
  }
}
