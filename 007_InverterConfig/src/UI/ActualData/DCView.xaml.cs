using System.Windows.Controls;

namespace InverterConfig.UI.ActualData
{
	/// <summary>
	/// Interaction logic for DCView.xaml
	/// </summary>
	public partial class DCView : UserControl
	{
		/// <summary>
		/// Code-behind only. The data comes from DCViewModel.
		/// </summary>
		public DCView()
		{
			InitializeComponent();
		}
	}
}
