/*
 * Builds the power reduction tab, whose set of adapters depends on the firmware, on the
 * connection's country code and on two visibility properties set from outside. ReadFill derives
 * the column layout from those visibilities and clears the country-based flags. It then adds the
 * start frequency and reduction factor adapters. Next it adds either the country-based group plus
 * the customer rated power reduction (newer firmware) or a single return frequency adapter (older
 * firmware). Finally it adds the voltage-based group when that group is visible.
 * UpdateLanguageSettings uses the same flags to choose which adapters to rewrite, so it needs a
 * completed ReadFill.
 */
using System;
using System.Globalization;
using System.Windows;
using Business;
using Business.Enums;
using Business.Managers;
using Business.ParameterAdapters;
using InverterConfig.Helpers;

namespace InverterConfig.ViewModels.MonitoringTabs
{
    public class PowerReductionViewModel : SavingViewModel
    {
        private CultureInfo cultureLanguage;
        /// <summary>
        /// Set only when the first increase factor is active. Otherwise it keeps its previous
        /// value, which is null on a fresh instance.
        /// </summary>
        private string increaseFactor1Label;
        private bool isLatestFirmwareAvailable;
        private FrequencyParameterAdapter startFrequencyReduction;
        private PercentParameterAdapter reductionFactorPercent;
        private FrequencyParameterAdapter returnFrequency;
        private SavingParameterAdapter lockInThreshold;
        private SavingParameterAdapter lockOutThreshold;
        private PowerGradientParameterAdapter rampDownGradient;
        private PowerGradientParameterAdapter rampUpGradient;

        /// <summary>
        /// Each optional adapter below is paired with a flag that ReadFill sets true only when it
        /// creates that adapter in the current fill. A true flag therefore means the adapter field
        /// holds a fresh adapter.
        /// </summary>
        private ReturnFrequencyParameterAdapter returnFrequencyLowerLimit;
        private bool isReturnFreqLowerLimitVisible;
        private ReturnFrequencyParameterAdapter returnFrequencyUpperLimit;
        private bool isReturnFreqUpperLimitVisible;

        private PowerReductionGradientParameterAdapter increaseFactor1;
        private bool isIncreaseFactor1Visible;
        private PercentParameterAdapter increaseFactor2;
        private bool isIncreaseFactor2Visible;
        private PercentParameterAdapter increaseFactor3;
        private bool isIncreaseFactor3Visible;

        private LimitedSecondsParameterAdapter waitingPeriod;
        private bool isWaitingPeriodVisible;

        /// <summary>
        /// Both visibilities are only read in this class. On a fresh instance they hold
        /// default(Visibility), which in WPF is Visibility.Visible, so the column rules and the
        /// voltage group treat them as visible until they are set.
        /// </summary>
        private Visibility powerReductionBasedOnVoltageVisibility;
        private Visibility powerReductionBasedOnOverFrequencyVisibility;

        private SavingParameterAdapter customerRatedPowerReduction;
        private bool isCustomerRatedPowerReductionVisible;
        /// <summary>
        /// 1 when the voltage-based group is visible, 2 otherwise.
        /// </summary>
        private int visibleColumnSpan;
        private string frequencyColumnWidth;
        private SavingParameterAdapter minimumFeedInPower;
        /// <summary>
        /// Read in ReadFill but never assigned in this class, so it must be set before ReadFill for
        /// the minimum feed-in adapter to be created.
        /// </summary>
        private bool isMinimumFeedInPowerAvailable;

        public PowerReductionViewModel(Connection connection) : base(connection)
        {
            // Starts at "Auto" so the width has a value before ReadFill recomputes it.
            FrequencyColumnWidth = "Auto";
        }

        public CultureInfo CultureLanguage
        {
            get { return cultureLanguage; }
            set
            {
                // Skips the notification and the refresh only when a culture is set and equals the
                // new value; the first assignment always proceeds.
                if (cultureLanguage != null && cultureLanguage.Equals(value))
                    return;

                cultureLanguage = value;
                RaisePropertyChanged("CultureLanguage");
 
                UpdateLanguageSettings();
            }
        }

