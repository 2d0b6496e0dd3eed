/*
 * Base for grid-style monitoring tabs: it adds a bindable TabName and an abstract TabKey on top of
 * MonitoringGridViewModel to satisfy IMonitoringTab. The subclasses shown return their own
 * GridOptions value and set TabName in RefreshTexts.
 */
using Business;
using InverterConfig.Resources;
using InverterConfig.UI.GridMonitoring;
using Business.DeviceCapabilities;
using Business.Passwords;
using GalaSoft.MvvmLight.Messaging;

namespace InverterConfig.UI.MonitoringTabs
{
    public abstract class GridMonitoringTabBase : MonitoringGridViewModel, IMonitoringTab
    {
        private string tabName;

        public GridMonitoringTabBase(Connection connection, PasswordService passwordService)
            : base(connection, passwordService)
        {
        }

        public string TabName
        {
            get { return tabName; }
            set
            {
                tabName = value;
                RaisePropertyChanged("TabName");
            }
        }

        public abstract GridOptions TabKey { get; }        
    }
}
