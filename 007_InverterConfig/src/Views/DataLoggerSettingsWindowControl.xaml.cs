namespace InverterConfig.Views
{
    /// <summary>
    /// Interaction logic for DataLoggerSettingsWindowControl.xaml
    /// </summary>
    public partial class DataLoggerSettingsWindowControl
    {
        public DataLoggerSettingsWindowControl()
        {
            // InitializeComponent assigns loggerIntervalCbo; the field is null before it runs.
            InitializeComponent();
        }
    }
}
