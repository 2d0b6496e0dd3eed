namespace InverterConfig.Views
{
    /// <summary>
    /// Interaction logic for NoReactivePowerTemplateControl.xaml
    /// </summary>
    public partial class NoReactivePowerTemplateControl
    {
        /// <summary>
        /// This mode has nothing to edit; the XAML holds only an empty Grid.
        /// </summary>
        public NoReactivePowerTemplateControl()
        {
            InitializeComponent();
        }
    }
}
