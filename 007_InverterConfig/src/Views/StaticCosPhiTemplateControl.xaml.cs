namespace InverterConfig.Views
{
    /// <summary>
    /// Interaction logic for StaticCosPhiTemplateControl.xaml
    /// </summary>
    public partial class StaticCosPhiTemplateControl
    {
        /// <summary>
        /// InitializeComponent loads the XAML and assigns the timeConstant field, which is null
        /// before it runs.
        /// </summary>
        public StaticCosPhiTemplateControl()
        {
            InitializeComponent();
        }
    }
}
