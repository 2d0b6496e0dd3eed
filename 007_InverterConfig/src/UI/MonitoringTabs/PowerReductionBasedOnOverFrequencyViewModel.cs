/*
 * Holds the over-frequency power reduction settings as bindable adapters and shows only those that
 * the construction-time FrequencyType needs. ReadFill creates all eight adapters, adds them to
 * ControlsList, then hides every one and re-shows the subset for the mode. UpdateLanguageSettings
 * pushes each adapter's value through a change and resets the first increase-factor label, whose
 * text differs between the equal-frequency and stepwise-linear modes. Several adapters share one
 * parameter and differ only by index: three increase factors on OverFrequencyRampBack and two
 * return limits on OverFrequencyStopEvent.
 */
using Business;
using Business.Passwords;
using Business.PowerReduction;
using InverterConfig.Resources;
using System;
using Business.ParameterAdapters;

namespace InverterConfig.UI.MonitoringTabs
{
    public class PowerReductionBasedOnOverFrequencyViewModel : SavingViewModel
    {
        /// <summary>
        /// Fixed for the object's lifetime; it decides both the visible subset and the
        /// IncreaseFactor1 label.
        /// </summary>
        private readonly FrequencyType frequencyType;

		/// <summary>
		/// Caption bound next to IncreaseFactor1; it changes with the frequency mode.
		/// </summary>
		private string increaseFactor1Label;
		 private SavingParameterAdapter startFrequencyReduction;
        private SavingParameterAdapter reductionFactorPercent;
        private SavingParameterAdapter returnFrequencyLowerLimit;
        private SavingParameterAdapter returnFrequencyUpperLimit;
        private SavingParameterAdapter increaseFactor1;
        private SavingParameterAdapter increaseFactor2;
        private SavingParameterAdapter increaseFactor3;
        private SavingParameterAdapter waitingPeriod;

        public PowerReductionBasedOnOverFrequencyViewModel(Connection connection, PasswordService passwordService, FrequencyType frequencyType)
            : base(connection, passwordService)
        {
            this.frequencyType = frequencyType;
        }

        public string IncreaseFactor1Label
        {
			get
			{
				return increaseFactor1Label;
			}
			set
			{
				increaseFactor1Label = value;
				RaisePropertyChanged("IncreaseFactor1Label");
			}
        }

        public SavingParameterAdapter StartFrequencyReduction
        {
            get
            {
                return startFrequencyReduction;
            }
            set
            {                
                startFrequencyReduction = value;
                RaisePropertyChanged("StartFrequencyReduction");
            }
        }

        public SavingParameterAdapter ReductionFactorPercent
        {
            get
            {
                return reductionFactorPercent;
            }
            set
            {                
                reductionFactorPercent = value;
                RaisePropertyChanged("ReductionFactorPercent");
            }
        }

        public SavingParameterAdapter ReturnFrequencyLowerLimit
        {
            get
            {
                return returnFrequencyLowerLimit;
            }
            set
            {
                returnFrequencyLowerLimit = value;
                RaisePropertyChanged("ReturnFrequencyLowerLimit");
            }
        }

        public SavingParameterAdapter ReturnFrequencyUpperLimit
        {
            get
            {
                return returnFrequencyUpperLimit;
            }
            set
            {                
                returnFrequencyUpperLimit = value;
                RaisePropertyChanged("ReturnFrequencyUpperLimit");
            }
        }

        public SavingParameterAdapter IncreaseFactor1
        {
            get
            {
                return increaseFactor1;
            }
            set
            {                
                increaseFactor1 = value;
                RaisePropertyChanged("IncreaseFactor1");
            }
        }


        public SavingParameterAdapter IncreaseFactor2
        {
            get
            {
                return increaseFactor2;
            }
            set
            {                
                increaseFactor2 = value;
                RaisePropertyChanged("IncreaseFactor2");
            }
        }

        public SavingParameterAdapter IncreaseFactor3
        {
            get
            {
                return increaseFactor3;
            }
            set
            {
                increaseFactor3 = value;
                RaisePropertyChanged("IncreaseFactor3");
            }
        }

        public SavingParameterAdapter WaitingPeriod
        {
            get
            {
                return waitingPeriod;
            }
            set
            {
                waitingPeriod = value;
                RaisePropertyChanged("WaitingPeriod");
            }
        }

