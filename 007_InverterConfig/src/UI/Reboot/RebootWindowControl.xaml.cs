using System.Windows;
using System.Windows.Controls;
using InverterConfig.Helpers;

namespace InverterConfig.UI.Reboot
{
    /// <summary>
    /// Interaction logic for RebootWindowControl.xaml
    /// </summary>
    public partial class RebootWindowControl : ViewControlBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public RebootWindowControl()
        {
            // Loads the XAML markup. Named elements are null before this call.
            InitializeComponent();
        }
    }
}
