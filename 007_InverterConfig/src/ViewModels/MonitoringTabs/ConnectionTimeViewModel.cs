/*
 * Shows the reconnection timing settings as one always-present seconds value and, on firmware with
 * the 29_11 parameter generation, a second limited seconds value for reconnection after a grid
 * fault. ReadFill creates both adapters and adds them to ControlsList, and it skips everything
 * when there is no connection or inverter. Setting CultureLanguage to a new culture calls
 * UpdateLanguageSettings, which pushes each present adapter's value through its setter again so it
 * is redone under the new culture.
 */
using System;
using System.Globalization;
using System.Windows;
using Business;
using Business.Constants;
using Business.Enums;
using InverterConfig.Helpers;
using InverterConfig.Resources;
using Business.ParameterAdapters;
using Business.Managers;
using InverterConfig.Properties;

namespace InverterConfig.ViewModels.MonitoringTabs
{
    public class ConnectionTimeViewModel : SavingViewModel
    {
        #region Contructors
        
        public ConnectionTimeViewModel(Connection connection)
            : base(connection)
        { 
        
        } 

        #endregion Constructors

        #region Properties

        private bool isLatestFirmwareAvailable;

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is the same.
        /// </summary>
        public bool IsLatestFirmwareAvailable
        {
            get { return isLatestFirmwareAvailable; }
            set
            {
                isLatestFirmwareAvailable = value;
                RaisePropertyChanged("IsLatestFirmwareAvailable");
            }
        }

        public CultureInfo CultureLanguage
        {
            get { return cultureLanguage; }
            set
            {
                // A culture equal to the current one is ignored, so no notification or language
                // refresh happens. The first assignment, while the field is still null, always
                // goes through.
                if (cultureLanguage != null && cultureLanguage.Equals(value))
                    return;

                cultureLanguage = value;
                RaisePropertyChanged("CultureLanguage");

                UpdateLanguageSettings();
            }
        }

        private CultureInfo cultureLanguage;

        private SecondsParameterAdapter connectionTime;

        public SecondsParameterAdapter ConnectionTime
        {
            get { return connectionTime; }
            set
            {
                connectionTime = value;
                RaisePropertyChanged("ConnectionTime");
            }
        }

        private LimitedSecondsParameterAdapter connectionTimeAfterGridFault;

        public LimitedSecondsParameterAdapter ConnectionTimeAfterGridFault
        {
            get { return connectionTimeAfterGridFault; }
            set
            {
                connectionTimeAfterGridFault = value;
                RaisePropertyChanged("ConnectionTimeAfterGridFault");
            }
        } 

        #endregion Properties
        
        protected override void ReadFill()
        {
            if (Connection == null || Connection.Inverter == null)
            {
                return;
            }

            // The flag is read once per ReadFill. Afterwards UpdateLanguageSettings relies on it
            // to know whether ConnectionTimeAfterGridFault was created.
            IsLatestFirmwareAvailable = FirmwareManager.AreGeneration_29_11_ParametersAvailable;

            // Both adapters share the first argument 154 and differ only in the second, 2 here and
            // 3 for the grid-fault value.
            ConnectionTime = new SecondsParameterAdapter(154, 2);
            ControlsList.Add(ConnectionTime);

            if (IsLatestFirmwareAvailable)
            {
                ConnectionTimeAfterGridFault = new LimitedSecondsParameterAdapter(154, 3);
                ControlsList.Add(ConnectionTimeAfterGridFault);
            }
        }
        public override void UpdateLanguageSettings()
        {
            ef.Info("UpdateLanguageSettings ConnectionTimeViewModel entered");

            // Nothing to refresh if ReadFill returned early, because ConnectionTime is then null.
            if (ConnectionTime == null)
                return;

            // Writing a throwaway value and then the old one leaves ControlValue unchanged but
            // passes it through the setter twice. Anything the setter recomputes is therefore
            // redone under the current culture.
            double oldValue = ConnectionTime.ControlValue;
            ConnectionTime.ControlValue = Math.PI;
            ConnectionTime.ControlValue = oldValue;

            if (IsLatestFirmwareAvailable)
            {
                oldValue = ConnectionTimeAfterGridFault.ControlValue;
                ConnectionTimeAfterGridFault.ControlValue = Math.PI;
                ConnectionTimeAfterGridFault.ControlValue = oldValue;
            }

            ef.Info("UpdateLanguageSettings ConnectionTimeViewModel exited");
        }
    }
}
