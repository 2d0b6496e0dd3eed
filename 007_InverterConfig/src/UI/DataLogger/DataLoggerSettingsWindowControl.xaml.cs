namespace InverterConfig.UI.DataLogger
{
	/// <summary>
	/// Interaction logic for DataLoggerSettingsWindowControl.xaml
	/// </summary>
	public partial class DataLoggerSettingsWindowControl : ViewControlBase
	{
		/// <summary>
		/// Hosts the data-logger settings view.
		/// </summary>
		public DataLoggerSettingsWindowControl()
		{
			InitializeComponent();
		}
	}
}
