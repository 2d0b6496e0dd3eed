namespace InverterConfig.UI.SystemOfUnits
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for SystemOfUnitsWindowView.xaml
    /// </summary>
    public partial class SystemOfUnitsWindowView : ViewControlBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SystemOfUnitsWindowView"/> class.
        /// </summary>
        public SystemOfUnitsWindowView()
        {
            // Loads the XAML markup for this view.
            InitializeComponent();
        }
    }
}
