using System.Windows.Controls;

namespace InverterConfig.UI.ActualData
{
	/// <summary>
	/// Interaction logic for SensorsView.xaml
	/// </summary>
	public partial class SensorsView : UserControl
	{
		/// <summary>
		/// Code-behind only. The data comes from SensorsViewModel.
		/// </summary>
		public SensorsView()
		{
			InitializeComponent();
		}
	}
}
