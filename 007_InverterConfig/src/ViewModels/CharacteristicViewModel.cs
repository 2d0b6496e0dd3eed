/*
 * Holds the settings for one voltage-based characteristic curve and adds an optional
 * rate-of-change parameter to them. The curve's own view model is handed in through
 * SetCurveViewModel and must be set before ReadFill runs or CultureLanguage is assigned, since
 * both dereference it. ReadFill reads the curve parameters first and appends the curve's controls
 * to the shared ControlsList. Only when the firmware reports the newer parameter generation does
 * it then create a rate-of-change adapter, chosen by the operating mode, and append it last.
 * Changing CultureLanguage passes the culture on to the curve view model and rewrites the
 * displayed rate-of-change value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Business;
using Business.Enums;
using Business.Managers;

using InverterConfig.Helpers;
using Business.Entities;
using Business.ParameterAdapters;

using log4net;

namespace InverterConfig.ViewModels
{
    /// <summary>
    /// Used for characteristi-type curves based on voltage. Used for characteristics P(U).
    /// Qu, Q(U), etc.
    /// </summary>
    public class CharacteristicViewModel : SavingViewModel
    {
        #region fields
        private bool rateOfChangeIsEnabled;
        private DegreesSecondsParameterAdapter rateOfChange;
        private System.Globalization.CultureInfo cultureLanguage;
        #endregion

        #region properties
        /// <summary>
        /// Set from the firmware check in ReadFill; while it is false RateOfChange is never
        /// created, so RateOfChange must not be read.
        /// </summary>
        public bool RateOfChangeIsEnabled
        {
            get { return rateOfChangeIsEnabled; }
            set
            {
                rateOfChangeIsEnabled = value;
                RaisePropertyChanged("RateOfChangeIsEnabled");
            }
        }

        public DegreesSecondsParameterAdapter RateOfChange
        {
            get { return rateOfChange; }
            set
            {
                rateOfChange = value;
                RaisePropertyChanged("RateOfChange");
            }
        }

        public OperatingMode SelectedMode { get; private set; }
        public CharacteristicCurveViewModel CurveViewModel { get; private set; }
        public virtual CultureInfo CultureLanguage {
            get { return cultureLanguage; }
            set
            {
                // Assigning the same culture again is ignored, so the curve update and the value
                // refresh run only on a real change; the first assignment always goes through
                // because the field starts null.
                if (cultureLanguage != null && cultureLanguage.Equals(value)) return;
                cultureLanguage = value;
                CurveViewModel.CultureLanguage = value;
                RaisePropertyChanged("CultureLanguage");
                RefreshValues();
            } }
        #endregion

        #region constructors
        public CharacteristicViewModel(Connection connection, OperatingMode operatingMode)
            : base(connection)
        {
            SelectedMode = operatingMode;            
        }
        #endregion

        #region methods
        public void SetCurveViewModel(CharacteristicCurveViewModel viewModel)
        {
            CurveViewModel = viewModel;
        }

        protected override void ReadFill()
        {
            RateOfChangeIsEnabled = FirmwareManager.AreGeneration_29_11_ParametersAvailable;

            CurveViewModel.ReadParameters();
            ControlsList.AddRange(CurveViewModel.ControlsList);

            if (RateOfChangeIsEnabled)
            {
                // Modes 1171 and 5900 each pick their own adapter index, while mode 704 and every
                // other mode share the same one.
                switch (SelectedMode)
                {
                    case OperatingMode.Op704_FixedReactivePower:
                        RateOfChange = new DegreesSecondsParameterAdapter(399, 3);
                        break;
                    case OperatingMode.Op1171_GradientOfAvailableActivePowerIncrease:
                        RateOfChange = new DegreesSecondsParameterAdapter(399, 8);
                        break;
                    case OperatingMode.Op5900_GradientOfAvailableActivePowerIncrease:
                        RateOfChange = new DegreesSecondsParameterAdapter(399, 4);
                        break;
                    default:
                        RateOfChange = new DegreesSecondsParameterAdapter(399, 3);
                        break;
                }

                // Added after the curve controls, so the rate-of-change control comes last in
                // ControlsList.
                ControlsList.Add(RateOfChange);
            }
        }

        private void RefreshValues() {
            
            ef.Info("RefreshValues CharacteristicViewModel entered");

            // Refresh RateOfChange in Qd graph.
            if (RateOfChangeIsEnabled) {
                // Pick up value and pass to graph display.
                var newValue = RateOfChange.ControlValue;
                // A different value is assigned first so that writing the saved value back is a
                // change rather than a repeat of the current value.
                RateOfChange.ControlValue = Math.PI;
                RateOfChange.ControlValue = newValue;
            }
            
            ef.Info("RefreshValues CharacteristicCurveViewModel exited");
        }
        #endregion
    }
}
