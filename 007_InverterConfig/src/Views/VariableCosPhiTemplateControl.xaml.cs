namespace InverterConfig.Views
{
    /// <summary>
    /// Interaction logic for VariableCosPhiTemplateControl.xaml
    /// </summary>
    public partial class VariableCosPhiTemplateControl
    {
        /// <summary>
        /// InitializeComponent loads the XAML and assigns the timeConstant field, which is null
        /// before it runs.
        /// </summary>
        public VariableCosPhiTemplateControl()
        {
            InitializeComponent();
        }
    }
}
