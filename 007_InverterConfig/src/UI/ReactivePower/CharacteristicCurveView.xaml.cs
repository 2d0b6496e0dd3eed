/*
 * Code-behind for the characteristic curve control; it only loads the layout defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace InverterConfig.UI.ReactivePower
{
  /// <summary>
  /// Interaction logic for CharacteristicCurveView.xaml
  /// </summary>
  public partial class CharacteristicCurveView : UserControl
  {
    public CharacteristicCurveView()
    {
      this.InitializeComponent();
    }
  }
}
