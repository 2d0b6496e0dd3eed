/*
 * Code-behind for a WPF UserControl template that builds its XAML controls and has one
 * routed-event handler, which asks its data context to refresh its values.
 */
#region
using System.Windows;
using System.Windows.Controls;
using InverterConfig.ViewModels;
#endregion

namespace InverterConfig.Views
{
    public partial class ReactivePowerCharacteristicLockTemplateControl : UserControl
    {
        public ReactivePowerCharacteristicLockTemplateControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Has the routed-event handler signature, so it can be attached to a routed event.
        /// </summary>
        private void refreshNUDControlsValues(object sender, RoutedEventArgs e)
        {
            // The as-cast gives null when there is no data context or it is another type, so the
            // event is then ignored instead of throwing.
            ReactivePowerCharacteristicLockViewModel dataContext = DataContext as ReactivePowerCharacteristicLockViewModel;
            if (dataContext != null) dataContext.RefreshValues();
        }
    }
}
