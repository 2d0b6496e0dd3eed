using System.Windows.Controls;

namespace InverterConfig.UI.CountryCode
{
    /// <summary>
    /// Interaction logic for CountryCodeView.xaml.
    /// </summary>
    public partial class CountryCodeView : ViewControlBase
    {
        /// <summary>
        /// Constructor of the view
        /// </summary>
        public CountryCodeView()
        {
            // Inherits ViewControlBase so that a SavingViewModel DataContext can ask it for form
            // errors.
            this.InitializeComponent();
        }
    }
}
