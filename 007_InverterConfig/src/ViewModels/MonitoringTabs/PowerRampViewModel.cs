/*
 * Exposes the power ramp settings: one ramp adapter that is always present, and a second one that
 * exists only when FirmwareManager reports the newer parameter set. ReadFill reads that flag once,
 * creates the adapters and registers them in ControlsList. UpdateLanguageSettings runs when
 * CultureLanguage changes and sends each existing adapter's value through an interim value and
 * back. The same flag guards both methods, so it must not turn true after a ReadFill in which it
 * was false.
 */
using System;
using System.Globalization;
using Business;
using Business.Managers;
using Business.ParameterAdapters;
using InverterConfig.Resources;

namespace InverterConfig.ViewModels.MonitoringTabs
{
    public class PowerRampViewModel : SavingViewModel
    {
        private bool isLatestFirmwareAvailable;
        private CultureInfo cultureLanguage;
        private SecondsParameterAdapter powerRampAfterGridFault;
        private LimitedSecondsParameterAdapter powerRampAfterGridConnection;

        public PowerRampViewModel(Connection connection) : base(connection)
        {
        }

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
                if (cultureLanguage != null && cultureLanguage.Equals(value))
                    return;

                cultureLanguage = value;
                RaisePropertyChanged("CultureLanguage");

                UpdateLanguageSettings();
            }
        }

        public SecondsParameterAdapter PowerRampAfterGridFault
        {
            get { return powerRampAfterGridFault; }
            set
            {
                powerRampAfterGridFault = value;
                RaisePropertyChanged("PowerRampAfterGridFault");
            }
        }

        public LimitedSecondsParameterAdapter PowerRampAfterGridConnection
        {
            get { return powerRampAfterGridConnection; }
            set
            {
                powerRampAfterGridConnection = value;
                RaisePropertyChanged("PowerRampAfterGridConnection");
            }
        }

        protected override void ReadFill()
        {
            // The flag is copied once here. Later changes in FirmwareManager are not seen until
            // ReadFill runs again.
            IsLatestFirmwareAvailable = FirmwareManager.AreGeneration_29_11_ParametersAvailable;

            PowerRampAfterGridFault = new SecondsParameterAdapter(182, 0);
            ControlsList.Add(PowerRampAfterGridFault);

            // When the flag is false, PowerRampAfterGridConnection is not created and keeps
            // whatever it held before, which is null on a fresh instance.
            if (IsLatestFirmwareAvailable)
            {
                PowerRampAfterGridConnection = new LimitedSecondsParameterAdapter(182, 1);
                ControlsList.Add(PowerRampAfterGridConnection);
            }
        }

        public override void UpdateLanguageSettings()
        {
            ef.Info("UpdateLanguageSettings PowerRampViewModel entered");

            var powerRampFaultValue = PowerRampAfterGridFault.ControlValue;
            // Math.PI is a temporary value. The adapter ends with its original value but is
            // assigned twice.
            PowerRampAfterGridFault.ControlValue = Math.PI;
            PowerRampAfterGridFault.ControlValue = powerRampFaultValue;

            // Relies on the flag still matching what ReadFill saw. If it became true without a new
            // ReadFill, the adapter would be null here and reading it would throw.
            if (IsLatestFirmwareAvailable)
            {
                var powerRampConnectionValue = PowerRampAfterGridConnection.ControlValue;
                PowerRampAfterGridConnection.ControlValue = Math.PI;
                PowerRampAfterGridConnection.ControlValue = powerRampConnectionValue;
            }
            
            ef.Info("UpdateLanguageSettings PowerRampViewModel exited");
        }
    }
}
