using System.Windows.Controls;

namespace InverterConfig.UI.ActualData
{
	/// <summary>
	/// Interaction logic for GridManagementView.xaml
	/// </summary>
	public partial class GridManagementView : UserControl
	{
		/// <summary>
		/// Code-behind only. The data comes from GridManagementViewModel.
		/// </summary>
		public GridManagementView()
		{
			InitializeComponent();
		}
	}
}
