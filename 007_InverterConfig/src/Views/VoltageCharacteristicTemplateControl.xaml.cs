namespace InverterConfig.Views
{
    /// <summary>
    /// Interaction logic for VoltageCharacteristicTemplateControl.xaml
    /// </summary>
    public partial class VoltageCharacteristicTemplateControl
    {
        /// <summary>
        /// InitializeComponent assigns timeConstant and rateOfChange; both fields are null before
        /// it runs.
        /// </summary>
        public VoltageCharacteristicTemplateControl()
        {
            InitializeComponent();
        }
    }
}
