using System.Windows;
using System.Windows.Controls;
using InverterConfig.ViewModel;

namespace InverterConfig.UI.GridMonitoring
{
	public partial class MonitoringGrid : UserControl
	{
		public MonitoringGrid()
		{
			InitializeComponent();
		}
	}
}