        public override void UpdateLanguageSettings()
        {
            // The foreach casts each entry, so every item in ControlsList must be a
            // SavingParameterAdapter or the loop throws InvalidCastException.
            foreach (SavingParameterAdapter adapter in ControlsList)
            {
                var value = adapter.ControlValue;
                // Setting a different value and then restoring it makes each adapter handle two
                // value changes, leaving the final value unchanged.
                adapter.ControlValue = Math.PI;
                adapter.ControlValue = value;
			}
			// BasedOnLinear leaves the label as it was. IncreaseFactor1 is hidden in that mode
			// anyway.
			switch (frequencyType)
			{
				case FrequencyType.BasedOnEqualFrequency:
					IncreaseFactor1Label = CountryBasedSettingsWindow.IncreaseFactor;
					break;
				case FrequencyType.BasedOnLinear:
					break;
				case FrequencyType.BasedOnStepWiseLinear:
					IncreaseFactor1Label = CountryBasedSettingsWindow.IncreaseFactor1;
					break;
				default:
					break;
			}
        }

        protected override void ReadFill()
        {
            StartFrequencyReduction = new StartReductionFrequencyParameterAdapter(PDParamEnum.OverFrequencyStartEvent);
            ControlsList.Add(StartFrequencyReduction);

            ReductionFactorPercent = new PercentParameterAdapter(PDParamEnum.OverFrequencyRampRate, 0);
            ControlsList.Add(ReductionFactorPercent);

            // The three increase factors are indices 0, 1 and 2 of the same parameter.
            IncreaseFactor1 = new IncreaseFactorPercentParameterAdapter(PDParamEnum.OverFrequencyRampBack, 0);
            ControlsList.Add(IncreaseFactor1);
			// Default caption. InitVisiblitiesBasedOnFrequencyDerating replaces it in
			// stepwise-linear mode.
			IncreaseFactor1Label = CountryBasedSettingsWindow.IncreaseFactor;

            IncreaseFactor2 = new IncreaseFactorPercentParameterAdapter(PDParamEnum.OverFrequencyRampBack, 1);
            ControlsList.Add(IncreaseFactor2);

            IncreaseFactor3 = new IncreaseFactorPercentParameterAdapter(PDParamEnum.OverFrequencyRampBack, 2);
            ControlsList.Add(IncreaseFactor3);

            // The indices are reversed relative to the names: the lower limit is index 1 and the
            // upper limit is index 0.
            ReturnFrequencyLowerLimit = new ReturnFrequencyParameterAdapter(PDParamEnum.OverFrequencyStopEvent, 1);
            ControlsList.Add(ReturnFrequencyLowerLimit);

            ReturnFrequencyUpperLimit = new ReturnFrequencyParameterAdapter(PDParamEnum.OverFrequencyStopEvent, 0);
            ControlsList.Add(ReturnFrequencyUpperLimit);

            WaitingPeriod = new WaitingPeriodParameterAdapter(PDParamEnum.OverFrequencyRampStart);
            ControlsList.Add(WaitingPeriod);

            // Must follow every ControlsList.Add above, because it iterates that list and
            // dereferences each property.
            InitVisiblitiesBasedOnFrequencyDerating();
        }

        private void InitVisiblitiesBasedOnFrequencyDerating()
        {
            // Every adapter starts hidden with OverrideVisibility set. Any adapter not named for
            // the current mode, or a FrequencyType missing from the switch, therefore stays
            // hidden.
            foreach (SavingParameterAdapter controls in ControlsList)
            {
                controls.OverrideVisibility = true;
                controls.IsVisible = false;
            }

            switch (frequencyType)
            {
                case FrequencyType.BasedOnEqualFrequency:
                    StartFrequencyReduction.IsVisible = true;
                    ReductionFactorPercent.IsVisible = true;
                    IncreaseFactor1.IsVisible = true;
                    break;

                // Linear mode shows three of the eight adapters: start frequency, reduction factor
                // and upper return limit.
                case FrequencyType.BasedOnLinear:
                    StartFrequencyReduction.IsVisible = true;
                    ReductionFactorPercent.IsVisible = true;
                    ReturnFrequencyUpperLimit.IsVisible = true;
                    break;

                // Stepwise-linear mode is the only case that shows all eight adapters.
                case FrequencyType.BasedOnStepWiseLinear:
                    StartFrequencyReduction.IsVisible = true;
                    ReductionFactorPercent.IsVisible = true;
                    ReturnFrequencyLowerLimit.IsVisible = true;
                    ReturnFrequencyUpperLimit.IsVisible = true;
                    IncreaseFactor1.IsVisible = true;
					IncreaseFactor1Label = CountryBasedSettingsWindow.IncreaseFactor1;
                    IncreaseFactor2.IsVisible = true;
                    IncreaseFactor3.IsVisible = true;
                    WaitingPeriod.IsVisible = true;
                    break;
            }
        }
    }
}