        public string IncreaseFactor1Label
        {
            get { return increaseFactor1Label; }
            set
            {
                increaseFactor1Label = value;
                RaisePropertyChanged("IncreaseFactor1Label");
            }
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

        public FrequencyParameterAdapter StartFrequencyReduction
        {
            get { return startFrequencyReduction; }
            set
            {
                startFrequencyReduction = value;
                RaisePropertyChanged("StartFrequencyReduction");
            }
        }

        public PercentParameterAdapter ReductionFactorPercent
        {
            get { return reductionFactorPercent; }
            set
            {
                reductionFactorPercent = value;
                RaisePropertyChanged("ReductionFactorPercent");
            }
        }

        public FrequencyParameterAdapter ReturnFrequency
        {
            get { return returnFrequency; }
            set
            {
                returnFrequency = value;
                RaisePropertyChanged("ReturnFrequency");
            }
        }

        public SavingParameterAdapter LockInThreshold
        {
            get { return lockInThreshold; }
            set
            {
                lockInThreshold = value;
                RaisePropertyChanged("LockInThreshold");
            }
        }

        public SavingParameterAdapter LockOutThreshold
        {
            get { return lockOutThreshold; }
            set
            {
                lockOutThreshold = value;
                RaisePropertyChanged("LockOutThreshold");
            }
        }

        public PowerGradientParameterAdapter RampDownGradient
        {
            get { return rampDownGradient; }
            set
            {
                rampDownGradient = value;
                RaisePropertyChanged("RampDownGradient");
            }
        }

        public PowerGradientParameterAdapter RampUpGradient
        {
            get { return rampUpGradient; }
            set
            {
                rampUpGradient = value;
                RaisePropertyChanged("RampUpGradient");
            }
        }

        public ReturnFrequencyParameterAdapter ReturnFrequencyLowerLimit
        {
            get { return returnFrequencyLowerLimit; }
            set
            {
                returnFrequencyLowerLimit = value;
                RaisePropertyChanged("ReturnFrequencyLowerLimit");
            }
        }

        public bool IsReturnFreqLowerLimitVisible
        {
            get { return isReturnFreqLowerLimitVisible; }
            set
            {
                isReturnFreqLowerLimitVisible = value;
                RaisePropertyChanged("IsReturnFreqLowerLimitVisible");
            }
        }

        public ReturnFrequencyParameterAdapter ReturnFrequencyUpperLimit
        {
            get { return returnFrequencyUpperLimit; }
            set
            {
                returnFrequencyUpperLimit = value;
                RaisePropertyChanged("ReturnFrequencyUpperLimit");
            }
        }

        public bool IsReturnFreqUpperLimitVisible
        {
            get { return isReturnFreqUpperLimitVisible; }
            set
            {
                isReturnFreqUpperLimitVisible = value;
                RaisePropertyChanged("IsReturnFreqUpperLimitVisible");
            }
        }

        public PowerReductionGradientParameterAdapter IncreaseFactor1
        {
            get { return increaseFactor1; }
            set
            {
                increaseFactor1 = value;
                RaisePropertyChanged("IncreaseFactor1");
            }
        }

        public bool IsIncreaseFactor1Visible
        {
            get { return isIncreaseFactor1Visible; }
            set
            {
                isIncreaseFactor1Visible = value;
                RaisePropertyChanged("IsIncreaseFactor1Visible"); 
            }
        }

        public PercentParameterAdapter IncreaseFactor2
        {
            get { return increaseFactor2; }
            set
            {
                increaseFactor2 = value;
                RaisePropertyChanged("IncreaseFactor2");
            }
        }

        public bool IsIncreaseFactor2Visible
        {
            get { return isIncreaseFactor2Visible; }
            set
            {
                isIncreaseFactor2Visible = value;
                RaisePropertyChanged("IsIncreaseFactor2Visible");
            }
        }

        public PercentParameterAdapter IncreaseFactor3
        {
            get { return increaseFactor3; }
            set
            {
                increaseFactor3 = value;
                RaisePropertyChanged("IncreaseFactor3");
            }
        }

        public bool IsIncreaseFactor3Visible
        {
            get { return isIncreaseFactor3Visible; }
            set
            {
                isIncreaseFactor3Visible = value;
                RaisePropertyChanged("IsIncreaseFactor3Visible");
            }
        }

        public LimitedSecondsParameterAdapter WaitingPeriod
        {
            get { return waitingPeriod; }
            set
            {
                waitingPeriod = value;
                RaisePropertyChanged("WaitingPeriod");
            }
        }

        public bool IsWaitingPeriodVisible
        {
            get { return isWaitingPeriodVisible; }
            set
            {
                isWaitingPeriodVisible = value;
                RaisePropertyChanged("IsWaitingPeriodVisible");
            }
        }

        public Visibility PowerReductionBasedOnVoltageVisibility
        {
            get { return powerReductionBasedOnVoltageVisibility; }
            set
            {
                powerReductionBasedOnVoltageVisibility = value;
                RaisePropertyChanged("PowerReductionBasedOnVoltageVisibility");
            }
        }

        public Visibility PowerReductionBasedOnOverFrequencyVisibility
        {
            get { return powerReductionBasedOnOverFrequencyVisibility; }
            set
            {
                powerReductionBasedOnOverFrequencyVisibility = value;
                RaisePropertyChanged("PowerReductionBasedOnOverFrequencyVisibility"); 
            }
        }

        public SavingParameterAdapter CustomerRatedPowerReduction
        {
            get { return customerRatedPowerReduction; }
            set
            {
                customerRatedPowerReduction = value;
                RaisePropertyChanged("CustomerRatedPowerReduction");
            }
        }

        public bool IsCustomerRatedPowerReductionVisible
        {
            get { return isCustomerRatedPowerReductionVisible; }
            set
            {
                isCustomerRatedPowerReductionVisible = value;
                RaisePropertyChanged("IsCustomerRatedPowerReductionVisible");
            }
        }

        public int VisibleColumnSpan
        {
            get { return visibleColumnSpan; }
            set
            {
                visibleColumnSpan = value;
                RaisePropertyChanged("VisibleColumnSpan");
            }
        }

        public string FrequencyColumnWidth
        {
            get { return frequencyColumnWidth; }
            set
            {
                frequencyColumnWidth = value;
                RaisePropertyChanged("FrequencyColumnWidth");
            }
        }

        public SavingParameterAdapter MinimumFeedInPower
        {
            get { return minimumFeedInPower; }
            set
            {
                minimumFeedInPower = value;
                RaisePropertyChanged("MinimumFeedInPower");
            }
        }

        public bool IsMinimumFeedInPowerAvailable
        {
            get { return isMinimumFeedInPowerAvailable; }
            set
            {
                isMinimumFeedInPowerAvailable = value;
                RaisePropertyChanged("IsMinimumFeedInPowerAvailable");
            }
        }

        protected override void ReadFill()
        {
            // The column becomes "*" only when both groups are visible; if either one is Hidden or
            // Collapsed, it falls back to "Auto". Example: voltage Visible and over-frequency
            // Collapsed gives "Auto" and a span of 1.
            FrequencyColumnWidth = PowerReductionBasedOnVoltageVisibility != Visibility.Visible || PowerReductionBasedOnOverFrequencyVisibility != Visibility.Visible 
                                    ? "Auto" 
                                    : "*";
            // Example: voltage Collapsed gives a span of 2, whatever the over-frequency visibility
            // is.
            VisibleColumnSpan = PowerReductionBasedOnVoltageVisibility == Visibility.Visible ? 1 : 2;
            // Clears the flags before the country-based code sets some of them, so a repeated
            // ReadFill does not keep flags from an earlier country or firmware.
            // IsMinimumFeedInPowerAvailable is not among the flags cleared.
            InitializeParametersVisibilities();
            // Copied once here. The branch below and UpdateLanguageSettings both depend on this
            // copy.
            IsLatestFirmwareAvailable = FirmwareManager.ArePowerReductionParametersAvailable;

            // Created on every fill regardless of firmware or country. This is why
            // UpdateLanguageSettings refreshes these two without a check.
            StartFrequencyReduction = new FrequencyParameterAdapter(177);
            ControlsList.Add(StartFrequencyReduction);

            ReductionFactorPercent = new PercentParameterAdapter(179, 0);
            ControlsList.Add(ReductionFactorPercent);

            // Newer firmware uses the country-based adapters, two of which use 178 together with a
            // second number for the lower and upper return frequency limits. Older firmware
            // instead gets one ReturnFrequency adapter built with 178 alone.
            if (IsLatestFirmwareAvailable)
            {
                SetParametersVisibilitiesBasedOnCountryGuideline();
                InitCustomerRatedPowerReduction();
            }
            else
            {
                ReturnFrequency = new FrequencyParameterAdapter(178);
                ControlsList.Add(ReturnFrequency);
            }

            // Independent of the firmware flag. The four voltage-based adapters depend only on
            // this visibility, and the minimum feed-in adapter also needs
            // IsMinimumFeedInPowerAvailable.
            if (PowerReductionBasedOnVoltageVisibility == Visibility.Visible)
            {
                // LockInThreshold and LockOutThreshold are declared as SavingParameterAdapter but
                // hold phase-to-phase voltage adapters. The two thresholds share 192 and differ in
                // the second number, as the two gradients do with 193.
                LockInThreshold = new PhaseToPhaseEffectiveFromNeutralVoltageParameterAdapter(192, 0);
                ControlsList.Add(LockInThreshold);

                LockOutThreshold = new PhaseToPhaseEffectiveFromNeutralVoltageParameterAdapter(192, 1);
                ControlsList.Add(LockOutThreshold);

                RampDownGradient = new PowerGradientParameterAdapter(193, 0);
                ControlsList.Add(RampDownGradient);

                RampUpGradient = new PowerGradientParameterAdapter(193, 1);
                ControlsList.Add(RampUpGradient);

                if (IsMinimumFeedInPowerAvailable)
                {
                    MinimumFeedInPower = new MinimumFeedInPowerParameterAdapter(
                        196, 0);
                    ControlsList.Add(MinimumFeedInPower);
                }
            }
        }
        
        /// <summary>
        /// Called only from the newer-firmware branch of ReadFill. Its flag is reset to false at
        /// the start of every fill, so on older firmware it stays false.
        /// </summary>
        private void InitCustomerRatedPowerReduction()
        {
            // Stored through the base SavingParameterAdapter type, although the adapter created
            // here is a UshortParameterAdapter.
            CustomerRatedPowerReduction = new UshortParameterAdapter(1163, 0);
            ControlsList.Add(CustomerRatedPowerReduction);
            IsCustomerRatedPowerReductionVisible = true;
        }

        /// <summary>
        /// Rewrites the current values of the adapters ReadFill created, choosing them by the same
        /// firmware copy and visibility flags. An adapter whose flag is false is never touched and
        /// may be null. The voltage-based adapters and the customer rated power reduction are not
        /// included.
        /// </summary>
        public override void UpdateLanguageSettings()
        {
            ef.Info("UpdateLanguageSettings PowerReductionViewModel entered");
            
            var startFreqReductionValue = StartFrequencyReduction.ControlValue;
            var reductionFactorValue = ReductionFactorPercent.ControlValue;

            // Math.PI is only an interim value. Each adapter receives it and then its saved value
            // back, so it ends where it started but has been assigned twice.
            StartFrequencyReduction.ControlValue = Math.PI;
            ReductionFactorPercent.ControlValue = Math.PI;

            StartFrequencyReduction.ControlValue = startFreqReductionValue ;
            ReductionFactorPercent.ControlValue = reductionFactorValue; 


            // Must match the branch ReadFill took. True means ReturnFrequency was not created in
            // that fill; false means the country-based adapters were not.
            if (IsLatestFirmwareAvailable)
            {
                if (IsIncreaseFactor1Visible)
                {
                    var increaseFactor1Value = IncreaseFactor1.ControlValue;
                    IncreaseFactor1.ControlValue = Math.PI;
                    IncreaseFactor1.ControlValue = increaseFactor1Value;
                }

                if (IsIncreaseFactor2Visible)
                {
                    var increaseFactor2Value = IncreaseFactor2.ControlValue;
                    IncreaseFactor2.ControlValue = Math.PI;
                    IncreaseFactor2.ControlValue = increaseFactor2Value;
                }

                if (IsIncreaseFactor3Visible)
                {
                    var increaseFactor3Value =  IncreaseFactor3.ControlValue;
                    IncreaseFactor3.ControlValue = Math.PI;
                    IncreaseFactor3.ControlValue = increaseFactor3Value;
                }

                if (IsWaitingPeriodVisible)
                {
                    var waitingPeriodValue = WaitingPeriod.ControlValue;
                    WaitingPeriod.ControlValue = Math.PI;
                    WaitingPeriod.ControlValue = waitingPeriodValue;
                }
 
                // Only the upper-limit flag is tested. This covers both limits because both flags
                // are cleared together, and both flags and both adapters are set together.
                if (IsReturnFreqUpperLimitVisible)
                {
                    var lowerLimitValue = ReturnFrequencyLowerLimit.ControlValue;
                    var upperLimitValue = ReturnFrequencyUpperLimit.ControlValue;
                    ReturnFrequencyLowerLimit.ControlValue = Math.PI;
                    ReturnFrequencyUpperLimit.ControlValue = Math.PI;
                    ReturnFrequencyLowerLimit.ControlValue = lowerLimitValue;
                    ReturnFrequencyUpperLimit.ControlValue = upperLimitValue;
                }
            }
            else
            {
                // ReturnFrequency exists only after a fill that took the older-firmware branch.
                var returnFreqValue = ReturnFrequency.ControlValue;

                ReturnFrequency.ControlValue = Math.PI;
                ReturnFrequency.ControlValue = returnFreqValue;
            }

            ef.Info("UpdateLanguageSettings PowerReductionViewModel exited");
        }

        /// <summary>
        /// Looks up the active settings for the connection's country code. For each setting
        /// present, it creates the matching adapter, sets its flag and adds it to ControlsList.
        /// Each setting is checked on its own, so the second and third increase factors can appear
        /// without the first.
        /// </summary>
        private void SetParametersVisibilitiesBasedOnCountryGuideline()
        {
            // The matrix is indexed with the int value of the country code.
            var currentCountry = (int)Connection.CountryCode;
            var activeSettings = CountryGuidelineMatrix.ActiveSettings[currentCountry];

            if (activeSettings.Contains(CountrySettings.PowerOfferingOverExcitingFactor1))
            {
                IsIncreaseFactor1Visible = true;
                IncreaseFactor1 = new PowerReductionGradientParameterAdapter(
                    185, 0);
                ControlsList.Add(IncreaseFactor1);
                // The numbered label is chosen when another increase factor is also active.
                // Example: settings with factors 1 and 3 give the IncreaseFactor1 text, while
                // factor 1 alone gives the plain IncreaseFactor text.
                if (activeSettings.Contains(CountrySettings.PowerOfferingOverExcitingFactor2) ||
                    activeSettings.Contains(CountrySettings.PowerOfferingOverExcitingFactor3))
                {
                    IncreaseFactor1Label = Resources.CountryBasedSettingsWindow.IncreaseFactor1;
                }
                else
                {
                    IncreaseFactor1Label = Resources.CountryBasedSettingsWindow.IncreaseFactor;
                }
            }

            if (activeSettings.Contains(CountrySettings.PowerOfferingOverExcitingFactor2))
            {
                IsIncreaseFactor2Visible = true;
                IncreaseFactor2 = new PercentParameterAdapter(
                    185, 1);
                ControlsList.Add(IncreaseFactor2);
            }

            if (activeSettings.Contains(CountrySettings.PowerOfferingOverExcitingFactor3))
            {
                IsIncreaseFactor3Visible = true;
                IncreaseFactor3 = new PercentParameterAdapter(
                    185, 2);
                ControlsList.Add(IncreaseFactor3);
            }

            // Both limit flags and both adapters are set together. The lower limit uses 178 with 1
            // and is added to ControlsList first; the upper limit uses 178 with 0.
            if (activeSettings.Contains(CountrySettings.ReturnFrequenciesLimitation))
            {
                IsReturnFreqLowerLimitVisible = true;
                IsReturnFreqUpperLimitVisible = true;
                ReturnFrequencyLowerLimit = new ReturnFrequencyParameterAdapter(178, 1);
                ControlsList.Add(ReturnFrequencyLowerLimit);
                ReturnFrequencyUpperLimit = new ReturnFrequencyParameterAdapter(178, 0);
                ControlsList.Add(ReturnFrequencyUpperLimit);
            }

            if (activeSettings.Contains(CountrySettings.WaitingPeriodPOOF))
            {
                IsWaitingPeriodVisible = true;
                WaitingPeriod = new LimitedSecondsParameterAdapter(186);
                ControlsList.Add(WaitingPeriod);
            }
        }

        /// <summary>
        /// Runs at the start of each ReadFill, so only the flags set during that fill are true
        /// afterwards.
        /// </summary>
        private void InitializeParametersVisibilities()
        {
            IsIncreaseFactor1Visible = false;
            IsIncreaseFactor2Visible = false;
            IsIncreaseFactor3Visible = false;
            IsReturnFreqLowerLimitVisible = false;
            IsReturnFreqUpperLimitVisible = false;
            IsWaitingPeriodVisible = false;
            IsCustomerRatedPowerReductionVisible = false;
        }

    }
}
