using System;
using System.Collections.ObjectModel;
using System.Linq;
using Business.DeviceCapabilities;
using InverterConfig.UI.MonitoringTabs;

namespace InverterConfig.UI.MainWindow
{
    /// <summary>
    /// Finds monitoring tabs in the main window's tab collection, by view model type or by grid option.
    /// </summary>
    public class TabAccessor
    {
        private readonly ObservableCollection<IMonitoringTab> tabs;

        /// <summary>
        /// Reads the given collection at each lookup, so it stays valid while tabs are added and removed.
        /// </summary>
        /// <param name="tabs">The monitoring tabs.</param>
        public TabAccessor(ObservableCollection<IMonitoringTab> tabs)
        {
            this.tabs = tabs;
        }

        /// <summary>
        /// Gets the first tab whose view model is of the given type, or null.
        /// </summary>
        public IMonitoringTab this[Type tabType]
        {
            get { return tabs.FirstOrDefault(t => t.GetType() == tabType); }
        }

        /// <summary>
        /// Gets the first tab with the given key, or null.
        /// </summary>
        public IMonitoringTab this[GridOptions tabKey]
        {
            get { return tabs.FirstOrDefault(t => t.TabKey == tabKey); }
        }
    }
}
