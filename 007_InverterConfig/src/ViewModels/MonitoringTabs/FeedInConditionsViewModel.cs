/*
 * Holds the eight grid voltage and frequency limit adapters for the feed-in conditions tab, and
 * each property raises a change notification when its adapter is replaced. ReadFill builds all
 * eight from the nominal voltage and frequency and registers them in ControlsList in a fixed
 * order. Changing CultureLanguage stores the culture, raises its notification and then calls
 * UpdateLanguageSettings. That method writes the four main limits to an interim value and back, so
 * each of them is assigned again after the culture change. UpdateLanguageSettings dereferences
 * adapters that ReadFill creates, so ReadFill has to run before the culture is changed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using InverterConfig.Resources;
using Business;
using Business.ParameterAdapters;

namespace InverterConfig.ViewModels.MonitoringTabs
{
    public class FeedInConditionsViewModel : SavingViewModel
    {

        /// <summary>
        /// Null until the first assignment. The setter treats null as different from any value, so
        /// the first assignment always goes through, even an assignment of null.
        /// </summary>
        private CultureInfo cultureLanguage;
        private MinimumVoltageParameterAdapter minimumVoltage;
        private MaximumPhaseToPhaseFromNeutralVoltageParameterAdapter maximumVoltage;
        /// <summary>
        /// The after-grid-fault fields are typed as the base SavingParameterAdapter, although
        /// ReadFill stores the same specific minimum and maximum adapter types in them as in the
        /// main limits. Code reading them through these properties sees only SavingParameterAdapter
        /// members.
        /// </summary>
        private SavingParameterAdapter minimumVoltageAfterGridFault;
        private SavingParameterAdapter maximumVoltageAfterGridFault;
        private MinimumFrequencyParameterAdapter minimumFrequency;
        private MaximumFrequencyParameterAdapter maximumFrequency;
        private SavingParameterAdapter minimumFrequencyAfterGridFault;
        private SavingParameterAdapter maximumFrequencyAfterGridFault;

        public FeedInConditionsViewModel(Connection connection)
            : base(connection)
        {
        }

        public CultureInfo CultureLanguage
        {
            get { return cultureLanguage; }
            set
            {
                // Returns early only when a culture is already set and equals the new one. For
                // example, assigning the same culture twice skips the notification and the refresh
                // the second time.
                if (cultureLanguage != null && cultureLanguage.Equals(value))
                    return;

                cultureLanguage = value;
                RaisePropertyChanged("CultureLanguage");

                // The refresh runs after the new culture is stored, so CultureLanguage already
                // returns the new value while adapter values are rewritten.
                UpdateLanguageSettings();
            }
        }

        public MinimumVoltageParameterAdapter MinimumVoltage
        {
            get { return minimumVoltage; }
            set
            {
                minimumVoltage = value;
                RaisePropertyChanged("MinimumVoltage");
            }
        }

        public MaximumPhaseToPhaseFromNeutralVoltageParameterAdapter MaximumVoltage
        {
            get { return maximumVoltage; }
            set
            {
                maximumVoltage = value;
                RaisePropertyChanged("MaximumVoltage");
            }
        }

        public SavingParameterAdapter MinimumVoltageAfterGridFault
        {
            get { return minimumVoltageAfterGridFault; }
            set
            {
                minimumVoltageAfterGridFault = value;
                RaisePropertyChanged("MinimumVoltageAfterGridFault");
            }
        }

        public SavingParameterAdapter MaximumVoltageAfterGridFault
        {
            get { return maximumVoltageAfterGridFault; }
            set
            {
                maximumVoltageAfterGridFault = value;
                RaisePropertyChanged("MaximumVoltageAfterGridFault");
            }
        }

        public MinimumFrequencyParameterAdapter MinimumFrequency
        {
            get { return minimumFrequency; }
            set
            {
                minimumFrequency = value;
                RaisePropertyChanged("MinimumFrequency");
            }
        }

        public MaximumFrequencyParameterAdapter MaximumFrequency
        {
            get { return maximumFrequency; }
            set
            {
                maximumFrequency = value;
                RaisePropertyChanged("MaximumFrequency");
            }
        }

        public SavingParameterAdapter MinimumFrequencyAfterGridFault
        {
            get { return minimumFrequencyAfterGridFault; }
            set
            {
                minimumFrequencyAfterGridFault = value;
                RaisePropertyChanged("MinimumFrequencyAfterGridFault");
            }
        }

        public SavingParameterAdapter MaximumFrequencyAfterGridFault
        {
            get { return maximumFrequencyAfterGridFault; }
            set
            {
                maximumFrequencyAfterGridFault = value;
                RaisePropertyChanged("MaximumFrequencyAfterGridFault");
            }
        }

        protected override void ReadFill()
        {
            // Each adapter gets a pair of numbers. The first is 183 for all four voltage adapters
            // and 184 for all four frequency adapters. The second counts 0 to 3 in the order
            // minimum, maximum, minimum after grid fault, maximum after grid fault. Both maximum
            // voltage adapters also receive Connection.DeviceType.
            MinimumVoltage = new MinimumVoltageParameterAdapter(183, 0, NominalVoltage);
            MaximumVoltage = new MaximumPhaseToPhaseFromNeutralVoltageParameterAdapter(183, 1, NominalVoltage, Connection.DeviceType);
            MinimumVoltageAfterGridFault = new MinimumVoltageParameterAdapter(183, 2, NominalVoltage);
            MaximumVoltageAfterGridFault = new MaximumPhaseToPhaseFromNeutralVoltageParameterAdapter(183, 3, NominalVoltage, Connection.DeviceType);
            MinimumFrequency = new MinimumFrequencyParameterAdapter(184, 0, NominalFrequency);
            MaximumFrequency = new MaximumFrequencyParameterAdapter(184, 1, NominalFrequency);
            MinimumFrequencyAfterGridFault = new MinimumFrequencyParameterAdapter(184, 2, NominalFrequency);
            MaximumFrequencyAfterGridFault = new MaximumFrequencyParameterAdapter(184, 3, NominalFrequency);

            // Registers the adapters in the order they were created. The list literal accepts them
            // because each adapter type used above is a SavingParameterAdapter.
            ControlsList.AddRange(new List<SavingParameterAdapter>
            {
                MinimumVoltage,
                MaximumVoltage,
                MinimumVoltageAfterGridFault,
                MaximumVoltageAfterGridFault,
                MinimumFrequency,
                MaximumFrequency,
                MinimumFrequencyAfterGridFault,
                MaximumFrequencyAfterGridFault,
            });

        }

        /// <summary>
        /// Only the four main limits pass through the save, overwrite and restore sequence; the
        /// after-grid-fault adapters are left as they are. Every adapter read here must already
        /// exist, so calling this before ReadFill throws a NullReferenceException.
        /// </summary>
        public override void UpdateLanguageSettings()
        {
            ef.Info("UpdateLanguageSettings FeedInConditionsViewModel entered");

            //Save all Values
            var minVoltValue = MinimumVoltage.ControlValue;
            var maxVoltValue = MaximumVoltage.ControlValue;
            var minFreqValue = MinimumFrequency.ControlValue;
            var maxFreqValue = MaximumFrequency.ControlValue;

            //Clear all Values
            MinimumVoltage.ControlValue = Math.PI;
            // Math.PI is only an interim value. Each adapter receives two assignments, the last
            // one with its original value, so the net state is unchanged. If a saved value happens
            // to equal Math.PI, the interim write sets the same value it already had.
            MaximumVoltage.ControlValue = Math.PI;
            MinimumFrequency.ControlValue = Math.PI;
            MaximumFrequency.ControlValue = Math.PI;

            //Reset all Values
            MinimumVoltage.ControlValue = minVoltValue;
            // Writes back exactly what was read. For example, a limit reading 230 before the
            // culture change reads 230 again afterwards.
            MaximumVoltage.ControlValue = maxVoltValue;
            MinimumFrequency.ControlValue = minFreqValue;
            MaximumFrequency.ControlValue = maxFreqValue;


            ef.Info("UpdateLanguageSettings FeedInConditionsViewModel exited");
        }
    }
}
