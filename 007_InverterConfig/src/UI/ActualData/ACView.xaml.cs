using System.Windows.Controls;

namespace InverterConfig.UI.ActualData
{
	/// <summary>
	/// Interaction logic for ACView.xaml
	/// </summary>
	public partial class ACView : UserControl
	{
		/// <summary>
		/// Code-behind only. The data comes from ACViewModel.
		/// </summary>
		public ACView()
		{
			InitializeComponent();
		}
	}
}
