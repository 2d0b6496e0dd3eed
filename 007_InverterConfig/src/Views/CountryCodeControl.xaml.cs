/*
 * Code-behind for a ViewControlBase view whose constructor only loads the layout declared in its
 * XAML.
 */
using System.Windows.Controls;
using Commons;

namespace InverterConfig.Views
{
    /// <summary>
    /// Interaction logic for CountryCodeControl.xaml
    /// </summary>
    public partial class CountryCodeControl : ViewControlBase
    {
        public CountryCodeControl()
        {
            InitializeComponent();
        }
    }
}
