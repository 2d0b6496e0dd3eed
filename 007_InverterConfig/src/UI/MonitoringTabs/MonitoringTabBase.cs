/*
 * Gives the same TabName and TabKey contract as the grid tab base, but builds on SavingViewModel
 * for tabs with separate parameter fields rather than level grids. The subclasses shown fill
 * ControlsList in ReadFill and set TabName in UpdateLanguageSettings.
 */
using Business;
using Business.DeviceCapabilities;
using Business.ParameterAdapters;
using Business.Passwords;
using GalaSoft.MvvmLight.Command;
using InverterConfig.Resources;

namespace InverterConfig.UI.MonitoringTabs
{
    public abstract class MonitoringTabBase : SavingViewModel, IMonitoringTab
    {
        private string tabName;

        public MonitoringTabBase(Connection connection, PasswordService passwordService)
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
