namespace InverterConfig.UI.UpdateSettings
{
    /// <summary>
    /// Window of the program update settings; its view model is an UpdateSettingsWindowViewModel.
    /// </summary>
    public partial class UpdateSettingsWindow : WindowBase
    {
        /// <summary>
        /// Creates the window; WindowFactory sets its view model.
        /// </summary>
        public UpdateSettingsWindow()
        {
            InitializeComponent();
        }
    }
}
