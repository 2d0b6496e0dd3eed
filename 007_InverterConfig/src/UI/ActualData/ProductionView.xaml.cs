/*
 * Code-behind that loads the production tab's XAML layout.
 */
using System.Windows.Controls;

namespace InverterConfig.UI.ActualData
{
	public partial class ProductionView : UserControl
	{
		public ProductionView()
		{
			InitializeComponent();
		}
	}
}
