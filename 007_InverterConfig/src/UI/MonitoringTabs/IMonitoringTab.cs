/*
 * Contract for a monitoring tab: an editable name and a GridOptions key.
 */
using Business.DeviceCapabilities;

namespace InverterConfig.UI.MonitoringTabs
{
    public interface IMonitoringTab
    {
        string TabName { get; set; }
        GridOptions TabKey { get; }
    }
}
