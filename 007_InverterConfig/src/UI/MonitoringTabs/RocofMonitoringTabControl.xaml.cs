namespace InverterConfig.UI.MonitoringTabs
{
    /// <summary>
    /// View of the ROCOF monitoring tab: the level grid of a RocofMonitoringViewModel.
    /// </summary>
    public partial class RocofMonitoringTabControl : ViewControlBase
    {
        /// <summary>
        /// Creates the view.
        /// </summary>
        public RocofMonitoringTabControl()
        {
            InitializeComponent();
        }
    }
}
