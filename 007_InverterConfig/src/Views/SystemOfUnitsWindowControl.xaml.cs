namespace InverterConfig.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using ALTEVEL.Constants.Terminology.Offline;
    using Resources;
    using Cureos.Measures.Vdf;
    using Business.Online;
    using Business;

    /// <summary>
    /// Interaction logic for SystemOfUnitsWindowControl.xaml.
    /// </summary>
    public partial class SystemOfUnitsWindowControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SystemOfUnitsWindowControl" /> class.
        /// </summary>
        public SystemOfUnitsWindowControl()
        {
            // Loads the XAML layout only; choosing the system of units is left to the view model
            // bound as DataContext.
            this.InitializeComponent();
        }
    }
}
