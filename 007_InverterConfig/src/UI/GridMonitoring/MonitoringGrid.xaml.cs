/*
 * Code-behind for the monitoring grid control; it only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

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
