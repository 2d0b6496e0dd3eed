/*
 * Window code-behind that, once the window has loaded, asks its view model to read its parameters.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace InverterConfig.UI.Language
{
	/// <summary>
	/// Interaction logic for LanguageWindow.xaml
	/// </summary>
	public partial class LanguageWindow : WindowBase
	{
		public LanguageWindow()
		{
			this.InitializeComponent();
		}

		private void languagesWindow_Loaded(object sender, RoutedEventArgs e)
		{
			LanguageWindowViewModel vm = DataContext as LanguageWindowViewModel;
			// Runs on Loaded, after the DataContext view model is in place.
			vm.ReadParameters();
		}
	}
}
