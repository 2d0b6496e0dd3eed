namespace InverterConfig.Views
{
    /// <summary>
    /// Interaction logic for PowerCharacteristicTemplateControl.xaml
    /// </summary>
    public partial class PowerCharacteristicTemplateControl
    {
        /// <summary>
        /// InitializeComponent loads the XAML and assigns the timeConstant field, which is null
        /// before it runs.
        /// </summary>
        public PowerCharacteristicTemplateControl()
        {
            InitializeComponent();
        }
    }
}
