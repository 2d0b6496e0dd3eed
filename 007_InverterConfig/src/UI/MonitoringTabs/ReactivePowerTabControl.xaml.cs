/*
 * Code-behind for the reactive power tab. It forwards operating-mode combo selection changes to
 * the bound ReactivePowerViewModel.
 */
using System.Windows;
using System.Windows.Controls;

namespace InverterConfig.UI.MonitoringTabs
{
	public partial class ReactivePowerTabControl : ViewControlBase
	{
		public ReactivePowerTabControl()
		{
			this.InitializeComponent();
		}

		private void reactivePowerCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// The as-cast yields null when DataContext is unset or of another type, and in that
			// case the event is ignored.
			var viewModel = (this.DataContext as ReactivePowerViewModel);
			if (viewModel != null)
			{
				viewModel.UpdateSelectedOperatingMode();
			}
		}
	}
}
