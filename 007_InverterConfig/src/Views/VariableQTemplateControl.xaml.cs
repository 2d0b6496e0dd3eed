namespace InverterConfig.Views
{
    /// <summary>
    /// Interaction logic for VariableQTemplateControl.xaml
    /// </summary>
    public partial class VariableQTemplateControl
    {
        /// <summary>
        /// InitializeComponent loads the XAML and assigns the timeConstant field, which is null
        /// before it runs.
        /// </summary>
        public VariableQTemplateControl()
        {
            InitializeComponent();
        }
    }
}
