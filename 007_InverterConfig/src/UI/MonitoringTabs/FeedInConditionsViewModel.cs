/*
 * Tab for feed-in conditions: a voltage window, a frequency window and a connection time, each in
 * a normal variant and an after-grid-fault variant. ReadFill creates ten parameter adapters,
 * publishes each through a property that raises PropertyChanged, and adds all ten to ControlsList.
 * UpdateLanguageSettings later walks that list to refresh every value, so an adapter that is not
 * added to ControlsList would be skipped there.
 */
using System;
using System.Collections.Generic;
using Business;
using Business.DeviceCapabilities;
using Business.ParameterAdapters;
using Business.Passwords;
using GalaSoft.MvvmLight.Command;
using InverterConfig.Resources;

namespace InverterConfig.UI.MonitoringTabs
{
    public class FeedInConditionsViewModel : MonitoringTabBase
    {
        /// <summary>
        /// Backing fields for the ten bindable adapters; each one pairs with the property of the
        /// same name below.
        /// </summary>
        private SavingParameterAdapter maximumFrequency;
        private SavingParameterAdapter maximumVoltage;
        private SavingParameterAdapter minimumFrequency;
        private SavingParameterAdapter minimumVoltage;
        private SavingParameterAdapter connectionTime;
        private SavingParameterAdapter connectionTimeAfterGridFault;
        private SavingParameterAdapter minimumVoltageAfterGridFault;
        private SavingParameterAdapter maximumVoltageAfterGridFault;
        private SavingParameterAdapter minimumFrequencyAfterGridFault;
        private SavingParameterAdapter maximumFrequencyAfterGridFault;

        /// <summary>
        /// The adapters stay null until ReadFill runs; the constructor only passes the connection
        /// and the password service to the base.
        /// </summary>
        public FeedInConditionsViewModel(Connection connection, PasswordService passwordService)
            : base(connection, passwordService)
        {

        }
        /// <summary>
        /// Each setter raises PropertyChanged with a hard-coded name string, so renaming a property
        /// means changing that string too, or its bindings stop updating.
        /// </summary>
        public SavingParameterAdapter MaximumFrequency
        {
            get { return maximumFrequency; }
            set
            {
                maximumFrequency = value;
                RaisePropertyChanged("MaximumFrequency");
            }
        }

        public SavingParameterAdapter MaximumVoltage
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

        public SavingParameterAdapter MinimumFrequency
        {
            get { return minimumFrequency; }
            set
            {
                minimumFrequency = value;
                RaisePropertyChanged("MinimumFrequency");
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
        
        public SavingParameterAdapter MinimumVoltage
        {
            get { return minimumVoltage; }
            set
            {
                minimumVoltage = value;
                RaisePropertyChanged("MinimumVoltage");
            }
        }

        public SavingParameterAdapter ConnectionTime
        {
            get { return connectionTime; }
            set
            {
                connectionTime = value;
                RaisePropertyChanged("ConnectionTime");
            }
        }

        public SavingParameterAdapter ConnectionTimeAfterGridFault
        {
            get { return connectionTimeAfterGridFault; }
            set
            {
                connectionTimeAfterGridFault = value;
                RaisePropertyChanged("ConnectionTimeAfterGridFault");
            }
        }

        public override GridOptions TabKey
        {
            get { return GridOptions.FeedInConditionsForStartup; }
        }

        public override void UpdateLanguageSettings()
        {
            // The base runs first, and then the tab title is replaced with its localized text.
            base.UpdateLanguageSettings();
            TabName = Resources.MainWindow.ConnectText;

            // Every registered adapter's value is set to Math.PI and then back, so its setter sees
            // two real changes while the stored value ends up as it was.
            foreach (var parameterControl in ControlsList)
            {
                double saveValue = parameterControl.ControlValue;
                parameterControl.ControlValue = Math.PI;
                parameterControl.ControlValue = saveValue;
            }
        }

        protected override void ReadFill()
        {
            // Parameter 1502 holds four voltage values by index: 0 is the minimum, 1 the maximum,
            // 2 the minimum after a grid fault and 3 the maximum after a grid fault.
            MinimumVoltage = new MinimumVoltageParameterAdapter(1502, 0);
            MaximumVoltage = new MaximumVoltageParameterAdapter(1502, 1);
            MinimumVoltageAfterGridFault = new MinimumVoltageParameterAdapter(1502, 2);
            MaximumVoltageAfterGridFault = new MaximumVoltageParameterAdapter(1502, 3);
            // Parameter 1503 uses the same index layout for frequency.
            MinimumFrequency = new MinimumFrequencyParameterAdapter(1503, 0);
            MaximumFrequency = new MaximumFrequencyParameterAdapter(1503, 1);
            MinimumFrequencyAfterGridFault = new MinimumFrequencyParameterAdapter(1503, 2);
            MaximumFrequencyAfterGridFault = new MaximumFrequencyParameterAdapter(1503, 3);
            // Parameter 1501 index 0 is the normal connection time and index 1 the connection time
            // after a grid fault.
            ConnectionTime = new ConnectionTimeParameterAdapter(1501, 0);
            ConnectionTimeAfterGridFault = new ConnectionTimeParameterAdapter(1501, 1);

            // Registering the adapters here puts them in ControlsList, which
            // UpdateLanguageSettings iterates; a new adapter must be added both to its property
            // and to this list.
            ControlsList.AddRange(new List<SavingParameterAdapter>()
                                            {
                                                MinimumVoltage, MaximumVoltage, MinimumVoltageAfterGridFault, 
                                                MaximumVoltageAfterGridFault, MinimumFrequency, MaximumFrequency, 
                                                MinimumFrequencyAfterGridFault, MaximumFrequencyAfterGridFault, 
                                                ConnectionTime, ConnectionTimeAfterGridFault
                                            });
        }
    }
}
