/*
 * Holds the fault-ride-through settings: an always-present K-factor adapter, a zero-power-mode
 * switch when the firmware manager reports it available, and a percentage voltage threshold on
 * 29_11-generation firmware. ReadFill sets the availability flags and creates only the adapters
 * they allow. ReadFinalize then turns the stored switch value into two mutually exclusive check
 * states. A new CultureLanguage re-pushes the numeric adapters' values so they are redone under
 * that culture.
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

namespace InverterConfig.ViewModels.MonitoringTabs
{
    public class FaultRideThroughViewModel : SavingViewModel
    {
        #region Contructors

        public FaultRideThroughViewModel(Connection connection)
            : base(connection)
        {
        }

        #endregion Constructors

        #region Properties

        private bool isVoltageTresholdAvailable;
        public bool IsVoltageTresholdAvailable
        {
            get { return isVoltageTresholdAvailable; }
            set
            {
                isVoltageTresholdAvailable = value;
                RaisePropertyChanged("IsVoltageTresholdAvailable");
            }
        }

        public CultureInfo CultureLanguage
        {
            get { return cultureLanguage; }
            set
            {
                // Setting the same culture again is ignored. The first non-null assignment always
                // triggers UpdateLanguageSettings.
                if (cultureLanguage != null && cultureLanguage.Equals(value))
                    return;

                cultureLanguage = value;
                RaisePropertyChanged("CultureLanguage");

                UpdateLanguageSettings();
            }
        }

        private CultureInfo cultureLanguage;

        private FaultRideThroughParameterAdapter kFactor;

        public FaultRideThroughParameterAdapter KFactor
        {
            get { return kFactor; }
            set
            {
                kFactor = value;
                RaisePropertyChanged("KFactor");
            }
        }

        private SavingParameterAdapter zeroPowerModeEnabled;

        public SavingParameterAdapter ZeroPowerModeEnabled
        {
            get { return zeroPowerModeEnabled; }
            set
            {
                zeroPowerModeEnabled = value;
                RaisePropertyChanged("ZeroPowerModeEnabled");
            }
        }

        private PercentParameterAdapter voltageThreshold;

        public PercentParameterAdapter VoltageThreshold
        {
            get { return voltageThreshold; }
            set
            {
                voltageThreshold = value;
                RaisePropertyChanged("VoltageThreshold");
            }
        }

        private bool kFactorChecked;

        public bool KFactorChecked
        {
            get { return kFactorChecked; }
            set
            {
                kFactorChecked = value;
                RaisePropertyChanged("KFactorChecked");
            }
        }
          
        private bool zeroPowerModeChecked;
        
        public bool ZeroPowerModeChecked
        {
            get { return zeroPowerModeChecked; }
            // Mirrors the checkbox into the adapter as 1 or 0 before notifying.
            // ZeroPowerModeEnabled must therefore already exist, which ReadFill only ensures when
            // zero power mode is available.
            set
            {
                zeroPowerModeChecked = value;
                ZeroPowerModeEnabled.ControlValue = value ? 1 : 0;
                RaisePropertyChanged("ZeroPowerModeChecked");
            }
        }

        private bool isZeroPowerModeAvailable;

        public bool IsZeroPowerModeAvailable
        {
            get { return isZeroPowerModeAvailable; }
            set
            {
                isZeroPowerModeAvailable = value;
                RaisePropertyChanged("IsZeroPowerModeAvailable");
            }
        }

        #endregion Properties

        #region Methods
        
        protected override void ReadFill()
        {
            IsVoltageTresholdAvailable = FirmwareManager.AreGeneration_29_11_ParametersAvailable;
            IsZeroPowerModeAvailable = FirmwareManager.IsZeroPowerModeAvailable;

            // The K-factor adapter is created unconditionally, so UpdateLanguageSettings can use
            // it whenever ReadFill has run.
            KFactor = new FaultRideThroughParameterAdapter(181, 0);
            ControlsList.Add(KFactor);

            if (IsZeroPowerModeAvailable)
            {
                // Stored behind the SavingParameterAdapter type, and read back only as a 0/1 value
                // in ReadFinalize.
                ZeroPowerModeEnabled = new PlainUshortParameterAdapter(187, 0);
                ControlsList.Add(ZeroPowerModeEnabled);
            }

            if (IsVoltageTresholdAvailable)
            {
                VoltageThreshold = new PercentParameterAdapter(157, 0);
                ControlsList.Add(VoltageThreshold);
            }
        }
    

        protected override void ReadFinalize()
        {
            base.ReadFinalize();

            if (IsZeroPowerModeAvailable)
            {
                // Only an exact 1 counts as on. A stored 2 gives false, and the setter then writes
                // 0 back to the adapter.
                ZeroPowerModeChecked = ZeroPowerModeEnabled.ControlValue == 1;
            }

            // K-factor mode is checked exactly when zero power mode is not. Without zero power
            // support ZeroPowerModeChecked keeps its previous value, false unless set before, so
            // K-factor ends up checked. The KFactorChecked setter does not update
            // ZeroPowerModeChecked, so this is the only place the two are paired.
            KFactorChecked = !ZeroPowerModeChecked;
        }

        #endregion Methods

        public override void UpdateLanguageSettings()
        {
            ef.Info("UpdateLanguageSettings FaultRideThroughViewModel entered");

            // Only the numeric adapters are re-pushed. The zero-power switch holds just 0 or 1 and
            // is left alone.
            double oldValue = KFactor.ControlValue;
            KFactor.ControlValue = Math.PI;
            KFactor.ControlValue = oldValue;

            if (IsVoltageTresholdAvailable)
            {
                oldValue = VoltageThreshold.ControlValue;
                VoltageThreshold.ControlValue = Math.PI;
                VoltageThreshold.ControlValue = oldValue;
            }

            ef.Info("UpdateLanguageSettings FaultRideThroughViewModel exited");
        }
    }
}
