using System.Windows.Controls;

namespace InverterConfig.UI.RS485
{
    /// <summary>
    /// Interaction logic for RS485SettingsWindowControl.xaml
    /// </summary>
    public partial class RS485SettingsWindowControl : ViewControlBase
    {
        #region Constructors

        /// <summary>
        /// Constructor of RS485SettingsWindowControl
        /// </summary>
        public RS485SettingsWindowControl()
        {
            // Loads the XAML markup. Named elements are null before this call.
            InitializeComponent();
        }
        #endregion
    }
}
