/*
 * Code-behind for the inverter details view; it just loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using InverterConfig.Helpers;

namespace InverterConfig.UI.InverterDetails
{
	public partial class InverterDetailsView : ViewControlBase
	{
		public InverterDetailsView()
		{
			InitializeComponent();
		}
	}
}
