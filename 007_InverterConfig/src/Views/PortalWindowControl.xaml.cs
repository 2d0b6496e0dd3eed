/*
 * Code-behind for a portal settings view whose date picker handler keeps a chosen send-data date
 * between GlobalConfig.MinimmDate and the current time.
 */
using System;
using System.Windows;
using Business.Constants;
using Xceed.Wpf.Toolkit;

namespace InverterConfig.Views
{
    /// <summary>
    /// Interaction logic for PortalWindowControl.xaml
    /// </summary>
    public partial class PortalWindowControl : ViewControlBase
    {
        public PortalWindowControl()
        {
            InitializeComponent();
        }

        private void SendDataDateDTPValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var inputDTP = sender as DateTimePicker;

            // Values that are not a DateTime, such as null, are marked handled and left as they
            // are.
            if (!(e.NewValue is DateTime))
            {
                e.Handled = true;
                return;
            }

            // A date before the minimum is reset to MinimmDate, and a date after now is reset to
            // now. Setting Value raises this handler again, but the new value is then in range, so
            // no further change is made.
            if (DateTime.Compare((DateTime)e.NewValue, GlobalConfig.MinimmDate) < 0)
            {
                SetMinDate(inputDTP);
            }
            else if (DateTime.Compare((DateTime)e.NewValue, DateTime.Now) > 0)
            {
                SetDateTimeNow(inputDTP);
            }
            e.Handled = true;
        }

        private void SetMinDate(DateTimePicker dateTimePicker)
        {
            dateTimePicker.Value = (DateTime?)GlobalConfig.MinimmDate;
        }

        private void SetDateTimeNow(DateTimePicker dateTimePicker)
        {
            dateTimePicker.Value = DateTime.Now;
        }
    }
}
