/*
 * Selects all text in the TextBox that raised the event handled by this dictionary.
 */
namespace InverterConfig.UI.MainWindow
{
	using System.Windows;
	using System.Windows.Controls;

	public partial class TextBoxContent : ResourceDictionary
	{
		private void TextBoxSelectContent(object sender, RoutedEventArgs e)
		{
			var textBoxControl = (TextBox)sender;
			textBoxControl.SelectAll();
		}
	}
}
